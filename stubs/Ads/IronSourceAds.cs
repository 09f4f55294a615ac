// Stand-in for the game's ironSource rewarded-video wrapper (IronSourceAds): online a video is ready and,
// shown, starts and is fully viewed on later frames (OnAdVideoCompleted); offline none is and a show
// fails (OnAdVideoFailed). Not the ironSource SDK.
using System;
using UnityEngine;

public class IronSourceAds
{
	public enum AdType { Video }

	static IronSourceAds _instance;
	public static IronSourceAds Instance { get { return _instance ?? (_instance = new IronSourceAds()); } }
	public static event Action OnAdVideoCompleted;
	public static event Action OnAdVideoFailed;

	public bool IsAdAvailable(AdType type) { return AdFrames.Online; }

	public void ShowRewardedVideo(string placement)
	{
		if (!AdFrames.Online)
		{
			AdFrames.Later(() => { if (OnAdVideoFailed != null) OnAdVideoFailed(); });
			return;
		}
		AdFrames.Later(() => Debug.Log("IronSourceAds: video started at " + placement),
			() => { if (OnAdVideoCompleted != null) OnAdVideoCompleted(); });
	}
}
