/*
 * Plays the classic mode picker end to end through GameSession's text commands (tap, down, up,
 * wait, back, quit, show), then checks the screen dump, PlayerPrefs and static game state. One
 * Guillotine round and one Saw round are played to the cut, with a dodge scored first. Saw is
 * unlocked four ways: directly, by a watched video, by a 24-hour wait and by Play Games sign-in.
 * Unlocks are read from Gamedata_Manager.mlist_modeDetails[1].status, where 1 is unlocked. Sign-in
 * state outlives a session, so the tests that sign in sign out again in finally.
 */
using System;
using UnityEngine;
using Xunit;

public class ClassicTests
{
	/// <summary>Steps frames until the clip has sounded (what the player hears), at most the seconds given.</summary>
	static void WaitForSound(GameSession game, string clip, float seconds)
	{
		// Clearing first means only sounds played after this call count.
		AudioSource.Sounded.Clear();
		// Each step advances 0.05 s, so a limit of 6 s allows about 120 steps before the assert
		// fails.
		for (float t = 0f; !AudioSource.Sounded.Contains(clip); t += 0.05f)
		{
			Assert.True(t < seconds, clip + " never sounded");
			game.Run("wait 0.05");
		}
	}

	/// <summary>
	/// Found through GameController.instance, so it is only used after a GameSession exists.
	/// </summary>
	static Gamedata_Manager Data { get { return GameController.instance.UICamera.GetComponent<Gamedata_Manager>(); } }

	/// <summary>One blade dodged by lifting after "Go", then a blade held through: the cut.</summary>
	static void PlayRound(GameSession game, string fingerSpot, string score, string blood, string bestKey)
	{
		// Holding the finger down starts the countdown.
		game.Run("down " + fingerSpot);
		WaitForSound(game, "countdown_go", 6f);
		// Lifting after "Go" dodges the blade; the 3 s wait lets it fall and the score be kept.
		game.Run("up", "wait 3");
		int points = PlayerPrefs.GetInt(bestKey, 0);
		Assert.InRange(points, 400, 500); // 100 / fall time of 0.2 to 0.25 s
		string screen = game.Show();
		// The dump prints an element's name followed by its quoted text, so a score of 450 appears
		// as 02_txt_score "450".
		Assert.Contains(score + " \"" + points + "\"", screen);
		Assert.DoesNotContain(blood, screen);

		// This time the finger stays down, so the blade cuts it.
		game.Run("down " + fingerSpot);
		WaitForSound(game, "finger_cut_1", 8f);
		// The round ends here; the mode then asks for the game over (another job's screen).
		Assert.Contains(blood, game.Show());
	}

	[Fact]
	public void GuillotineFromThePickerScoresADodgedBladeKeepsTheBestAndEndsOnACut()
	{
		GameSession game = new GameSession();
		// A new session shows Guillotine open and Saw locked.
		string picker = game.Run("tap 01_btnClassic", "wait 1", "show");
		Assert.Contains("btn_gullitone \"Guillotine\"", picker);
		Assert.Contains("btn_lock \"Locked\"", picker);
		// A mode's root object appears on a line of its own in the dump.
		Assert.Contains("\nGuillitone\n", game.Run("tap btn_gullitone", "wait 1", "show"));
		PlayRound(game, "02_FingerPlaceCollision", "02_txt_score", "10_blood", "classicBestScore");
	}

	[Fact]
	public void SawOnceUnlockedPlaysARoundToTheCut()
	{
		GameSession game = new GameSession();
		// Saw is unlocked before the picker opens, so the lock is already gone when it is drawn.
		Data.unlock_sawMode("Score");
		Assert.DoesNotContain("btn_lock", game.Run("tap 01_btnClassic", "wait 1", "show"));
		string screen = game.Run("tap btn_saw", "wait 1", "show");
		Assert.Contains("\nSawMode\n", screen);
		Assert.DoesNotContain("MainScreen", screen);
		PlayRound(game, "06_FingerPlaceCollision", "01_txt_score", "12_bloodBg", "SawBestScore");
	}

	[Fact]
	public void BackOnSawsGameOverAfterALiftDuringTheCountBringsTheMainScreenBack()
	{
		GameSession game = new GameSession();
		Data.unlock_sawMode("Score");
		// Lifted between "3" and "2": the count's next step comes after the game over and must not lock the back key.
		game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "down 06_FingerPlaceCollision", "wait 0.5", "up", "wait 2");
		// The early lift ends the round at once.
		Assert.Contains("\nClassicGameOver\n", game.Show());
		Assert.Contains("MainScreen", game.Run("back", "wait 1", "show"));
	}

	[Fact]
	public void AWatchedVideoUnlocksSawForGood()
	{
		// Online, the popup offers the video; offline, it offers the 24-hour wait instead.
		GameSession game = new GameSession(online: true);
		string popup = game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "show");
		Assert.Contains("txt_msg_2 \"" + Constants.unlockSawModeScore + "+\"", popup);
		Assert.Contains("btn_pay_text \"Watch A Video To Unlock Now\"", popup);
		// The 2 s wait gives the ad's started and viewed events time to arrive.
		string picker = game.Run("tap btn_pay", "wait 2", "show");
		Assert.DoesNotContain("mode_unlock_saw", picker);
		Assert.DoesNotContain("btn_lock", picker);
		game.Run("quit");

		// The unlock must still hold after a restart.
		game = game.Restart();
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
		Assert.DoesNotContain("btn_lock", game.Run("tap 01_btnClassic", "wait 1", "show"));
		Assert.Contains("\nSawMode\n", game.Run("tap btn_saw", "wait 1", "show"));
	}

	[Fact]
	public void OfflineTheWaitOf24HoursStartsOnceShowsWhatIsLeftAndUnlocksWhenThePickerSeesItRunOut()
	{
		GameSession game = new GameSession();
		string popup = game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "show");
		Assert.Contains("btn_pay_text \"Click Here To Unlock\\nFor Free In 24 Hrs\"", popup);
		// Counted beforehand so that exactly one new notification can be checked.
		int notes = LocalNotificationPlugin.notifications.Count;
		Assert.Contains("Unlock24HoursMoreApps", game.Run("tap btn_pay", "wait 1", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("24HoursMode", 0));
		// TimeStamp holds the time the wait ends, in seconds; the range allows up to a minute
		// already gone.
		double left = double.Parse(PlayerPrefs.GetString("TimeStamp", "0")) - Constants.GetCurrentTimeStamp();
		Assert.InRange(left, 24 * 3600 - 60, 24 * 3600);
		Assert.Equal(notes + 1, LocalNotificationPlugin.notifications.Count);
		Assert.Equal("1440", LocalNotificationPlugin.notifications[notes][0]);

		// While it runs, the popup tells the time left and its button shows the countdown screen.
		popup = game.Run("tap 02_btnClose", "wait 2", "tap btn_saw", "wait 1", "show");
		// Just under 24 hours left reads as 23 hrs 59 mins.
		Assert.Contains("btn_pay_text \"Unlocks in 23 hrs 59 mins \"", popup);
		string wait = game.Run("tap btn_pay", "wait 1", "show");
		Assert.Contains("03_txt_msg_Mode \"Saw\"", wait);
		Assert.Contains("04_txt_msg_hours \"23\"", wait);
		Assert.False(Constants.checkTimerStart(1));

		// A day later: the picker, opened again, finds the timer run out and unlocks Saw.
		PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() - 1).ToString());
		// A timestamp one second in the past makes the wait end without a day passing.
		Assert.True(Constants.checkTimerStart(1));
		Assert.False(Constants.checkTimerStart(2));
		// Closing the wait screen and popup and reopening the picker runs its timer check, which
		// unlocks Saw and clears 24HoursMode.
		string picker = game.Run("tap 00_btn_close", "wait 2", "tap btn_close", "wait 2", "tap 01_btnClassic", "wait 1", "show");
		Assert.DoesNotContain("btn_lock", picker);
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode", 1));
	}

	[Fact]
	public void AWaitThatRunsOutWhileThePickerIsOpenShowsModeUnlockedAndItsButtonOnlyCloses()
	{
		GameSession game = new GameSession();
		game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "tap btn_pay", "wait 1", "tap 02_btnClose", "wait 2");
		// The wait now ends while the picker is still open.
		PlayerPrefs.SetString("TimeStamp", (Constants.GetCurrentTimeStamp() - 1).ToString());
		Assert.Contains("btn_pay_text \"Mode Unlocked\"", game.Run("tap btn_saw", "wait 1", "show"));
		string screen = game.Run("tap btn_pay", "wait 1", "show");
		Assert.DoesNotContain("Unlock24Hours", screen);
		Assert.DoesNotContain("mode_unlock_saw", screen);
		Assert.Contains("mode_selection_classic", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("24HoursMode", 0));
	}

	[Fact]
	public void SigningInToPlayGamesUnlocksSawAndOfflineTheSignInAsksForAConnection()
	{
		GameSession game = new GameSession();
		string screen = game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "tap btn_g+", "wait 1", "show");
		// Offline, sign-in only raises the connection alert and the G+ popup stays.
		Assert.Contains("message: ALERT!: " + Constants.connection_error_msg, screen);
		Assert.Contains("G+Container", screen);

		game = new GameSession(online: true);
		// The finally signs out even when an assert fails, so later tests do not start signed in.
		try
		{
			screen = game.Run("tap 01_btnClassic", "wait 1", "tap btn_saw", "wait 1", "tap btn_g+", "wait 1", "show");
			Assert.DoesNotContain("G+Container", screen);
			Assert.Contains("btn_ok \"Play\"", screen);
			Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
			// Play on the confirmation goes straight into Saw and leaves the picker and main
			// screen.
			screen = game.Run("tap btn_ok", "wait 2", "show");
			Assert.Contains("\nSawMode\n", screen);
			Assert.DoesNotContain("MainScreen", screen);
			Assert.DoesNotContain("mode_selection_classic", screen);
		}
		finally { PlayGameServices.signOut(); }
	}
}
