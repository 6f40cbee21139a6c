/*
 * Switches a lamp post between lit and unlit looks when the game controller raises its light
 * events. In Awake it loads both materials, moves its first child light under the controller's
 * shadows transform, hides it, and subscribes once. After Hit the light stays off, but the
 * material still follows the events.
 */
using UnityEngine;

public class LampPost : MonoBehaviour
{
	private GameObject light;
	private Material normalMaterial;
	private Material litMaterial;
	private bool hasRegisteredForDelegate;
	private bool shouldTurnOnLight;
	private bool isHit;

	// Use this for initialization
	void Awake ()
	{
		normalMaterial = Resources.Load ("Materials/roads") as Material;
		litMaterial = Resources.Load ("Materials/roadsK") as Material;
		
		if (transform.childCount > 0) {
			// Once reparented, the light no longer moves with the post or is destroyed along with
			// it.
			light = transform.GetChild(0).gameObject;
			light.transform.parent = GameController.SharedController().shadows;
			light.SetActive(false);
		}

		RegisterLightEvent();
	}

	void Start ()
	{
	
	}

	private void OnDisable()
	{
		if (GameController.SharedController()) {
		}
	}
	
	private void RegisterLightEvent()
	{
		// The flag keeps repeated calls from adding the handlers twice.
		if (!hasRegisteredForDelegate) {
			hasRegisteredForDelegate = true;
			GameController.SharedController().TurnOnLights += TurnOnLight;
			GameController.SharedController().TurnOffLights += TurnOffLight;
		}
	}
	
	private void TurnOnLight()
	{
		if (light && !isHit) {
			light.SetActive(true);
		}
		
		GetComponent<MeshRenderer>().material = litMaterial;
	}

	private void TurnOffLight()
	{
		if (light && !isHit) {
			light.SetActive(false);
		}
		
		GetComponent<MeshRenderer>().material = normalMaterial;
	}

	private void OnBecameVisible()
	{
		if (light) {
			// On coming into view, the material is matched to whether the light is on. A post
			// without a child light is left as it is.
			if (light.activeSelf && GetComponent<MeshRenderer>().material != litMaterial) {
				GetComponent<MeshRenderer>().material = litMaterial;
			}
			else if (!light.activeSelf && GetComponent<MeshRenderer>().material != normalMaterial) {
				GetComponent<MeshRenderer>().material = normalMaterial;
			}
		}
	}

	public void Hit()
	{
		if (!isHit) {
			isHit = true;
			if (light) {
				light.SetActive(false);
			}
		}
	}
}
