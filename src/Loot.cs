/*
 * A collectible cash item, hidden at start if it was already collected. Collect disables its
 * collider and mesh, plays its sound, credits cash, records the pickup, and destroys the object
 * once the clip ends.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
	private bool isCollected;
	public int lootId = 1;
	public int lootVal = 500;
	
	void Start ()
	{
		if (Controller.IsLootCollected (lootId, lootVal)) {
			gameObject.SetActive(false);
		}
	}
	
	public void Collect()
	{
		if (!isCollected) {
			isCollected = true;
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<AudioSource>().Play();
			
			if (GameController.SharedController()) {
				GameController.SharedController().AddEarnedCash(lootVal, string.Empty);
			}

			Controller.CollectLoot(lootId, lootVal);
			// Destruction waits for the clip length so the pickup sound plays in full.
			Destroy (gameObject, GetComponent<AudioSource>().clip.length);
		}
	}
}
