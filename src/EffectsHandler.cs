/*
 * Switches weather effect objects on and off. `Start` schedules `StartRain` to repeat every
 * `timeToRainInMin` minutes. Each rain fires intense lightning every 5 seconds and schedules a
 * single `StopRain` after `maxRainTimeInMin` minutes. Snow and fire rain change only when their
 * methods are called.
 */
using UnityEngine;

public class EffectsHandler : MonoBehaviour {

	public GameObject heavyRain;
	public GameObject heavySnow;
	public GameObject fireRain;
	public DigitalRuby.ThunderAndLightning.ThunderAndLightningScript thunderAndLightening;
	public float timeToRainInMin = 12;
	public float maxRainTimeInMin = 3;

	// Use this for initialization
	void Start () {
		// With the default of 12, the first rain comes after 720 seconds and then repeats every
		// 720 seconds.
		InvokeRepeating("StartRain", timeToRainInMin * 60, timeToRainInMin * 60);	
	}

	public void StartRain()
	{
		heavyRain.SetActive(true);
		InvokeRepeating("ShowThunder", 5, 5);
		Invoke("StopRain", maxRainTimeInMin * 60);
	}
	
	public void StopRain()
	{
		heavyRain.SetActive(false);
		// Cancels every pending `ShowThunder` repeat; the rain scheduler itself keeps running.
		CancelInvoke("ShowThunder");
	}

	public void StartFireRain()
	{
		fireRain.SetActive(true);
	}

	public void StopFireRain()
	{
		fireRain.SetActive(false);
	}

	void StartSnow()
	{
		heavySnow.SetActive(true);
	}
	
	void StopSnow()
	{
		heavySnow.SetActive(false);
	}
	
	void ShowThunder()
	{
		thunderAndLightening.CallIntenseLightning();
	}
	
}
