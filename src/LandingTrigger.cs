/*
 * A trigger that acts on what the player's car touches, chosen by tag. Loot and coins are
 * collected, rockets are launched, and helicopters and collideables are hit. Ground, water and
 * boundary tags are matched first, so those objects get none of these actions.
 */
using UnityEngine;

public class LandingTrigger : MonoBehaviour
{
	public Player player;
	
	void Start ()
	{
	
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.CompareTag ("Ground") || other.transform.CompareTag("Water")) {
			if (other.transform.CompareTag("Water")) {
			}
		}
		else if (other.transform.CompareTag ("Loot")) {
			// Each tag below expects the matching component on the same object; only the
			// Collideable branch checks that the component is there.
			other.transform.GetComponent<Loot>().Collect();
		}
		else if (other.transform.CompareTag ("BoundaryCollider")) {
			
		}
		else if (other.transform.CompareTag ("Rocket")) {
			other.transform.GetComponent<Rocket>().Fly();
		}
		else if (other.transform.CompareTag ("Heli")) {
			other.transform.GetComponent<FlyingObject>().Hit();
		}
		else if (other.transform.CompareTag ("Collideable") && other.transform.GetComponent<Collideable>()) {
			other.transform.GetComponent<Collideable>().Hit();
		}
		else if (other.transform.CompareTag("Coin")) {
			other.transform.GetComponent<Coin>().Collect();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.transform.CompareTag ("Ground") || other.transform.CompareTag("Water")) {
			if (other.transform.CompareTag("Water")) {
			}
		}
		else if (other.transform.CompareTag ("BoundaryCollider")) {
			
		}
	}
}
