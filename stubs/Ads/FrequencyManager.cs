// Stand-in for the game's ad and rate-prompt frequency manager (FrequencyManager): online a video is
// ready and, shown, starts and is fully viewed on later frames; offline none is. The rate prompt is
// offered until the player has rated (rateus_done) or chosen feedback (ReviewNo). Not a real ad network.
using UnityEngine;

public class FrequencyManager
{
	static FrequencyManager _instance;
	public static FrequencyManager instance { get { return _instance ?? (_instance = new FrequencyManager()); } }

	public bool IsVideoAvailable(bool cacheIfMissing) { return AdFrames.Online; }

	public void ShowVideoAd(float delay)
	{
		if (!AdFrames.Online) return;
		AdFrames.Later(delay, () => Debug.Log("FrequencyManager: video started"),
			() => Debug.Log("FrequencyManager: video fully viewed"));
	}

	public bool IsRateAvailable() { return PlayerPrefs.GetInt("rateus_done", 0) == 0 && PlayerPrefs.GetInt("ReviewNo", 0) == 0; }

	public bool IsRateShow(bool force) { return IsRateAvailable(); }

	public void CallCommnetFunc(string comment, int purchaseCount)
	{
		Debug.Log("FrequencyManager: feedback (" + purchaseCount + " purchases): " + comment);
	}
}
