// Stand-in for the MoPub Unity SDK (legacy static API: MoPub, MoPubAndroid, MoPubManager's events,
// MoPubAdPosition, MoPubMediationSetting): a banner reports loaded on a later frame and draws nothing;
// online an interstitial loads, and shown is seen and dismissed on later frames; offline its load
// fails. Not the SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { TopCenter, BottomCenter }

public class MoPubMediationSetting : Dictionary<string, object>
{
	public MoPubMediationSetting(string adVendor) { Add("adVendor", adVendor); }
}

public static class MoPub
{
	/// <summary>
	/// The banner's load event here always reports this fixed height, whereas the SDK reports the
	/// height of the banner it actually loaded.
	/// </summary>
	const float BannerHeight = 50f;
	static string bannerUnit;
	static readonly HashSet<string> loadedInterstitials = new HashSet<string>();

	public static void initializeRewardedVideo() { Debug.Log("MoPub: rewarded video initialised"); }

	public static void createBanner(string adUnitId, MoPubAdPosition position)
	{
		bannerUnit = adUnitId;
		AdFrames.Later(() => { if (bannerUnit == adUnitId) MoPubManager.AdLoaded(BannerHeight); });
	}

	public static void destroyBanner() { bannerUnit = null; }

	public static void showBanner(bool shouldShow) { Debug.Log("MoPub: banner " + (shouldShow ? "shown" : "hidden")); }

	/// <summary>
	/// The keywords are ignored here; the SDK passes them on for ad targeting.
	/// </summary>
	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		bool online = AdFrames.Online;
		AdFrames.Later(() =>
		{
			if (online) { loadedInterstitials.Add(adUnitId); MoPubManager.InterstitialLoaded(); }
			else MoPubManager.InterstitialFailed();
		});
	}

	public static void showInterstitialAd(string adUnitId)
	{
		if (!loadedInterstitials.Remove(adUnitId)) return;
		AdFrames.Later(() => MoPubManager.InterstitialShown(),
			() => MoPubManager.InterstitialDismissed());
	}
}

public static class MoPubAndroid
{
	public static void hideBanner(bool shouldHide) { MoPub.showBanner(!shouldHide); }
}

public static class MoPubManager
{
	public static event Action<float> onAdLoadedEvent;
	/// <summary>
	/// A banner never fails here, even offline, so this event is never raised; the SDK raises it
	/// when a banner load fails.
	/// </summary>
	public static event Action onAdFailedEvent;
	public static event Action onAdClickedEvent;
	public static event Action onAdExpandedEvent;
	public static event Action onAdCollapsedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;
	public static event Action onInterstitialShownEvent;
	public static event Action onInterstitialClickedEvent;
	public static event Action onInterstitialDismissedEvent;
	public static event Action onInterstitialExpiredEvent;

	internal static void AdLoaded(float height) { if (onAdLoadedEvent != null) onAdLoadedEvent(height); }
	internal static void InterstitialLoaded() { if (onInterstitialLoadedEvent != null) onInterstitialLoadedEvent(); }
	internal static void InterstitialFailed() { if (onInterstitialFailedEvent != null) onInterstitialFailedEvent(); }
	internal static void InterstitialShown() { if (onInterstitialShownEvent != null) onInterstitialShownEvent(); }
	internal static void InterstitialDismissed() { if (onInterstitialDismissedEvent != null) onInterstitialDismissedEvent(); }
}
