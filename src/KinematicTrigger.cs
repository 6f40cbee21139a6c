/*
 * A trigger zone that switches physics for objects passing through. Collideable objects turn
 * kinematic inside and non-kinematic on leaving; traffic cars get the reverse.
 */
using UnityEngine;

public class KinematicTrigger : MonoBehaviour
{
	void Start ()
	{
		
	}

	private void OnTriggerEnter(Collider other)
	{
		// An object tagged Collideable but lacking that component falls through to the traffic-car
		// check.
		if (other.transform.CompareTag("Collideable") && other.transform.GetComponent<Collideable>()) {
			other.transform.GetComponent<Collideable>().ToggleKinematic(true);
		}
		else if (other.transform.GetComponent<KTTraffic>()) {
			other.transform.GetComponent<KTTraffic>().ToggleKinematic(false);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.transform.CompareTag("Collideable") && other.transform.GetComponent<Collideable>()) {
			other.transform.GetComponent<Collideable>().ToggleKinematic(false);
		}
		else if (other.transform.GetComponent<KTTraffic>()) {
			other.transform.GetComponent<KTTraffic>().ToggleKinematic(true);
		}
	}
}
