/*
 * Holds serializable tuning values for a following camera: offset, view height ratio, damping
 * rates and the velocity-follow switch, grouped in the Inspector.
 */
using UnityEngine;
using System;

namespace EVP
{
	[Serializable]
	public class CameraSmoothFollowSettings {
		public float distance = 10.0f;
		public float height = 5.0f;
		public float viewHeightRatio = 0.5f;

		[Space(5)]
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;

		[Space(5)]
		public bool followVelocity = true;
		public float velocityDamping = 5.0f;
	
	}
}
