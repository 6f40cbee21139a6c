// Stands in for DigitalRuby.ThunderAndLightning, not its code: a lightning strike prints a line.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	public class ThunderAndLightningScript : MonoBehaviour
	{
		public void CallIntenseLightning()
		{
			Debug.Log("lightning");
		}
	}
}
