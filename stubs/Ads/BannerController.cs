// Stand-in for the game's banner-ad wrapper (BannerController): a banner session reports, on a later
// frame, that a banner has loaded; showing or hiding it draws nothing. Not a real ad network.
using System;
using UnityEngine;

public class BannerController
{
	static BannerController _instance;
	public static BannerController instance { get { return _instance ?? (_instance = new BannerController()); } }
	public static event Action onBannerLoadResponse;

	int session;
	bool running;

	public void Start_Session(int placement)
	{
		int mine = ++session;
		running = true;
		Debug.Log("BannerController: session " + placement + " started");
		AdFrames.Later(() => { if (running && session == mine && onBannerLoadResponse != null) onBannerLoadResponse(); });
	}

	public void Stop_Session() { running = false; }

	public void HideBanner() { Debug.Log("BannerController: banner hidden"); }
}
