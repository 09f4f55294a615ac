/*
 * Checks the settings screen and the two Google sign-in paths: the settings button, and the
 * leaderboard button's login popup. Sound and vibrate choices are read back after a restart, and
 * signing in must unlock Saw, which is index 1 of the mode list, and keep it unlocked. Each
 * sign-in test first calls PlayGameServices.signOut, because sign-in state is held outside any
 * single GameSession and would otherwise carry over from an earlier test.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// The leaderboard button's sprite name reflects sign-in state: leaderboard_logout while signed
	/// in and leaderboard_login while signed out.
	/// </summary>
	static string LeaderboardSprite() { return GameObject.Find("00_btn").GetComponent<tk2dSprite>().CurrentSprite.name; }

	[Fact]
	public void SoundTurnedOffInSettingsStaysOffAfterARestartAndSilencesTheClicks()
	{
		GameSession game = new GameSession();
		string screen = game.Run("tap 07_btnSettings", "wait 1", "tap btn_sound", "wait 1", "show");
		// A regex is used so that the state line may have any indentation under the button.
		Assert.Matches("btn_sound \"Sound\"\n +txt_state \"Off\"", screen);
		// The tap that turns sound off still clicks: sound was on before it.
		Assert.Contains("sounded: buttonclick, buttonclick\n", screen);
		game.Run("quit");

		// This boot is on the same data folder, so the sound setting comes from storage; toggling
		// vibrate and closing settings must print no click sounds.
		screen = game.Restart().Run("tap 07_btnSettings", "wait 1", "tap btn_vibrate", "wait 1", "tap btn_close", "wait 1", "show");
		Assert.Equal(1, Constants.SOUND_STATUS);
		Assert.Equal(1, Constants.VIBRATE_STATUS);
		Assert.DoesNotContain("sounded:", screen);
		Assert.DoesNotContain("setting_screen", screen);
	}

	[Fact]
	public void SigningInFromSettingsShowsLogoutAndUnlocksSawAndSigningOutShowsLoginAgain()
	{
		PlayGameServices.signOut();
		GameSession game = new GameSession(online: true);
		Assert.Contains("btn_google \"Login\"", game.Run("tap 07_btnSettings", "wait 1", "show"));
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[1].status);

		// One tap both signs in and unlocks Saw, showing the success message and the unlock text
		// together.
		string screen = game.Run("tap btn_google", "wait 1", "show");
		Assert.Contains("btn_google \"Logout\"", screen);
		Assert.Contains("message: Congratulations!: " + Constants.google_login_success_msg, screen);
		Assert.Contains("02_Text \"You have unlocked \\nSaw Mode.\"", screen);
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
		Assert.Equal("leaderboard_logout", LeaderboardSprite());

		// A second tap on the same button signs out, and the label and leaderboard sprite turn
		// back.
		Assert.Contains("btn_google \"Login\"", game.Run("wait 3", "tap btn_google", "wait 1", "show"));
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Equal("leaderboard_login", LeaderboardSprite());
		// Saw stays unlocked after a restart.
		game.Run("quit");
		game.Restart();
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
	}

	[Fact]
	public void TheLeaderboardButtonAsksToSignInFirstThenShowsTheLeaderboard()
	{
		PlayGameServices.signOut();
		GameSession game = new GameSession(online: true);
		// While signed out, the leaderboard button opens a login popup instead, and that popup
		// shows Saw as locked.
		string screen = game.Run("tap 00_btn", "wait 1", "show");
		Assert.Contains("google_login", screen);
		Assert.Contains("btn_lock \"Locked\"", screen);

		screen = game.Run("tap btn_login", "wait 1", "show");
		Assert.DoesNotContain("google_login", screen);
		Assert.Contains("message: Congratulations!: " + Constants.google_login_success_msg, screen);
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[1].status);
		Assert.Equal("leaderboard_logout", LeaderboardSprite());

		// Once signed in, the same button's output begins with the leaderboard itself.
		Assert.StartsWith("leaderboard", game.Run("wait 3", "tap 00_btn", "wait 1"));
	}

	[Fact]
	public void SigningInOfflineTellsOfTheConnection()
	{
		PlayGameServices.signOut();
		// No online flag is passed, so both sign-in routes must show the connection alert and
		// leave Saw locked.
		GameSession game = new GameSession();
		string message = "message: ALERT!: " + Constants.connection_error_msg;
		Assert.Contains(message, game.Run("tap 07_btnSettings", "wait 1", "tap btn_google", "wait 1", "show"));
		Assert.Contains(message, game.Run("tap btn_close", "wait 1", "tap 00_btn", "wait 1", "tap btn_login", "wait 1", "show"));
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[1].status);
	}
}
