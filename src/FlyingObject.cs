/*
 * An aircraft that follows an SWS spline, spinning its propellers and playing audio while it
 * flies. When hit, it adds to the score in the matching game type, pays cash, turns physics on so
 * it falls, and removes itself a second later. Reaching the end of its path removes it at once.
 * Removal tells the parent `FlyController`, if there is one. While flying, it mutes and unmutes
 * its audio on `GameController` pause and resume.
 */
using UnityEngine;

public class FlyingObject : MonoBehaviour {

	public Transform topPropeller, sidePropeller;
	public GameObject particleEffects;

	public Vector3 propellerRotation = Vector3.back;
	public bool flyAtStart = false;
	public Animator animator;

	private Rigidbody myRigidbody;
	private Transform myTransform;

	private bool isFlying = false;
	private bool isHit = false;

	/// <summary>
	/// Never reset in `Fly`, so each object adds to the score at most once over its lifetime, even
	/// if it is flown again.
	/// </summary>
	private bool hasCountedScore = false;

	private SWS.splineMove spline;
	private FlyController parentController;

	// Use this for initialization
	void Start () {

		// Flies without a controller, so no parent is notified unless a later `Fly` passes one;
		// only the first non-null controller is kept.
		if (flyAtStart == true)
		{
			Fly (null);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (isFlying == true) {
			if (topPropeller) {
				// Spins at 750 degrees per second along `propellerRotation`, whose default has
				// length 1.
				topPropeller.Rotate (propellerRotation * Time.deltaTime * 750);
			}

			if (sidePropeller) {
				sidePropeller.Rotate (propellerRotation * Time.deltaTime * 750);
			}
		}
	
	}

	void FixedUpdate()
	{
		if (isHit == true)
		{
			// Adds a downward push every physics step once the object is non-kinematic; at a 0.02
			// s step that is 1 unit per step.
			myRigidbody.AddForce(Vector3.down * Time.fixedDeltaTime * 50);
		}
	}

	void StopFlying()
	{
		isFlying = false;
		if (particleEffects)
		{
			particleEffects.SetActive(false);	
		}
		
		// `spline` is set in `Fly`, and `isFlying` guards the callers, so this is only reached
		// after `Fly`.
		spline.Stop ();

		GetComponent<AudioSource>().Stop();

		if (animator)
		{
			animator.enabled = false;
		}
	}

	/// <summary>
	/// Notifies the parent before hiding, then unsubscribes so pause events no longer reach a
	/// hidden object.
	/// </summary>
	void Remove()
	{
		if (parentController)
		{
			parentController.ObjectReachedDestination();
		}

		UnRegisterDelegates();
		gameObject.SetActive(false);
	}

	void RegisterDelegates()
	{
		// Unsubscribes first so a repeated `Fly` does not leave duplicate handlers.
		UnRegisterDelegates();

		GameController.SharedController().GamePaused += GamePaused;
		GameController.SharedController().GameResumed += GameResumed;

	}
	
	void UnRegisterDelegates()
	{
		GameController.SharedController().GamePaused -= GamePaused;
		GameController.SharedController().GameResumed -= GameResumed;
	}

	void GamePaused()
	{
		// Mutes only audio that is playing, and resume unmutes only what is muted.
		if (GetComponent<AudioSource>().isPlaying == true)
		{
			GetComponent<AudioSource>().mute = true;
		}
	}
	
	void GameResumed()
	{
		if (GetComponent<AudioSource>().mute == true)
		{
			GetComponent<AudioSource>().mute = false;
		}
	}

	
	public void Fly(FlyController controller)
	{

		// The guard stops a second call from restarting the spline or the audio while the object
		// is already flying.
		if (isFlying == false)
		{
			RegisterDelegates();
			isHit = false;

			gameObject.SetActive(true);
			if (parentController == null)
			{
				parentController = controller;
			}

			if (myRigidbody == null)
			{
				myRigidbody = gameObject.GetComponent<Rigidbody>();
			}

			if (myTransform == null)
			{
				myTransform = gameObject.GetComponent<Transform>();
			}


			// Kinematic while flying, so the spline moves the object rather than physics.
			myRigidbody.isKinematic = true;
			isFlying = true;
			
			if (particleEffects)
			{
				particleEffects.SetActive(true);
			}

			if (spline == null)
			{
				spline = GetComponent<SWS.splineMove>();
			}
			spline.StartMove();

			if (GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().volume = 0.3f;
				GetComponent<AudioSource>().Play();
			}

			if (animator)
			{
				animator.enabled = true;
			}


			
		}
	}

	/// <summary>
	/// Does nothing once a hit has stopped the flight, so a hit object is removed only by its
	/// delayed `Remove`.
	/// </summary>
	public void ReachedDestination()
	{
		if (isFlying == true)
		{
			StopFlying ();
			Remove ();
		}
	}

	public void Hit()
	{
		if (isHit == false && isFlying == true)
		{
			// Scoring depends on the object's name: exactly "Huey" or containing "Helicopter"
			// counts in the helicopter game, and containing "Plane" counts in the plane game.
			if (myTransform.name.Equals("Huey") || myTransform.name.Contains("Helicopter"))
			{
				if (hasCountedScore == false && Controller.gameType == Constants.GameType.kGameHelicopters)
				{
					hasCountedScore = true;
					GameController.SharedController().IncreaseScore(1);
				}
			}

			if (myTransform.name.Contains("Plane"))
			{
				if (hasCountedScore == false && Controller.gameType == Constants.GameType.kGamePlanes)
				{
					hasCountedScore = true;
					GameController.SharedController().IncreaseScore(1);
				}
			}


			
			isHit = true;
			StopFlying ();
			// Handing the body to physics lets it fall, helped by the push in `FixedUpdate`.
			myRigidbody.isKinematic = false;
			
			// Cash is paid on every first hit, whatever the game type.
			GameController.SharedController().AddEarnedCash(500, "Wow!  You nailed it!");
			GameController.SharedController().PlayHelicopterHitSound();
			GameController.SharedController().ShowExplosion();
			
			
			// The one-second delay leaves the fall visible before removal. `Remove` also notifies
			// the parent, so shot-down objects count toward `FlightComplete` too.
			Invoke ("Remove", 1);
		}
	}
}
