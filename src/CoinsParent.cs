using UnityEngine;

public class CoinsParent : MonoBehaviour
{
	/// <summary>
	/// Coin indices are global across parents; each parent's startingIndex must leave its range
	/// clear of the others.
	/// </summary>
	public int startingIndex = 1;

	private void Awake()
	{
		// Only active children are counted and numbered. For example, with startingIndex 1 and
		// children active, inactive, active, the indices are 1 and 2.
		int num = startingIndex;
		int num2 = 0;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (base.transform.GetChild(i).gameObject.activeSelf)
			{
				num2++;
			}
		}
		// The total is set before Reset runs, because Reset reports coins that were already
		// collected.
		Controller.UpdateTotalCoins(num2);
		for (int j = 0; j < base.transform.childCount; j++)
		{
			if (base.transform.GetChild(j).gameObject.activeSelf)
			{
				base.transform.GetChild(j).GetComponent<Coin>().coinIndex = num;
				base.transform.GetChild(j).GetComponent<Coin>().Reset();
				num++;
			}
		}
	}
}
