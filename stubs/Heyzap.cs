// Stands in for the Heyzap ads SDK, not its code: no ad network is reached. fetch makes an ad
// available, show uses it up (until the next fetch), and every state is printed and reported to the
// display listener as the SDK would report it.
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int flags)
	{
		Debug.Log("ads: started");
	}
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	private static AdDisplayListener listener;
	private static bool available;

	public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	public static void fetch(string tag)
	{
		available = true;
		Report("available", tag);
	}

	public static bool isAvailable(string tag) { return available; }

	public static void show(string tag)
	{
		if (!available) return;
		available = false;
		Report("show", tag);
		Report("hide", tag);
	}

	private static void Report(string state, string tag)
	{
		Debug.Log("interstitial: " + state);
		if (listener != null) listener(state, tag);
	}
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	private static AdDisplayListener listener;
	private static bool available;

	public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	public static void fetch(string tag)
	{
		available = true;
		Report("available", tag);
	}

	public static bool isAvailable(string tag) { return available; }

	public static void show(string tag)
	{
		if (!available) return;
		available = false;
		Report("show", tag);
		Report("incentivized_result_complete", tag);
		Report("hide", tag);
	}

	private static void Report(string state, string tag)
	{
		Debug.Log("rewarded video: " + state);
		if (listener != null) listener(state, tag);
	}
}
