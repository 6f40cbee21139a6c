// Stands in for the vehicle physics package, not its code: VehicleParent moves the car forward by its
// speed velMag each FixedUpdate (set it from the console), VehicleDamage repairs, VehicleDebug sets the
// car upright, MobileInputGet is the touch input that the scripts switch on and off.
using System;
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
	public float velMag;

	private void FixedUpdate()
	{
		double heading = transform.localEulerAngles.y * Math.PI / 180.0;
		transform.position += new Vector3((float)Math.Sin(heading), 0, (float)Math.Cos(heading)) * (velMag * Time.fixedDeltaTime);
	}
}

public class VehicleDamage : MonoBehaviour
{
	public void Repair()
	{
		Debug.Log(name + " repaired");
	}
}

public class VehicleDebug : MonoBehaviour
{
	/// <summary>Sets the car upright, keeping its heading.</summary>
	public void ResetVehicleRotation()
	{
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
		Debug.Log(name + " set upright");
	}
}

public class MobileInputGet : MonoBehaviour
{
	private void OnEnable()
	{
		Debug.Log("touch input on");
	}

	private void OnDisable()
	{
		Debug.Log("touch input off");
	}
}
