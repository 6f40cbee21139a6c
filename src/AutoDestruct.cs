/*
 * Shows an object for a set time: Activate enables it, plays its AudioSource after soundDelay if
 * it has one, then deactivates or destroys it after removalTimeInSeconds, depending on
 * shouldDeactivate.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour
{
	public float removalTimeInSeconds;

	public float soundDelay;

	public bool shouldDeactivate;

	public void Activate()
	{
		gameObject.SetActive(true);
		Invoke("Remove", removalTimeInSeconds);
		if (GetComponent<AudioSource>())
		{
			Invoke("PlaySound", soundDelay);
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	private void Remove()
	{
		if (shouldDeactivate)
		{
			gameObject.SetActive(false);
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	private void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}
}
