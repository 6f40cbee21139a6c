/*
 * A rocket that launches when touched. Fly records the hit, credits 200 cash, and after one second
 * turns on physics, particles and sound. FixedUpdate then pushes it upward and hides it above y =
 * 100. A rocket already recorded as hit is hidden at start.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	public GameObject particleEffect;
	public int rocketNumber = 1;
	
	private bool isFlying;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	
	void Start()
	{
		if (Controller.IsRocketHit (rocketNumber)) {
			gameObject.SetActive(false);
		}
	}
	
	private void FixedUpdate()
	{
		if (isFlying && myRigidbody) {
			// myRigidbody is set only in ActivateRocket, so no force is applied during the
			// one-second delay.
			myRigidbody.AddForce (Vector3.up * Time.deltaTime * 1000);
			
			if (myTransform.position.y > 100) {
				gameObject.SetActive(false);
			}
		}
	}

	public void Fly()
	{
		if (!isFlying) {
			Invoke ("ActivateRocket", 1f);
			// The flag is set at once so that repeated touches during the delay neither schedule
			// more launches nor pay again.
			isFlying = true;
			Controller.HitRocket (rocketNumber);
			GameController.SharedController().AddEarnedCash(200, string.Empty);
		}
	}
	
	private void ActivateRocket()
	{
		if (myRigidbody == null) {
			myRigidbody = GetComponent<Rigidbody>();
		}
		
		if (myTransform == null) {
			myTransform = GetComponent<Transform>();
		}
		
		myRigidbody.isKinematic = false;
		particleEffect.SetActive(true);
		GetComponent<AudioSource>().Play();
	}
}
