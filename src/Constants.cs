using System;
using UnityEngine;

/// <summary>
/// The game's shared settings, state, texts and rules, read by the modes and the screens.
/// Where no script tells a value, the plainest one is taken and a short comment says so.
/// </summary>
public class Constants
{
	// ---- State ----

	// 0 means on, anything else off (GameData_Manager maps a true old flag to 0, and every
	// sound is played behind "SOUND_STATUS == 0"). Kept in PlayerPrefs so the choice lasts.
	public static int SOUND_STATUS
	{
		get { return PlayerPrefs.GetInt("SoundStatus", 0); }
		set { PlayerPrefs.SetInt("SoundStatus", value); }
	}
	public static int VIBRATE_STATUS
	{
		get { return PlayerPrefs.GetInt("VibrateStatus", 0); }
		set { PlayerPrefs.SetInt("VibrateStatus", value); }
	}
	// 2 after the unlock-all purchase; s_unlockAll stores it under "ScoreMultiplier".
	public static int SCORE_MULTIPLIER
	{
		get { return PlayerPrefs.GetInt("ScoreMultiplier", 1); }
		set { PlayerPrefs.SetInt("ScoreMultiplier", value); }
	}

	// 1..7 as set by Levelmanager.startLevel; 0 until a mode starts.
	public static int GAMEMODETYPE = 0;
	// Loaded from the database by Gamedata_Manager.
	public static int coins = 0;
	public static int character = 1;
	public static int characterHealth = 1;
	public static int current_helmet_weapon = 0;
	public static int helmetHealth = 0;
	public static int current_health_power = 0;
	public static Sprite damageCharacter = null;
	public static bool isGamePlayMode = false;
	public static bool isGamePaused = false;
	// Background level for GamePlayBackgroundUpdator; nothing sets it, so the first background.
	public static string LevelNo = "1";
	// A video is cached once the ad service has one ready; no script caches one itself, so it
	// follows the service's availability.
	public static bool isVungleAdCached { get { return Vungle.isAdvertAvailable(); } }
	// ClassicGameOver sets it after a game over and SecondChance clears it when an ad starts.
	public static bool showRateUs = true;
	public static GameObject bannerAd = null;

	// ---- Tuning ----

	// GamePlay_Guillition and GamePlay_Saw: fall time and Go delay in seconds, kept as strings and read
	// with float.Parse. Their first rounds use 0.18 / 0.16 as minimums, so these go a bit lower;
	// the maxima shrink by the *Minus steps down to the *ToMin floors. The bands follow
	// Guillitone and SawMode (0.25 at first, down to 0.15).
	public static string BSpeedMin = "0.15";
	public static string BSpeedMax = "0.25";
	public static string BSpeedMaxToMin = "0.15";
	public static float BSpeedMinus = 0.01f;
	public static string GoMin = "0.15";
	public static string GoMax = "0.25";
	public static string GoMaxToMin = "0.15";
	public static float GoMinus = 0.01f;
	public static string SawBSpeedMax = "0.25";
	public static string SawBSpeedMaxToMin = "0.15";
	public static string SawGoMax = "0.25";
	public static string SawGoMaxToMin = "0.15";
	// The other A modes write these themselves; the start values are their first-level values.
	public static string SurvivalBSpeedMin = "0.6";
	public static string SurvivalBSpeedMax = "0.75";
	public static string RapidBSpeedMin = "0.65";
	public static string RapidBSpeedMax = "0.8";
	public static string TranBSpeedMin = "0.65";
	public static string TranBSpeedMax = "0.80";
	public static string BAKBSpeedMin = "0.45";
	public static string BAKBSpeedMax = "0.6";
	public static string WBSpeedMin = "0.55";
	public static string WBSpeedMax = "0.65";

	// Pause in seconds between a blade's return and the next fall; plain half a second, shorter
	// for Rapid Fire as its name says.
	public static float survival_dealy = 0.5f;
	public static float rapid_fireDelay = 0.25f;
	public static float transformerDealy = 0.5f;
	public static float beakiller_dealy = 0.5f;

	// Coin prices of modes 5, 6 and 7 (shown as "#,###0 Coins Required"); plain round values
	// between the free rewards (7,500 to 20,000) and the smallest coin pack (100,000).
	public static int rapidForce_Value = 50000;
	public static int transformer_value = 75000;
	public static int be_a_killer_value = 100000;

	// Scores that unlock modes (shown as "N+"): Guillotine or Saw unlocks Saw and Wreckless,
	// Wreckless unlocks Survival. Plain round values against calculateScore below.
	public static int unlockSawModeScore = 5000;
	public static int unlockWrecklessModeScore = 10000;
	public static int unlockFingooMode = 5000;
	// A second chance by video is offered once the score is above these; plain 1000 for all.
	public static int GuillitoneVideoScore = 1000;
	public static int SawVideoScore = 1000;
	public static int WrecklessVideoScore = 1000;
	public static int SurvivalVideoScore = 1000;
	public static int RapidFireVideoScore = 1000;
	public static int TransformerVideoScore = 1000;
	public static int BeAKillerVideoScore = 1000;

	// Seconds, like GetCurrentTimeStamp: the popups store now + this as the unlock time and show
	// what is left with TimeSpan.FromSeconds. 24 hours.
	public static double ModeUnlockInterval = 24 * 60 * 60;

	// ---- Texts and links ----

	public static string connection_error_msg = "No internet connection. Please check your connection and try again.";
	// Callers append the mode name straight after it ("...unlocked Survival Mode."), so it ends
	// in a space.
	public static string mode_unlocked_msg = "You have unlocked ";
	public static string inapp_success_msg = "Your purchase was successful.";
	public static string inapp_Failed_msg = "Your purchase could not be completed. Please try again.";
	public static string google_login_success_msg = "You are now signed in to Google Play Games.";
	public static string google_login_Failed_msg = "Google Play Games sign-in failed. Please try again.";

	// Placeholder links and ids (com.example.game, example.com).
	public static string RATE_US_URL = "market://details?id=com.example.game";
	public static string FB_StoreLink = "https://play.google.com/store/apps/details?id=com.example.game";
	public static string FULLADDURL = "https://www.example.com/housead/fullad.json";
	public static string FBAd_Placement_ID = "YOUR_FB_PLACEMENT_ID";
	public static string MarketPlace = "google";
	// 26 or less lets GameData_Manager import the old version's data once.
	public static int CURRENTVERSIONCODE = 26;
	// Written from the house-ad data by FullAdBanner.
	public static int FULL_REPEATE_COUNT = 0;
	public static bool INAPPOFFILINEMODE = false;

	// ---- Rules ----

	/// <summary>Seconds since 1970-01-01 UTC, with fractions.</summary>
	public static double GetCurrentTimeStamp()
	{
		return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// True once the free 24-hour wait for this timer slot has run out. The unlock popups store
	/// the slot in "24HoursMode" (1 Saw, 2 Wreckless, 4 Survival, 5 to 7 the other modes) and the
	/// unlock time in "TimeStamp"; an unlock clears both.
	/// </summary>
	public static bool checkTimerStart(int mode)
	{
		if(mode <= 0 || PlayerPrefs.GetInt("24HoursMode", 0) != mode)
			return false;
		double unlockTime = double.Parse(PlayerPrefs.GetString("TimeStamp", "0"));
		return GetCurrentTimeStamp() >= unlockTime;
	}

	/// <summary>Notes when a rewarded video was started.</summary>
	public static void setVideoTimeStamp()
	{
		PlayerPrefs.SetString("VideoTimeStamp", GetCurrentTimeStamp().ToString());
	}

	/// <summary>The mode's name as the texts show it, without " Mode".</summary>
	public static string getModeName(int mode)
	{
		// Numbered as the 24-hour unlock slots that Unlock24HoursOtherMode passes: Saw 1, Wreckless 2, then the
		// Play-with-Fingoo modes by their mode ids (UnlockNotEnoughCoins passes those); Guillotine is never locked.
		switch(mode)
		{
		case 1: return "Saw";
		case 2: return "Wreckless";
		case 4: return "Survival";
		case 5: return "Rapid Fire";
		case 6: return "Transformer";
		case 7: return "Be A Killer";
		}
		return string.Empty;
	}

	/// <summary>
	/// Points for one dodged blade. The modes pass the fall time in seconds (1 down to 0.03), so
	/// a faster blade scores more: 100 / time, times SCORE_MULTIPLIER. It is at least 100 for any
	/// time up to 1 s, which the count-up loops need (they step by total / 30).
	/// </summary>
	public static int calculateScore(float bladeSpeed)
	{
		return Mathf.RoundToInt(100f / Mathf.Max(bladeSpeed, 0.01f)) * SCORE_MULTIPLIER;
	}

	/// <summary>Wreckless passes its fall time the same way and gets the same rule.</summary>
	public static int calculateWrecklessScore(float bladeSpeed)
	{
		return calculateScore(bladeSpeed);
	}

	public static void vibrate()
	{
		if(VIBRATE_STATUS == 0)
			Handheld.Vibrate();
	}

	public static void showInterstitialAd()
	{
		Debug.Log("Interstitial ad: none in this build.");
	}

	/// <summary>
	/// A tap on the in-game BannerAd, the house ad: opens the link FullAdBanner downloaded.
	/// </summary>
	public static void onButtonClick(RaycastHit hit)
	{
		if(!string.IsNullOrEmpty(FullAdBanner.sLINKURL))
			Application.OpenURL(FullAdBanner.sLINKURL);
	}
}
