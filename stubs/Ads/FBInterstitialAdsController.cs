// Stand-in for the game's Audience Network interstitial wrapper (FBInterstitialAdsController): online an
// interstitial is ready and, shown, is seen and closed on later frames; offline none is. Not the SDK.
using UnityEngine;

public class FBInterstitialAdsController
{
	static FBInterstitialAdsController _instance;
	public static FBInterstitialAdsController instance { get { return _instance ?? (_instance = new FBInterstitialAdsController()); } }

	public bool isIntestitialAvaiable { get { return AdFrames.Online; } }

	public void ShowInterstitial()
	{
		if (!isIntestitialAvaiable) return;
		AdFrames.Later(() => Debug.Log("FBInterstitialAdsController: interstitial shown"),
			() => Debug.Log("FBInterstitialAdsController: interstitial closed"));
	}

	public void RemoveFBAdInterstitial() { Debug.Log("FBInterstitialAdsController: interstitial removed"); }
}
