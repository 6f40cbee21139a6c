/*
 * Keeps per-frame bookkeeping for the player's car. It reports speed and the distance moved since
 * the last frame to the game controller, and puts the car back at minYPos when it falls below
 * minAllowedYPos. It also toggles headlights, swaps tail-light textures for accelerating or
 * braking, and runs any environment triggers it enters.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public GameObject lights;
	public MeshRenderer tailLightsRenderer;
	public Texture normalTexture;
	public Texture brakeTexture;
	public int tailLightsRendererMatIndex;
	public float minAllowedYPos = -19f;
	public float minYPos = -23.62f;
	
	private Transform myTransform;
	private VehicleParent vehicleParent;
	private Vector3 myLastPos;
	private bool isAccShader;
	private bool isCustomCar;
	
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		// A root transform has no parent, so this makes the car a top-level object.
		myTransform.parent = myTransform.root.parent;
		vehicleParent = GetComponent<VehicleParent>();
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			GetComponent<MobileInputGet>().enabled = true;
		}
		
		// A car counts as custom when it has a tail-light renderer.
		if (tailLightsRenderer) {
			isCustomCar = true;
		}
		else {
			isCustomCar = false;
		}
		
		TurnOffLights();
		myLastPos = myTransform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameController.SharedController()) {
			// velMag is scaled by 3.2 and truncated, so 10 gives 32.
			GameController.SharedController().UpdateSpeed((int)(vehicleParent.velMag * 3.2f));
			// myLastPos is set at the end of Update, after any height correction, so the corrected
			// jump is not counted as distance in the next frame.
			float dist = Vector3.Distance (myTransform.position, myLastPos);
			GameController.SharedController().UpdateDistance(dist);
		}
		
		if (myTransform.position.y < minAllowedYPos) {
			myTransform.position = new Vector3(myTransform.position.x, minYPos, myTransform.position.z);
		}
		
		myLastPos = myTransform.position;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.CompareTag("EnvTrigger")) {
			other.transform.GetComponent<EnvTrigger>().ProcessEnv();
		}
	}
	
	public void TurnOnLights()
	{
		if (lights) {
			lights.SetActive(true);
		}
	}
	
	public void TurnOffLights()
	{
		if (lights) {
			lights.SetActive(false);
		}
	}

	public void MuteEngineSound(bool mute)
	{
		
	}

	public void SetAccelerationShader()
	{
		// The flag alternates the two textures: acceleration applies only after a brake, and
		// braking only after acceleration. Since the flag starts false, a brake call does nothing
		// until acceleration has been set once.
		if (!isAccShader && tailLightsRenderer) {
			isAccShader = true;
			
			// With several materials, only the one at tailLightsRendererMatIndex changes.
			if (tailLightsRenderer.materials.Length > 1) {
				tailLightsRenderer.materials[tailLightsRendererMatIndex].mainTexture = normalTexture;
			}
			else {
				tailLightsRenderer.material.mainTexture = normalTexture;
			}
		}
	}

	public void SetBrakeShader()
	{
		if (isAccShader && tailLightsRenderer) {
			isAccShader = false;
			
			if (tailLightsRenderer.materials.Length > 1) {
				tailLightsRenderer.materials[tailLightsRendererMatIndex].mainTexture = brakeTexture;
			}
			else {
				tailLightsRenderer.material.mainTexture = brakeTexture;
			}
			
		}
	}

	public bool IsCustomCar
	{
		get {
			return isCustomCar;
		}
	}
}
