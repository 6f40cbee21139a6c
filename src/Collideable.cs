/*
 * Manages a knockable prop that rests as a near-massless kinematic body. Its collider is enabled
 * when it becomes visible and, unless it was hit, disabled when it leaves view.
 * ToggleKinematic(true) hands it to physics; ToggleKinematic(false) checks every 0.4 seconds until
 * its speed drops below 0.2, then makes it kinematic again. A hit prop that has settled is then
 * checked until it is off screen and gets deactivated. Hit plays its sound, and barrel explosions
 * and barrel scoring each happen once.
 */
using UnityEngine;

public class Collideable : MonoBehaviour
{
	private Rigidbody myRigidbody;

	private bool canBecomeKinematic;

	private bool isHit;

	private bool hasExploded;

	private bool hasCountedScore;

	private void Awake()
	{
		// Props without a mesh or box collider get a convex mesh collider, since Unity supports
		// only convex mesh colliders on non-kinematic rigidbodies.
		if (!GetComponent<MeshCollider>() && !GetComponent<BoxCollider>())
		{
			MeshCollider meshCollider = gameObject.AddComponent<MeshCollider>();
			meshCollider.convex = true;
		}
	}

	private void Start()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myRigidbody.mass = 0.001f;
		myRigidbody.isKinematic = true;
		canBecomeKinematic = false;
		isHit = false;
	}

	private void OnBecameVisible()
	{
		if (GetComponent<MeshCollider>())
		{
			GetComponent<MeshCollider>().enabled = true;
		}
		else if (GetComponent<BoxCollider>())
		{
			GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void OnBecameInvisible()
	{
		if (!isHit && GetComponent<MeshCollider>())
		{
			GetComponent<MeshCollider>().enabled = false;
		}
		else if (!isHit && GetComponent<BoxCollider>())
		{
			GetComponent<BoxCollider>().enabled = false;
		}
	}

	private void CheckToTurnOnKinematic()
	{
		if (canBecomeKinematic && myRigidbody.velocity.magnitude < 0.2f && !myRigidbody.isKinematic)
		{
			myRigidbody.isKinematic = true;
			canBecomeKinematic = false;
			CancelInvoke("CheckToTurnOnKinematic");
			if (isHit)
			{
				CancelInvoke("CheckForRemoval");
				InvokeRepeating("CheckForRemoval", 0.4f, 0.4f);
			}
		}
	}

	private void CheckForRemoval()
	{
		if (GetComponent<MeshRenderer>())
		{
			if (!GetComponent<MeshRenderer>().isVisible)
			{
				CancelInvoke("CheckForRemoval");
				gameObject.SetActive(false);
			}
		}
		else
		{
			CancelInvoke("CheckForRemoval");
		}
	}

	public void ToggleKinematic(bool activate)
	{
		if (GetComponent<Rigidbody>())
		{
			CancelInvoke("CheckToTurnOnKinematic");
			if (activate)
			{
				// With activate true, this sets isKinematic to false, handing the body to physics.
				myRigidbody.isKinematic = !activate;
				canBecomeKinematic = false;
			}
			else
			{
				canBecomeKinematic = true;
				InvokeRepeating("CheckToTurnOnKinematic", 0.4f, 0.4f);
			}
		}
	}

	public void Hit()
	{
		isHit = true;
		if (GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Play();
		}
		// hasExploded and hasCountedScore keep repeated hits on one barrel from exploding or
		// scoring twice.
		if (transform.name.Contains("Barrel_03") && !hasExploded)
		{
			hasExploded = true;
			GameController.SharedController().ShowExplosion();
		}
		if (gameObject.GetComponent<LampPost>())
		{
			gameObject.GetComponent<LampPost>().Hit();
		}
		Constants.GameType gameType = Controller.gameType;
		if (transform.name.Contains("Barrel_03") && gameType == Constants.GameType.kGameBarrels && !hasCountedScore)
		{
			hasCountedScore = true;
			GameController.SharedController().IncreaseScore(1);
		}
	}
}
