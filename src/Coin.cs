/*
 * Handles one coin whose coinIndex CoinsParent assigns before calling Reset. Reset hides and
 * counts a coin that Controller already records as collected, or else places it 1.5 units above
 * the ground below it. Collect acts only once per coin: it records the coin and awards 100 cash.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	public int coinIndex;

	private bool isCollected;

	private void Start()
	{
	}

	public void Reset()
	{
		if (Controller.IsCoinCollected(coinIndex))
		{
			gameObject.SetActive(false);
			Controller.UpdateCollectedCoins(true);
			return;
		}
		GetComponent<Animation>()["RotateAnim2"].speed = 0.7f;
		RaycastHit hitInfo;
		if (Physics.Raycast(transform.position, Vector3.down, out hitInfo) && hitInfo.transform.tag.Equals("Ground"))
		{
			transform.position = new Vector3(hitInfo.point.x, hitInfo.point.y + 1.5f, hitInfo.point.z);
		}
	}

	public void Collect()
	{
		if (!isCollected)
		{
			isCollected = true;
			// The renderer and collider are turned off instead of deactivating the object, so the
			// pickup sound can play.
			GetComponent<AudioSource>().Play();
			GetComponent<BoxCollider>().enabled = false;
			GetComponent<MeshRenderer>().enabled = false;
			Controller.CollectCoin(coinIndex);
			Controller.UpdateCollectedCoins();
			GameController.SharedController().UpdateCoins(false);
			GameController.SharedController().AddEarnedCash(100, string.Empty);
		}
	}
}
