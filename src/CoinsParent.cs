/*
 * In Awake, reports how many children are active, then gives the active coins consecutive indexes
 * from startingIndex and resets each. With startingIndex 1 and children active, inactive, active,
 * the coins get 1 and 2.
 */
using UnityEngine;

public class CoinsParent : MonoBehaviour
{
	public int startingIndex = 1;

	private void Awake()
	{
		int coinIndex = startingIndex;
		int activeCount = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		Controller.UpdateTotalCoins(activeCount);
		for (int j = 0; j < transform.childCount; j++)
		{
			if (transform.GetChild(j).gameObject.activeSelf)
			{
				transform.GetChild(j).GetComponent<Coin>().coinIndex = coinIndex;
				transform.GetChild(j).GetComponent<Coin>().Reset();
				coinIndex++;
			}
		}
	}
}
