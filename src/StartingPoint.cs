/*
 * Marks a starting point and keeps a reference to its parent environment object.
 */
using UnityEngine;

public class StartingPoint : MonoBehaviour
{
	public GameObject parentEnv;
	
	void Start ()
	{
	
	}
}
