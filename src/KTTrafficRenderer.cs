/*
 * Tells the linked traffic car when this renderer is no longer seen by any camera.
 */
using UnityEngine;

public class KTTrafficRenderer : MonoBehaviour
{
	public KTTraffic parent;

	public void OnBecameInvisible()
	{
		if (parent) {
			parent.GotInvisible();
		}
	}
}
