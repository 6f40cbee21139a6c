/*
 * Starts the first `maxCount` flying objects, passing itself as their parent. It counts their
 * arrivals, and when the count reaches `maxCount` it deactivates itself and raises
 * `FlightComplete` with that count.
 */
using UnityEngine;

public class FlyController : MonoBehaviour {

	public FlyingObject[] flyingObjects;


	/// <summary>
	/// Both counters stay -1 until `Activate` sets them.
	/// </summary>
	private int maxFlyingObjCount = -1;
	private int reachedDestinationCount = -1;


	public delegate void FlyControllerDelegate(int maxCount);
	public event FlyControllerDelegate FlightComplete;


	// Use this for initialization
	void Start () {
	
	}

	public void Activate(int maxCount)
	{
		gameObject.SetActive(true);
		maxFlyingObjCount = maxCount;
		reachedDestinationCount = 0;
		
		// `maxCount` must not exceed the length of `flyingObjects`.
		for (int i = 0; i < maxCount; ++i)
		{
			if (flyingObjects[i])
			{
				flyingObjects[i].Fly(this);
			}

		}
	}

	public void ObjectReachedDestination()
	{
		reachedDestinationCount ++;
		if (reachedDestinationCount == maxFlyingObjCount)
		{
			gameObject.SetActive(false);

			if (FlightComplete != null)
			{
				FlightComplete (maxFlyingObjCount);
			}
		}
	}
}
