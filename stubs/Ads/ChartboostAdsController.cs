// Stand-in for the game's Chartboost interstitial wrapper (ChartboostAdsController): online an
// interstitial is ready and, shown, is seen and closed on later frames; offline none is. Not the SDK.
using UnityEngine;

public class ChartboostAdsController
{
	static ChartboostAdsController _instance;
	public static ChartboostAdsController instance { get { return _instance ?? (_instance = new ChartboostAdsController()); } }

	public bool IsInterstitialAvailable(bool cacheIfMissing) { return AdFrames.Online; }

	public void ShowInterstitial(float delay)
	{
		if (!AdFrames.Online) return;
		AdFrames.Later(delay, () => Debug.Log("ChartboostAdsController: interstitial shown"),
			() => Debug.Log("ChartboostAdsController: interstitial closed"));
	}
}
