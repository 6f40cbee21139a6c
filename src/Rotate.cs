/*
 * Spins the object each frame about direction by speed degrees per second, scaled by deltaTime.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float speed = 50f;
	public Vector3 direction = Vector3.up;
	
	private Transform myTransform;
	
	void Start ()
	{
		myTransform = transform;
	}

	void Update ()
	{
		myTransform.Rotate(direction * Time.deltaTime * speed);
	}
}
