// Stand-in for the game's Amazon banner wrapper (AmazonAdController): its banner counts as loaded and
// showing it draws nothing. Not the Amazon ad SDK.
using UnityEngine;

public class AmazonAdController
{
	static AmazonAdController _instance;
	public static AmazonAdController instance { get { return _instance ?? (_instance = new AmazonAdController()); } }

	public bool isBannerAvaiable = true;

	public void ShowBanner() { Debug.Log("AmazonAdController: banner shown"); }
}
