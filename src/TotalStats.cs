/*
 * Shows a stats screen. Show(true) reads lifetime totals and bests from Controller and writes them
 * into the text fields before activating the panel. Show(false) only deactivates it, and Showing
 * reports whether the panel is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalStats : MonoBehaviour
{
	public Text totalDistanceText;
	public Text bestJumpText;
	public Text totalJumpText;
	public Text bestDriftText;
	public Text totalDriftText;
	public Text cashEarnedText;
	public Text cashAvailableText;
	
	void Start ()
	{
	
	}
	
	public void Show(bool show)
	{
		if (show) {
			float totalDistance = Controller.GetTotalDistance();
			int bestJump = Controller.GetBestJump();
			float totalJump = Controller.GetTotalJump();
			int bestDrift = Controller.GetBestDrift();
			float totalDrift = Controller.GetTotalDrift();
			int cashEarned = Controller.GetTotalMoney();
			int cashAvailable = Controller.GetAvailableMoney();
			
			string distAbb = "m";
			string jumpAbb = "m";
			string driftAbb = "m";
			
			// Totals strictly above 1000 are shown in km to one decimal, so 2345 becomes "2.3 km".
			// Otherwise they are truncated whole metres, so 999.9 shows "999 m" and exactly 1000
			// shows "1000 m".
			if (totalDistance > 1000) {
				distAbb = "km";
				totalDistance /= 1000;
				totalDistanceText.text = "Distance Travelled: " + totalDistance.ToString("F1") + " " + distAbb;
			}
			else {
				totalDistanceText.text = "Distance Travelled: " + (int)totalDistance + " " + distAbb;
			}
			
			if (totalJump > 1000) {
				jumpAbb = "km";
				totalJump /= 1000;
				totalJumpText.text = "Total Jump: " + totalJump.ToString("F1") + " " + jumpAbb;
			}
			else {
				totalJumpText.text = "Total Jump: " + (int) totalJump + " " + jumpAbb;
			}
			
			if (totalDrift > 1000) {
				driftAbb = "km";
				totalDrift /= 1000;
				totalDriftText.text = "Total Drift: " + totalDrift.ToString("F1") + " " + driftAbb;
			}
			else {
				totalDriftText.text = "Total Drift: " + (int) totalDrift + " " + driftAbb;
			}
			
			// Best values are ints and are always shown in metres, with no km conversion.
			bestJumpText.text = "Best Jump: " + bestJump + " m";
			bestDriftText.text = "Best Drift: " + bestDrift + " m";
			cashEarnedText.text = "Cash Earned: $" + cashEarned;
			cashAvailableText.text = "Cash Available: $" + cashAvailable;
		}
		
		gameObject.SetActive(show);
	}

	public bool Showing()
	{
		return gameObject.activeSelf;
	}
}
