// Stands in for the Heyzap ads SDK, not its code: no ad network is reached. fetch makes an ad
// available, show uses it up (until the next fetch), and every state is printed and reported to the
// display listener as the SDK would report it.
using System;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int flags)
	{
		Debug.Log("ads: started");
	}
}

/// <summary>One kind of ad: what it reports when shown, and whether one is fetched.</summary>
internal class HZAdUnit
{
	private string kind;
	private string[] showStates;
	private bool available;
	internal Action<string, string> listener;

	internal HZAdUnit(string kind, params string[] showStates)
	{
		this.kind = kind;
		this.showStates = showStates;
	}

	internal void Fetch(string tag)
	{
		available = true;
		Report("available", tag);
	}

	internal bool IsAvailable()
	{
		return available;
	}

	internal void Show(string tag)
	{
		if (!available) return;
		available = false;
		foreach (string state in showStates) Report(state, tag);
	}

	private void Report(string state, string tag)
	{
		Debug.Log(kind + ": " + state);
		if (listener != null) listener(state, tag);
	}
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	private static HZAdUnit unit = new HZAdUnit("interstitial", "show", "hide");

	public static void setDisplayListener(AdDisplayListener listener) { unit.listener = (state, tag) => listener(state, tag); }
	public static void fetch(string tag) { unit.Fetch(tag); }
	public static bool isAvailable(string tag) { return unit.IsAvailable(); }
	public static void show(string tag) { unit.Show(tag); }
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	private static HZAdUnit unit = new HZAdUnit("rewarded video", "show", "incentivized_result_complete", "hide");

	public static void setDisplayListener(AdDisplayListener listener) { unit.listener = (state, tag) => listener(state, tag); }
	public static void fetch(string tag) { unit.Fetch(tag); }
	public static bool isAvailable(string tag) { return unit.IsAvailable(); }
	public static void show(string tag) { unit.Show(tag); }
}
