/*
 * Stores a car's unlock type and unlock value, set in the Inspector.
 */
using UnityEngine;

public class SelectCar : MonoBehaviour
{
	public Controller.UnlockType unlockType;
	public int unlockValue;
	
	void Start ()
	{
	
	}
}
