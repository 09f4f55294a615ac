using UnityEngine;
using Xunit;

/// <summary>Pause, second chance and game over, through rounds of Guillotine.</summary>
public class EndScreensTests
{
	/// <summary>Starts Guillotine from the main screen, with the best score the game has kept so far.</summary>
	static GameSession Guillotine(GameSession game, int best = 0)
	{
		PlayerPrefs.SetInt("classicBestScore", best);
		game.Run("tap 01_btnClassic", "wait 1", "tap btn_gullitone", "wait 2");
		return game;
	}

	/// <summary>Holds the finger on the spot and lifts it at "Go", before the blade comes down.</summary>
	static void Dodge(GameSession game)
	{
		game.Run("show", "down 02_FingerPlaceCollision");
		for (int i = 0; i < 200 && !game.Run("wait 0.05", "show").Contains("countdown_go"); i++) { }
		game.Run("up", "wait 3.5");
	}

	/// <summary>Lifts the finger during the countdown: the round is lost.</summary>
	static string Lose(GameSession game)
	{
		return game.Run("down 02_FingerPlaceCollision", "wait 0.5", "up", "wait 2", "show");
	}

	static int Score() { return GameObject.Find("GamePlay").GetComponent<Guillitone>().score; }

	[Fact]
	public void ARoundIsPausedResumedContinuedOnceByVideoAndEndsAtTheGameOver()
	{
		// The best score so far reaches Saw's unlock score: the game over unlocks Saw from it.
		GameSession game = Guillotine(new GameSession(online: true), Constants.unlockSawModeScore);
		game.Run("tap 00_pauseButton", "wait 1");
		Assert.Contains("PauseScreen", game.Show());
		Assert.True(Constants.isGamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("PauseScreen", game.Run("tap 02_Resume", "wait 1", "show"));
		Assert.Equal(1f, Time.timeScale);

		for (int i = 0; i < 6 && Score() <= Constants.GuillitoneVideoScore; i++) Dodge(game);
		int score = Score();
		Assert.Contains("02_btn_watchVideo \"Watch Video\"", Lose(game));
		string screen = game.Run("tap 02_btn_watchVideo", "wait 1.5", "show");
		Assert.DoesNotContain("secondChance", screen);
		Assert.DoesNotContain("ClassicGameOver", screen);

		// The second chance is given once: the next loss ends the round.
		screen = Lose(game);
		Assert.DoesNotContain("secondChance", screen);
		Assert.Contains("txt_score \"" + score + "\"", screen.Substring(screen.IndexOf("ClassicGameOver")));
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);

		screen = game.Run("wait 1", "tap 00_Menu", "wait 2", "show");
		Assert.Contains("MainScreen", screen);
		Assert.DoesNotContain("Guillitone", screen);
	}

	[Theory]
	[InlineData("btn_yes")]
	[InlineData("btn_no")]
	public void TheGameOverOffersRateUsAndUnlockAllAndPlaysAgain(string answer)
	{
		GameSession game = Guillotine(new GameSession(online: true));
		// One game over before this one: rate-us comes with the second.
		PlayerPrefs.SetInt("GameOver_CB", 1);
		string screen = Lose(game);
		// Nothing scored, so no second chance.
		Assert.DoesNotContain("secondChance", screen);
		Assert.Contains("rate_us", screen);
		string output = game.Run("tap " + answer, "wait 1", "show");
		Assert.DoesNotContain("rate_us", output);
		Assert.Equal(answer == "btn_yes", output.Contains("open url: " + Constants.RATE_US_URL));
		Assert.Equal(answer == "btn_yes" ? 1 : 0, PlayerPrefs.GetInt("rateus_done", 0));

		// The billing service answers unpaid: the unlock-all purchase fails and nothing unlocks.
		output = game.Run("tap 02_UnlockMore", "wait 1", "tap btn_pay", "wait 1.5", "show");
		Assert.Contains("message: Oops!: " + Constants.inapp_Failed_msg, output);
		Assert.Equal(1, Constants.SCORE_MULTIPLIER);
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[1].status);

		output = game.Run("tap btn_Close", "wait 1", "tap 01_try_Again", "wait 2", "show");
		Assert.DoesNotContain("mode_unlock_all", output);
		Assert.DoesNotContain("ClassicGameOver", output);
		Assert.True(Constants.isGamePlayMode);
		Assert.Equal(0, Score());
	}

	[Fact]
	public void TheGameOverListsTheSignedInPlayersScoresUnderTodayWeekAndAll()
	{
		GameSession game = new GameSession(online: true);
		try
		{
			PlayGameServices.authenticate();  // as the sign-in popup does
			Guillotine(game);
			Dodge(game);
			string screen = game.Run("down 02_FingerPlaceCollision", "wait 0.5", "up", "wait 2", "show");
			// A score past the video score first offers the second chance: refused, the game over follows.
			if (screen.Contains("secondChance")) game.Run("tap 01_btn_close", "wait 1");
			screen = game.Run("wait 4", "show");
			Assert.Contains("Container_todaydata", screen);
			// The service keeps each player's best (of this whole run), so the row shows the best.
			Assert.Contains("GoogleContainer_0\n            fr_name \"Player\"\n            fr_score", screen);
			screen = game.Run("tap btn_lbWeekly", "wait 1", "show");
			Assert.DoesNotContain("Container_todaydata", screen);
			Assert.Contains("Container_weeklydata", screen);
			Assert.Contains("Container_alldata\n        Content\n          GoogleContainer_0", game.Run("tap btn_lbOverAll", "wait 1", "show"));
		}
		finally { PlayGameServices.signOut(); }
	}

	[Fact]
	public void SigningOutAndInAgainFromTheGameOverListsTheScoresAgain()
	{
		PlayGameServices.signOut();
		GameSession game = new GameSession(online: true);
		try
		{
			string[] settingsGoogle = { "tap 07_btnSettings", "wait 1", "tap btn_google", "wait 3", "tap btn_close", "wait 1" };
			game.Run(settingsGoogle);
			Lose(Guillotine(game, 500));
			game.Run("wait 4", "tap 00_Menu", "wait 2");
			game.Run(settingsGoogle);
			Assert.False(PlayGameServices.isSignedIn());

			// Signed out, the game over offers the sign-in; the second game over also asks to rate.
			Assert.Contains("00_fbLogin", Lose(Guillotine(game, 500)));
			string screen = game.Run("tap btn_no", "wait 1", "tap 00_fbLogin", "wait 6", "show");
			Assert.Contains("GoogleContainer_0\n            fr_name \"Player\"", screen);
		}
		finally { PlayGameServices.signOut(); }
	}

	[Fact]
	public void TheEighthGameOverStartsTheAdCycleAgainAfterAnEarlierAd()
	{
		GameSession game = Guillotine(new GameSession());
		// Seven game overs so far, and this cycle's ad was shown at one of the 4th to 6th.
		PlayerPrefs.SetInt("ShowAds", 7);
		PlayerPrefs.SetInt("AdShown", 1);
		Assert.Contains("ClassicGameOver", Lose(game));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowAds", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("AdShown", 0));
	}

	[Theory]
	[InlineData(-1, 0)]
	[InlineData(0, 1)]
	public void TheGameOverUnlocksSawFromItsUnlockScoreOn(int belowOrAt, int sawStatus)
	{
		GameSession game = Guillotine(new GameSession(), Constants.unlockSawModeScore + belowOrAt);
		Lose(game);
		game.Run("quit");
		game.Restart();
		Assert.Equal(sawStatus, Gamedata_Manager.mlist_modeDetails[1].status);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OnlyOnlineIsASecondChanceOfferedAndRefusingItEndsTheRound(bool online)
	{
		GameSession game = Guillotine(new GameSession(online: online));
		for (int i = 0; i < 6 && Score() <= Constants.GuillitoneVideoScore; i++) Dodge(game);
		string screen = Lose(game);
		Assert.Equal(online, screen.Contains("secondChance"));
		if (online) screen = game.Run("tap 01_btn_close", "wait 1", "show");
		Assert.DoesNotContain("secondChance", screen);
		Assert.Contains("ClassicGameOver", screen);
	}

	[Fact]
	public void BackOnTheGameOverBringsTheMainScreenBackAndTheNextRoundPausesAndResumes()
	{
		GameSession game = Guillotine(new GameSession());
		Assert.Contains("ClassicGameOver", Lose(game));
		string screen = game.Run("wait 1", "back", "wait 1", "show");
		Assert.Contains("MainScreen", screen);
		Assert.DoesNotContain("Guillitone", screen);

		Guillotine(game);
		for (int i = 0; i < 2; i++)
		{
			Assert.Contains("PauseScreen", game.Run("tap 00_pauseButton", "wait 1", "show"));
			Assert.DoesNotContain("PauseScreen", game.Run("tap 02_Resume", "wait 1", "show"));
		}
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void QuitFromPauseLeavesTheRoundForTheMainScreen()
	{
		GameSession game = Guillotine(new GameSession());
		string screen = game.Run("tap 00_pauseButton", "wait 1", "tap 01_Quit", "wait 1", "show");
		Assert.Contains("MainScreen", screen);
		Assert.DoesNotContain("Guillitone", screen);
		Assert.False(Constants.isGamePlayMode);
		Assert.Equal(1f, Time.timeScale);
	}
}
