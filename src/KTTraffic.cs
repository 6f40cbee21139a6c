/*
 * Moves a traffic car along a spline while it is unhit, spinning its tires and keeping it level. A
 * collision with the Player pauses the spline and hands the car to physics. GotInvisible, which
 * runs when the car leaves view, resumes the spline and restores its kinematic, upright state.
 */
using UnityEngine;
using SWS;

public class KTTraffic : MonoBehaviour
{
	public Transform[] tires;
	
	private splineMove sMove;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	private bool isHit;
	
	// Use this for initialization
	void Start ()
	{
		sMove = GetComponent<splineMove>();
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = GetComponent<Transform>();
		// Starts kinematic so that the spline, not physics, moves the car.
		myRigidbody.isKinematic = true;
		myRigidbody.mass = 0.1f;
		isHit = false;
		sMove.moveToPath = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!isHit) {
			for (int i=0; i<tires.Length; i++) {
				tires[i].Rotate(Vector3.right * Time.deltaTime * 500);
			}
			
			// Clears any roll so the car stays level while on the spline.
			if (myTransform.localEulerAngles.z != 0) {
				myTransform.localEulerAngles = new Vector3(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y, 0);
			}
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.transform.CompareTag("Player")) {
			Collide();
		}
	}

	private void Collide()
	{
		if (!isHit) {
			isHit = true;
			sMove.Pause(0);
			myRigidbody.isKinematic = false;
		}
	}

	public void ToggleKinematic(bool val)
	{
		// Switching to kinematic is refused after a hit, so a knocked car keeps its physics.
		// Switching physics on is always allowed.
		if ((val && !isHit) || !val) {
			myRigidbody.isKinematic = val;
		}
	}

	public void GotInvisible()
	{
		if (isHit) {
			sMove.Resume();
			isHit = false;
			myRigidbody.isKinematic = true;
			transform.localEulerAngles = Vector3.zero;
		}
	}

	public void Move(bool move)
	{
		// Move can run before Start, so the spline mover is fetched here if it is still unset.
		if (sMove == null) {
			sMove = GetComponent<splineMove>();
		}
		
		if (move) {
			sMove.StartMove();
		}
		else {
			sMove.Stop();
		}
	}
}
