/*
 * Wraps the Heyzap ad SDK in static calls for interstitial and rewarded video ads, and reports
 * results through two events. On iPhone and Android, Init starts the SDK and registers two
 * listeners, which receive each ad state as a string, then prefetches both ad kinds. Each show
 * call fetches the next ad right after showing. Pro builds skip interstitials unless the show is
 * forced. On other platforms nothing reaches the SDK: availability checks return true, and
 * ShowRewardedVideo raises its completion event at once, so reward paths still run.
 */
using UnityEngine;

public static class AdManager
{
	public delegate void AdManagerDelegate();

	/// <summary>
	/// For interstitials, the show state pauses gameplay only when duringGamePlayAd is set, and
	/// then clears it. Hide raises InterstitialShownComplete. While Controller.canPlayStartingAd is
	/// set, an available ad is shown at once and the flag is cleared, so this happens a single
	/// time.
	/// </summary>
	private static HZInterstitialAd.AdDisplayListener interstitialListener = delegate(string adState, string adTag)
	{
		if (adState.Equals("show") && duringGamePlayAd)
		{
			duringGamePlayAd = false;
			if (GameController.SharedController())
			{
				GameController.SharedController().PauseGame(true);
			}
		}
		if (adState.Equals("hide") && InterstitialShownComplete != null)
		{
			InterstitialShownComplete();
		}
		if (adState.Equals("click"))
		{
		}
		if (adState.Equals("failed"))
		{
			Debug.Log("ad failed state= " + adState);
		}
		if (adState.Equals("available"))
		{
			Debug.Log("ad fetched= " + adState);
			if (Controller.canPlayStartingAd)
			{
				ShowInterstitial();
				Controller.canPlayStartingAd = false;
			}
		}
		if (adState.Equals("fetched_failed"))
		{
			Debug.Log("ad fetch failed state= " + adState);
		}
		if (adState.Equals("audio_starting"))
		{
		}
		if (adState.Equals("audio_finished"))
		{
		}
	};

	/// <summary>
	/// Only a completed rewarded view raises RewardedVideoSeenComplete; an incomplete view grants
	/// nothing.
	/// </summary>
	private static HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate(string adState, string adTag)
	{
		if (adState.Equals("show"))
		{
		}
		if (adState.Equals("hide"))
		{
		}
		if (adState.Equals("click"))
		{
		}
		if (adState.Equals("failed"))
		{
			Debug.Log("heyzap failed to load");
		}
		if (adState.Equals("available"))
		{
		}
		if (adState.Equals("fetched_failed"))
		{
			Debug.Log("heyzap fetching failed");
		}
		if (adState.Equals("incentivized_result_complete") && RewardedVideoSeenComplete != null)
		{
			RewardedVideoSeenComplete();
		}
		if (adState.Equals("incentivized_result_incomplete"))
		{
		}
	};

	/// <summary>
	/// When true, the next interstitial show state pauses the game, and the listener resets the
	/// flag.
	/// </summary>
	public static bool duringGamePlayAd;

	private static string heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";

	public static event AdManagerDelegate RewardedVideoSeenComplete;

	public static event AdManagerDelegate InterstitialShownComplete;

	public static void Init()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			HeyzapAds.start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
			HZIncentivizedAd.setDisplayListener(incentivizedListener);
			HZInterstitialAd.setDisplayListener(interstitialListener);
		}
		CacheInterstitial();
		CacheRewardedVideo();
	}

	public static void RegisterCallbacks(string name)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
	}

	public static void UnRegisterCallbacks()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
	}

	/// <summary>
	/// Replaces all current subscribers with del, so only the latest registrant receives the
	/// reward.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManagerDelegate del)
	{
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete = del;
	}

	public static void UnRegisterRewardVideoCompletion()
	{
		if (RewardedVideoSeenComplete != null)
		{
			RewardedVideoSeenComplete = null;
		}
	}

	public static void ShowMoreApps()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Debug.Log("Chartboost Show More Apps");
		}
	}

	public static bool IsRewardedVideoAvailable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// A missing video starts a fetch so that a later check may succeed, but this call
			// still returns false.
			bool isAvailable = HZIncentivizedAd.isAvailable("default");
			if (!isAvailable)
			{
				CacheRewardedVideo();
			}
			return isAvailable;
		}
		return true;
	}

	/// <summary>
	/// On devices, returns whether a video was shown; the reward arrives later through the
	/// listener. On other platforms the reward is granted immediately and the call returns true.
	/// </summary>
	public static bool ShowRewardedVideo()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (IsRewardedVideoAvailable())
			{
				HZIncentivizedAd.show("default");
				CacheRewardedVideo();
				return true;
			}
			return false;
		}
		if (RewardedVideoSeenComplete != null)
		{
			RewardedVideoSeenComplete();
		}
		return true;
	}

	public static void CacheRewardedVideo()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (!HZIncentivizedAd.isAvailable("default"))
			{
				HZIncentivizedAd.fetch("default");
			}
		}
	}

	private static void CacheInterstitial()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Pro builds never prefetch interstitials.
			if (!Controller.isProVersion)
			{
				HZInterstitialAd.fetch("default");
			}
		}
	}

	public static void ShowInterstitial(bool isForced = false)
	{
		Debug.Log("Ad Show Interstial");
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// isForced shows an ad even in the pro build.
			if (!Controller.isProVersion || isForced)
			{
				HZInterstitialAd.show("default");
				CacheInterstitial();
			}
		}
	}

	public static bool IsInterstitialAvailable()
	{
		// Defaults to true, so non-mobile platforms report an ad as available. On devices it is
		// true only for non-pro builds with a cached ad.
		bool result = true;
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (!Controller.isProVersion && HZInterstitialAd.isAvailable("default"))
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Raises the reward event directly, without showing any ad.
	/// </summary>
	public static void GiveAward()
	{
		if (RewardedVideoSeenComplete != null)
		{
			RewardedVideoSeenComplete();
		}
	}

	private static void OnCachedVungle()
	{
		Debug.Log("Vungle Cached");
	}

	private static void OnViewedVungle(double timeWatched, double totalDuration)
	{
		Debug.Log("On Viewed Vungle timeWatched= " + timeWatched + " duration= " + totalDuration);
	}
}
