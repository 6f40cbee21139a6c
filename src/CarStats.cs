/*
 * Show(true) fills three labels with the record top speed, jump and drift from Controller, then
 * shows the panel; Show(false) only hides it, so values are read fresh on every opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarStats : MonoBehaviour
{
	public Text topSpeedText;

	public Text bestJumpText;

	public Text bestDriftText;

	private void Start()
	{
	}

	public void Show(bool show)
	{
		if (show)
		{
			int recordSpeed = Controller.GetRecordSpeed();
			int recordJump = Controller.GetRecordJump();
			int recordDrift = Controller.GetRecordDrift();
			topSpeedText.text = "Top Speed: " + recordSpeed + " km/h";
			bestJumpText.text = "Best Jump: " + recordJump + " m";
			bestDriftText.text = "Best Drift: " + recordDrift + " m";
		}
		gameObject.SetActive(show);
	}
}
