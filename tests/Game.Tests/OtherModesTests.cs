/*
 * Drives the Other Modes picker and the Wreckless unlock popup through typed taps and waits, then
 * checks the printed screen tree, PlayerPrefs keys and the static mode list. Each test boots its
 * own GameSession, which sets process-wide environment variables, so the tests rely on the
 * assembly running them one at a time. Unlock paths covered are a video when online, a 24-hour
 * wait when offline, and a Facebook share, like and invite. Persistence is checked by quitting and
 * booting again on the same data folder, after which the static state is read.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OtherModesTests
{
	/// <summary>
	/// Resolved again on every use, so after a restart it finds the Gamedata_Manager of whichever
	/// GameController instance is current.
	/// </summary>
	static Gamedata_Manager Data { get { return GameController.instance.UICamera.GetComponent<Gamedata_Manager>(); } }

	static GameSession OpenUnlockPopup(bool online)
	{
		GameSession game = new GameSession(online: online);
		// The waits between taps give each opened screen time to show before the next tap is sent.
		game.Run("tap 02_btnOther", "wait 1.5", "tap 03_btn_wreckless", "wait 1");
		return game;
	}

	[Fact]
	public void ThePickerOffersLockedWrecklessAVideoUnlocksItAndPlayStartsIt()
	{
		GameSession game = new GameSession(online: true);
		// The six spaces of indentation make this match only when the lock button is printed as a
		// child of the Wreckless button.
		Assert.Contains("03_btn_wreckless \"Wreckless\"\n      00_btnLock \"Locked\"", game.Run("tap 02_btnOther", "wait 1.5", "show"));
		Assert.Contains("txt_pay \"Watch A Video To Unlock Now\"", game.Run("tap 03_btn_wreckless", "wait 1", "show"));
		// Online, the pay button plays a video, and the two-second wait lets it finish before the
		// screen is read.
		string screen = game.Run("tap btn_pay", "wait 2", "show");
		Assert.Contains("txt_message \"You have unlocked Fun Mode.\"", screen);
		Assert.DoesNotContain("mode_unlock_other", screen);
		Assert.Contains("11_instructions", game.Run("tap btn_play", "wait 1", "show"));
		game.Run("quit");
		// Restart passes no online flag, so this boot is offline; the status read next comes from
		// the data folder, not from the session that just quit.
		game.Restart();
		// Index 2 of the mode list is mode 3, Wreckless, and a status of 1 means unlocked.
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
	}

	[Fact]
	public void ARoundBreaksTheHelmetFirstThenHurtsTheCharacterUntilItEnds()
	{
		GameSession game = new GameSession();
		Data.unlock_other_mode("Score");
		// The helmet is written and saved before the quit so that the next boot starts the round
		// wearing it.
		PlayerPrefs.SetInt("current_helmet", 1);   // a bronze helmet bought in the shop
		PlayerPrefs.Save();
		game.Run("quit");
		game = game.Restart();
		// Seeding Unity's random generator makes the falls, and so the hit order, the same on
		// every run.
		Random.InitState(3);
		game.Run("tap 02_btnOther", "wait 1.5", "tap 03_btn_wreckless", "wait 1", "tap 00_character");
		Assert.DoesNotContain("11_instructions", game.Show());
		tk2dSprite helmet = GameObject.Find("BronzeHelmet").GetComponent<tk2dSprite>();
		SpriteRenderer character = GameObject.Find("00_character").GetComponent<SpriteRenderer>();
		List<string> helmetSprites = new List<string>(), characterSprites = new List<string>();
		string screen = "";
		// At most 240 steps of 0.25 s, which is 60 s of game time, stopping once the blood
		// background shows that the round ended.
		for (int i = 0; i < 240 && !screen.Contains("07_bloodBg"); i++)
		{
			screen = game.Run("wait 0.25", "show");
			// Each list keeps distinct sprite names in the order they first appeared, which is
			// what the sequence assertion relies on.
			if (!helmetSprites.Contains(helmet.spriteName)) helmetSprites.Add(helmet.spriteName);
			if (!characterSprites.Contains(character.sprite.name)) characterSprites.Add(character.sprite.name);
		}
		// The bronze helmet takes three hits (its sprite shows two, then one left) and breaks;
		// then each full hit costs the character 2 of its 3 health, and the second ends the round.
		Assert.Equal(new[] { "bronze", "bronze_2", "bronze_1" }, helmetSprites);
		// A broken helmet removes both its sprite object and its progress bar from the scene.
		Assert.Null(GameObject.Find("BronzeHelmet"));
		Assert.Null(GameObject.Find("HelmetProgressBar"));
		Assert.Equal("damagecharacter-1-2", characterSprites[characterSprites.Count - 1]);
		Assert.Contains("07_bloodBg", screen);
		// Every fall is an attempt; the helmet is used up with the first fall; the best score is kept.
		wrecklessMode mode = GameObject.Find("GamePlay").GetComponent<wrecklessMode>();
		Assert.True(mode.score > 0);
		Assert.Contains("02_txt_score \"" + mode.score + "\"", screen);
		Assert.Equal(mode.score, PlayerPrefs.GetInt("WrecklessBestScore", 0));
		// Three helmet hits plus two character hits give at least 3 + 2 = 5 falls, each counted as
		// an attempt.
		Assert.True(Gamedata_Manager.mlist_modeDetails[2].total_attempt >= 5);
		Assert.Equal(0, PlayerPrefs.GetInt("current_helmet", -1));
	}

	[Fact]
	public void TheFreeWaitUnlocksWrecklessAfter24Hours()
	{
		// Offline, the pay button offers the free 24-hour wait instead of a video.
		GameSession game = OpenUnlockPopup(online: false);
		Assert.Contains("txt_pay \"Click Here To Unlock\\nFor Free In 24 Hrs\"", game.Show());
		game.Run("tap btn_pay", "wait 2");
		// A value of 2 marks a running wait, and TimeStamp holds the moment it ends.
		Assert.Equal(2, PlayerPrefs.GetInt("24HoursMode", 0));
		double unlockAt = double.Parse(PlayerPrefs.GetString("TimeStamp", "0"));
		// The unlock time is about now plus 86400 s; the lower bound of 86390 allows up to ten
		// seconds to pass between the tap and this check.
		Assert.InRange(unlockAt - Constants.GetCurrentTimeStamp(), 86390, 86400);

		// Reopening the popup a few seconds later shows 23 hrs 59 mins left, and the mode stays
		// locked.
		Assert.Contains("txt_pay \"Unlocks in 23 hrs 59 mins\"", game.Run("tap 02_btnClose", "wait 1", "tap 03_btn_wreckless", "wait 1", "show"));
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[2].status);

		// A day later the popup unlocks the mode as it opens.
		PlayerPrefs.SetString("TimeStamp", (unlockAt - 86400).ToString());
		string screen = game.Run("tap btn_close", "wait 2", "tap 03_btn_wreckless", "wait 1", "show");
		Assert.Contains("txt_pay \"Mode Unlocked\"", screen);
		Assert.DoesNotContain("00_btnLock", screen);
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
		// Finishing the wait clears the flag back to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode", -1));
	}

	[Fact]
	public void ARunOutWaitUnlocksWrecklessWhenThePickerOpensWithoutThePopup()
	{
		GameSession game = OpenUnlockPopup(online: false);
		game.Run("tap btn_pay", "wait 2", "tap 02_btnClose", "wait 1", "tap btn_close", "wait 2");
		// The end time is set one minute in the past while neither the picker nor the popup is
		// open.
		PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() - 60).ToString());
		// Only opening the picker is enough to unlock the mode; the shop button then appears as it
		// does whenever mode 3 is unlocked.
		string screen = game.Run("tap 02_btnOther", "wait 1.5", "show");
		Assert.DoesNotContain("00_btnLock", screen);
		Assert.Contains("06_btnShop", screen);
		// Once unlocked, the Wreckless button goes straight into the mode rather than opening the
		// unlock popup.
		Assert.Contains("\nWrecklessMode\n", game.Run("tap 03_btn_wreckless", "wait 1.5", "show"));
		game.Run("quit");
		game.Restart();
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
	}

	[Fact]
	public void FacebookUnlocksWrecklessOnlyWithAShareALikeAndAnInvite()
	{
		GameSession game = OpenUnlockPopup(online: true);
		game.Run("tap btn_fb_open", "wait 1.5");
		string screen = game.Run("tap btn_fbshare", "wait 2", "tap btn_fblike", "wait 2", "show");
		// The share and the like are each recorded, yet the mode stays locked until an invite is
		// sent as well.
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookPost_mode", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookLike_mode", 0));
		Assert.Contains("share_facebook", screen);
		Assert.Equal("like-active", GameObject.Find("btn_fblike").transform.FindChild("result_icon").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[2].status);

		// Inviting friends from the same popup completes the unlock.
		Assert.Contains("supportYourFriends", game.Run("tap btn_fbinvite", "wait 5", "show"));
		game.Run("tap btn-invitefriend", "wait 1.5");
		Assert.Equal(1, PlayerPrefs.GetInt("Facebook_Invite_mode", 0));
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked_other_mode_by_FB", 0));
	}

	[Fact]
	public void AWaitThatRunsOutWhileThePickerIsOpenShowsModeUnlockedAndItsButtonOnlyCloses()
	{
		GameSession game = new GameSession();
		// A wait that is already running and ends an hour from now, so the picker opens with the
		// mode still locked.
		PlayerPrefs.SetInt("24HoursMode", 2);
		PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() + 3600).ToString());
		game.Run("tap 02_btnOther", "wait 1.5");
		// The end time is moved into the past while the picker is open, so only the popup opening
		// afterwards can notice it.
		PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() - 1).ToString());
		Assert.Contains("txt_pay \"Mode Unlocked\"", game.Run("tap 03_btn_wreckless", "wait 1", "show"));
		// In this state the pay button just closes the popup and returns to the picker; it offers
		// nothing more.
		string screen = game.Run("tap btn_pay", "wait 1.5", "show");
		Assert.DoesNotContain("Unlock", screen);
		Assert.DoesNotContain("mode_unlock_other", screen);
		Assert.Contains("mode_selection_other", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode", 0));
	}

	[Fact]
	public void OfflineTheFacebookButtonsOnlyShowTheConnectionMessage()
	{
		// No online flag is passed, so the Facebook actions must stop at the connection alert and
		// store no post flag.
		GameSession game = OpenUnlockPopup(online: false);
		string screen = game.Run("tap btn_fb_open", "wait 1.5", "tap btn_fbshare", "wait 1", "show");
		Assert.Contains("message: ALERT!: " + Constants.connection_error_msg, screen);
		Assert.Equal(0, PlayerPrefs.GetInt("FacebookPost_mode", 0));
	}
}
