// Stand-in for the ad SDK (MoPub): no network. loadAd marks a unit loaded, showAd prints the unit
// if it is loaded and uses it up, and the banner calls print the banner's state.
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
	public const string _interstitialOnGpEndId = "interstitial-on-gameplay-end";
	public const string _interstitialOnExit = "interstitial-on-exit";
	public const string _interstitialOnSelectionId = "interstitial-on-selection";
	public const string _bannerAdUnitId = "banner";
	static readonly HashSet<string> loaded = new HashSet<string>();

	public static void loadAd(string adUnitId) => loaded.Add(adUnitId);

	public static void showAd(string adUnitId)
	{
		if (loaded.Remove(adUnitId))
			Debug.Log("ad shown: " + adUnitId);
	}

	public static void initBanner(string adUnitId, MoPubAdPosition position) => Debug.Log($"banner {adUnitId} ready at {position}");
	public static void showBanner() => Debug.Log("banner shown");
	public static void hideBanner() => Debug.Log("banner hidden");
}
