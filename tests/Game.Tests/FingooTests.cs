/*
 * Drives a booted game through typed taps, waits and screen dumps to the Fingoo mode picker, then
 * checks that modes 4 to 7 each unlock through their own route (social steps, coins, a video or a
 * timed wait) and that a round can start. OpenPicker gives every test a fresh session and coin
 * count, PlayRound plays until the round ends, and Status reads the unlock flag from the data
 * manager's static list. The tests share static state (Constants.coins, PlayerPrefs), so each one
 * sets what it relies on. Restart reboots on the same data folder to check that an unlock was
 * saved.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The Play-with-Fingoo picker, the unlocks of modes 4-7 and a round of each.</summary>
public class FingooTests
{
	/// <summary>
	/// Boots a fresh session, sets the coin count after the boot and taps Other then Fingoo, each
	/// "wait 1.5" giving the screen time to change before the next tap.
	/// </summary>
	static GameSession OpenPicker(bool online = false, int coins = 0)
	{
		GameSession game = new GameSession(online: online);
		Constants.coins = coins;
		game.Run("tap 02_btnOther", "wait 1.5", "tap 04_btn_fingoo", "wait 1.5");
		return game;
	}

	/// <summary>Touches the character and plays until the mode ends the round (the game over or the second-chance offer).</summary>
	static string PlayRound(GameSession game, string mode)
	{
		string start = game.Show();
		// The mode name must stand on its own line of the dump, so a longer name that only
		// contains it does not match.
		Assert.True(start.Contains("\n" + mode + "\n"), start);
		// A fixed seed makes the round play the same way on every run.
		UnityEngine.Random.InitState(7);
		game.Run("tap 00_character");
		// 240 steps of half a second allow at most 120 seconds of game time before the test fails.
		for (int i = 0; i < 240; i++)
		{
			string screen = game.Run("wait 0.5", "show");
			if (screen.Contains("\nClassicGameOver\n") || screen.Contains("\nsecondChance\n"))
				return screen;
		}
		throw new Exception("the round did not end");
	}

	/// <summary>
	/// Modes are numbered from 1 but the list from 0, so mode 4 is index 3; the tests read 0 as
	/// locked and 1 as unlocked.
	/// </summary>
	static int Status(int mode) { return Gamedata_Manager.mlist_modeDetails[mode - 1].status; }

	/// <summary>
	/// Puts the stored stamp 60 below the current timestamp, which these tests treat as a wait that
	/// has run out.
	/// </summary>
	static void ExpireTheWait() { PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() - 60).ToString()); }

	[Fact]
	public void SurvivalUnlocksByATweetAndAFollowAndPlaysARound()
	{
		GameSession game = OpenPicker(online: true);
		game.Run("tap 01_survival", "wait 1.5", "tap btn_common_share", "wait 1.5", "tap btn-twPost", "wait 1.5");
		// The tweet alone is not enough.
		Assert.Equal(0, Status(4));
		Assert.Contains("open url", game.Run("tap btn-twFollow", "wait 1.5"));
		Assert.Contains("txt_message \"You have unlocked Survival Mode.\"", game.Show());
		Assert.Equal(1, Status(4));
		game.Run("tap btn_play", "wait 1.5");
		// A nonzero score shows the round was actually played.
		Assert.DoesNotContain("02_txt_score \"0\"", PlayRound(game, "SurvivalMode"));
	}

	[Fact]
	public void TheSurvivalHelmetBarShowsWhatIsLeftOfTheHelmetAfterEachHit()
	{
		GameSession game = new GameSession();
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");
		PlayerPrefs.SetInt("current_helmet", 3);   // a gold helmet: five hits
		PlayerPrefs.Save();
		// Quitting and restarting makes the boot read the saved helmet.
		game.Run("quit");
		game = game.Restart();
		game.Run("tap 02_btnOther", "wait 1.5", "tap 04_btn_fingoo", "wait 1.5", "tap 01_survival", "wait 1.5");
		tk2dSlicedSprite bar = GameObject.Find("HelmetProgressBar").transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
		tk2dSprite helmet = GameObject.Find("GoldHelmet").GetComponent<tk2dSprite>();
		UnityEngine.Random.InitState(7);
		game.Run("tap 00_character");
		// Two hits leave three of five: the sprite shows 3 and the bar 60% of its full 100.
		for (int i = 0; i < 240 && helmet.spriteName != "Gold_3"; i++)
			game.Run("wait 0.1");
		Assert.Equal("Gold_3", helmet.spriteName);
		Assert.Equal(60f, bar.dimensions.y, 3);
	}

	[Fact]
	public void AnInviteFromTheSurvivalPopupUnlocksItOnlyAfterTheFacebookAndTwitterSteps()
	{
		GameSession game = OpenPicker(online: true);
		game.Run("tap 01_survival", "wait 1.5", "tap btn_fbinvite", "wait 5", "tap btn-invitefriend", "wait 1.5");
		// The first invite is only recorded, as 2, while the mode stays locked.
		Assert.Equal(2, PlayerPrefs.GetInt("Facebook_Invite_mode", 0));
		Assert.Equal(0, Status(4));
		// With the post, the like, the tweet and the follow done (as the game stores them), an invite unlocks it.
		foreach (string done in new[] { "FacebookPost_mode", "FacebookLike_mode", "Twitter_Tweet_mode", "Twitter_Twitter_Follow_mode" })
			PlayerPrefs.SetInt(done, 1);
		game.Run("tap btn-fbinviteclose", "wait 1.5", "tap 01_survival", "wait 1.5", "tap btn_fbinvite", "wait 5", "tap btn-invitefriend", "wait 1.5");
		Assert.Equal(1, Status(4));
	}

	[Fact]
	public void RapidFireIsBoughtOnlyWithMoreCoinsThanItsPriceAndPlaysARound()
	{
		// The player holds exactly the price of Rapid Fire.
		GameSession game = OpenPicker(coins: Constants.rapidForce_Value);
		// The exact price is not enough.
		Assert.Contains("title \"50,000 Coins Required\"", game.Run("tap 02_rapid_force", "wait 1.5", "show"));
		game.Run("tap btn_back", "wait 1.5");
		Assert.Equal(0, Status(5));
		// The refused purchase leaves the coins untouched.
		Assert.Equal(Constants.rapidForce_Value, Constants.coins);

		Constants.coins = Constants.rapidForce_Value + 1000;
		Assert.Contains("txt_message \"You have unlocked Rapid Fire Mode.\"", game.Run("tap 02_rapid_force", "wait 1.5", "show"));
		// The price is deducted: price + 1000 − price leaves 1000.
		Assert.Equal(1000, Constants.coins);
		game.Run("tap btn_play", "wait 1.5");
		PlayRound(game, "RapidFireMode");
		game.Run("quit");

		// Status reads the static list, which now holds what the new boot loaded.
		game.Restart();
		Assert.Equal(1, Status(5));
	}

	[Fact]
	public void TransformerUnlocksByAVideoWhenCoinsAreShortAndPlaysARound()
	{
		GameSession game = OpenPicker(online: true);
		Assert.Contains("title \"75,000 Coins Required\"", game.Run("tap 03_transformers-lock", "wait 1.5", "show"));
		// With no coins in an online session, the pay button takes the video route and unlocks
		// mode 6.
		Assert.Contains("Transformer.\"", game.Run("tap btn_pay", "wait 1.5", "show"));
		Assert.Equal(1, Status(6));
		game.Run("tap btn_play", "wait 1.5");
		PlayRound(game, "TransFormerMode");
	}

	[Fact]
	public void BeAKillerUnlocksWhenItsDayOfWaitingIsOverAndPlaysARound()
	{
		GameSession game = OpenPicker();
		game.Run("tap 04_be-a-killer-lock", "wait 1.5", "tap btn_pay", "wait 1.5");
		// The wait stores the number of the mode it was started for, here 7.
		Assert.Equal(7, PlayerPrefs.GetInt("24HoursMode"));
		game.Run("tap 02_btnClose", "wait 1.5", "tap 05_closeButton", "wait 1.5");
		Assert.Equal(0, Status(7));

		ExpireTheWait();
		// Reopening the picker is where the expired wait is checked and the mode is unlocked.
		game.Run("tap 04_btn_fingoo", "wait 1.5");
		Assert.Equal(1, Status(7));
		game.Run("tap 04_be-a-killer-lock", "wait 1.5");
		PlayRound(game, "BeAKillerMode");
	}

	[Fact]
	public void AnOverWaitUnlocksTheModeItWasStartedForAndStaysUnlocked()
	{
		GameSession game = OpenPicker();
		// A wait for Rapid Fire that ran out while the picker was open: the not-enough popup unlocks it.
		PlayerPrefs.SetInt("24HoursMode", 5);
		ExpireTheWait();
		Assert.Contains("txt_pay \"Mode Unlocked\"", game.Run("tap 02_rapid_force", "wait 1.5", "show"));
		// Once used, the pending wait is cleared to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode"));
		// Its button then only closes the popup: no new wait starts.
		Assert.DoesNotContain("Unlock", game.Run("tap btn_pay", "wait 1.5", "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode"));
		// The same for Survival's popup.
		PlayerPrefs.SetInt("24HoursMode", 4);
		ExpireTheWait();
		Assert.Contains("txt_pay \"Mode Unlocked\"", game.Run("tap 01_survival", "wait 1.5", "show"));
		string screen = game.Run("tap btn_pay", "wait 1.5", "show");
		Assert.DoesNotContain("Unlock", screen);
		Assert.DoesNotContain("mode_unlock_fingoo_twitter", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode"));
		game.Run("quit");

		game.Restart();
		Assert.Equal(1, Status(5));
		// After the restart Rapid Fire is still unlocked and mode 3 is still locked.
		Assert.Equal(0, Status(3));
	}
}
