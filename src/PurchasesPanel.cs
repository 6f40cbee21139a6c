/*
 * A panel that offers a rewarded video and a rate link. WatchVideoPressed registers VideoCompleted
 * before showing the ad; on completion that handler unregisters, credits 2000, refreshes the
 * displayed cash and shows a popup. The video button stays hidden while a popup is up, and
 * HidePopup brings it back.
 */
using UnityEngine;

public class PurchasesPanel : MonoBehaviour
{
	public GameObject watchVideoButton;
	public Popup popup;
	public CarSelection carSelection;
	
	private bool isVideoShowing;
	
	void Start ()
	{
	
	}
	
	private void VideoCompleted()
	{
		// Unregistering keeps this handler from running again when a later video completes.
		AdManager.UnRegisterRewardVideoCompletion();
		watchVideoButton.gameObject.SetActive(false);
		popup.Show ("Video", "Video Completed, You Earned $2000.", "Ok", HidePopup);
		Controller.UpdateMoney (2000);
		carSelection.UpdateCash();
	}
	
	private void HidePopup()
	{
		watchVideoButton.gameObject.SetActive(true);
		popup.Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		popup.Hide();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		popup.Hide();
	}
	
	public void WatchVideoPressed()
	{
		if (isVideoShowing) {
			return;
		}
		
		if (AdManager.IsRewardedVideoAvailable()) {
			AdManager.RegisterRewardVideoCompletion(VideoCompleted);
			AdManager.ShowRewardedVideo();
		}
		else {
			watchVideoButton.gameObject.SetActive(false);
			popup.Show ("Video", "Video Not Available, Try Again Later", "Ok", HidePopup);
		}
	}
	
	public void RateUsPressed()
	{
		print ("rate us");
		// On platforms other than Android and iPhone, the url stays empty.
		string url = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android) {
			if (Controller.isAmazon) {
				url = "amzn://apps/android?p=" + Controller.amazonPackageName;
			}
			else {
				url = "market://details?id=" + Controller.googlePackageName;
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The form of the store link depends on the iOS version, with 7.0 as the cutoff.
			if (Controller.GetiOSVersion () >= 7.0f) {
				url = "itms-apps://itunes.apple.com/app/id"+Controller.appleId;
			}
			else {
				url = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id="+Controller.appleId;
			}
		}
		
		Application.OpenURL (url);
	}
}
