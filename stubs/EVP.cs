// Stands in for EVP's VehicleCameraController (Edy's Vehicle Physics), not its code: while enabled it
// keeps the camera smoothFollowSettings.distance behind and .height above its target.
using UnityEngine;

namespace EVP
{
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public CameraSmoothFollowSettings smoothFollowSettings = new CameraSmoothFollowSettings();

		private void Update()
		{
			if (target) {
				transform.position = target.position + new Vector3(0, smoothFollowSettings.height, -smoothFollowSettings.distance);
			}
		}
	}
}
