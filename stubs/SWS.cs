// Stands in for SWS (Simple Waypoint System), not its code: splineMove walks its object along the
// waypoints at a speed. A looping path starts again at its end; any other stops there and sends
// ReachedDestination to its object.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		public Vector3[] waypoints = new Vector3[0];
		public float speed = 10f;
		public bool loop;
		public bool moveToPath;

		private bool moving;
		private int next;
		private float resumeTime = -1f;

		public void StartMove()
		{
			next = 0;
			moving = true;
			resumeTime = -1f;
			if (waypoints.Length > 0 && !moveToPath) transform.position = waypoints[0];
		}

		public void Stop()
		{
			moving = false;
		}

		/// <summary>Pauses for that many seconds; 0 pauses until Resume.</summary>
		public void Pause(float seconds)
		{
			resumeTime = seconds > 0f ? Time.time + seconds : float.MaxValue;
		}

		public void Resume()
		{
			resumeTime = -1f;
		}

		private void Update()
		{
			if (!moving || waypoints.Length == 0) return;
			if (resumeTime >= 0f) {
				if (Time.time < resumeTime) return;
				resumeTime = -1f;
			}
			float step = speed * Time.deltaTime;
			while (step > 0f && moving) {
				Vector3 to = waypoints[next] - transform.position;
				if (to.magnitude > step) {
					transform.position += to * (step / to.magnitude);
					return;
				}
				transform.position = waypoints[next];
				step -= to.magnitude;
				if (++next < waypoints.Length) continue;
				if (loop) {
					next = 0;
				} else {
					moving = false;
					SendMessage("ReachedDestination");
				}
			}
		}
	}
}
