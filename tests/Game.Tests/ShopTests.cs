/*
 * Tests the shop: buying characters and helmets with coins, in-app coin packs, and Facebook
 * free-coin rewards that can also unlock modes. ShopWith seeds the coin count straight into the
 * game_data table, unlocks mode 3 so the shop button exists, quits, boots an online session on the
 * same folder and opens the shop. Purchases are then checked through Constants, PlayerPrefs and
 * the character_manager, power_manager and game_data tables. The friends list in
 * FacebookHelper.fb_InviteData is static and shared by every session, so the tests that edit it
 * clear it again.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// Shop taps lock the touches for 1 s, so the next tap waits a little longer.
	/// <summary>Mode 3 unlocked and the coins stored as the game stores them, then the game started again and the shop opened.</summary>
	static GameSession ShopWith(int coins)
	{
		GameSession game = new GameSession(online: true);
		// This writes the coins into the row with id 1, the same place the game saves them, so the
		// next boot loads this amount.
		Gamedata_Manager.setField_status("game_data", "current_currency", 1, coins, "id");
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
		game.Run("quit");
		// The session is built directly rather than through Restart, because Restart would boot
		// offline and the shop's Facebook and store actions need the online flag.
		game = new GameSession(game.DataDir, online: true);
		game.Run("tap 06_btnShop", "wait 1.5");
		return game;
	}

	[Fact]
	public void ACharacterAndAHelmetBoughtWithCoinsStayBoughtAfterARestart()
	{
		GameSession game = ShopWith(6000);
		// weapon_1 under the weapons tab is helmet 1; 6000 - 5000 - 500 leaves the 500 asserted
		// below.
		string said = game.Run("tap ch_2", "wait 1.5", "tap weapons", "wait 1.5", "tap weapon_1", "wait 1.5");
		Assert.Contains("Successfully Unlocked New Character", said);
		Assert.Contains("Successfully Purchased New Weapon", said);
		// 5000 for character 2 and 500 for helmet 1.
		Assert.Equal(500, Constants.coins);
		game.Run("quit");

		// The coins left are saved too: the main screen shows them after the restart.
		Assert.Contains("txt_coins \"500\"", new GameSession(game.DataDir).Run("wait 1.5", "show"));
		Assert.Equal(1, Gamedata_Manager.getField_status("character_manager", "status", 2));
		Assert.Equal(2, Constants.character);
		Assert.Equal(1, Gamedata_Manager.getField_status("power_manager", "status", 1));
		Assert.Equal(1, Constants.current_helmet_weapon);
	}

	[Fact]
	public void APurchaseCostsItsPriceAnOwnedItemIsTakenIntoUseForFreeAndTooFewCoinsOpenTheNotEnoughPopup()
	{
		GameSession game = ShopWith(4000);
		// Character 4 costs all 4000 coins, so 4000 - 4000 leaves 0 and it becomes the current
		// character.
		game.Run("tap ch_4", "wait 1.5");
		Assert.Equal(0, Constants.coins);
		Assert.Equal(4, Gamedata_Manager.getField_status("game_data", "current_character", 1));
		// Character 1 is owned: tapping it selects it and costs nothing.
		game.Run("tap ch_1", "wait 1.5");
		Assert.Equal(1, Gamedata_Manager.getField_status("game_data", "current_character", 1));
		Assert.Equal(0, Constants.coins);

		// Character 2 costs 5000 against 0 coins, so the tap opens NotEnoughCoins and the
		// character stays unbought.
		Assert.Contains("\nNotEnoughCoins\n", game.Run("tap ch_2", "wait 1.5", "show"));
		Assert.Equal(0, Gamedata_Manager.getField_status("character_manager", "status", 2));
	}

	[Fact]
	public void ASwipeFromOneCharacterToAnotherBuysNothingAndATapStillBuys()
	{
		GameSession game = ShopWith(10000);
		// Pressing on ch_2 and releasing over ch_4 counts as a swipe, so neither character is
		// bought or selected.
		game.Run("down ch_2", "wait 0.2", "drag ch_4", "wait 0.2", "up", "wait 1.5");
		Assert.Equal(10000, Constants.coins);
		Assert.Equal(1, Gamedata_Manager.getField_status("game_data", "current_character", 1));

		// A plain tap on the same character then buys it: 10000 - 5000 = 5000.
		Assert.Contains("Successfully Unlocked New Character", game.Run("tap ch_2", "wait 1.5"));
		Assert.Equal(5000, Constants.coins);
	}

	[Fact]
	public void ACoinPackFailsUnpaidAndIsCreditedOnlyWhenTheStoreSaysPaid()
	{
		GameSession game = ShopWith(0);
		// Without a prepared success, the store reports the purchase as not paid and no coins are
		// credited.
		Assert.Contains("Oops!: Your purchase could not be completed", game.Run("tap IAP_1", "wait 2"));
		Assert.Equal(0, Constants.coins);

		// Marks the next store purchase as paid, so only the IAP_2 tap that follows succeeds.
		GoogleIAB.SucceedNextPurchaseForTest();
		string said = game.Run("tap IAP_2", "wait 2", "show");
		Assert.Contains("Congratulations!: Your purchase was successful.", said);
		Assert.Equal(300000, Constants.coins);
		// The coin label prints the 300000 credited with thousands separators.
		Assert.Contains("txt_coins \"300,000 Coins\"", said);
		Assert.Equal(1, PlayerPrefs.GetInt("AnyInAppDone", 0));
	}

	[Fact]
	public void ALikeIsPaidOnceEvenAfterARestart()
	{
		GameSession game = ShopWith(0);
		// The like is tapped twice, but only one 7500 reward is credited.
		string said = game.Run("tap getFreeCoins", "wait 1.5", "tap btn_FB_like", "wait 2", "tap btn_FB_like", "wait 2");
		Assert.Contains("You've Earned FREE 7500 Coins.", said);
		Assert.Equal(7500, Constants.coins);
		Assert.Equal(1, PlayerPrefs.GetInt("FacebookLike_mode", 0));
		game.Run("quit");

		game = new GameSession(game.DataDir, online: true);
		int before = Constants.coins;
		// After the restart the like flag is still stored, so a third like adds nothing to the
		// coins counted before it.
		game.Run("tap 06_btnShop", "wait 1.5", "tap getFreeCoins", "wait 1.5", "tap btn_FB_like", "wait 2");
		Assert.Equal(before, Constants.coins);
	}

	/// <summary>
	/// Reads the check mark sprite of one invite row, where arrow-active means the row is selected
	/// and arrow-disable means it is not.
	/// </summary>
	static string CheckImage(int row) { return GameObject.Find("FB_InviteContainer_" + row).transform.FindChild("check_image").GetComponent<tk2dSprite>().spriteName; }

	[Fact]
	public void AnInviteFromFreeCoinsPaysOnce()
	{
		GameSession game = ShopWith(0);
		game.Run("tap getFreeCoins", "wait 1.5", "tap btn_FB_invite", "wait 5");
		Assert.Contains("fr_name \"Friend 5\"", game.Show());
		string said = game.Run("tap btn-invitefriend", "wait 1.5");
		Assert.Contains("You've Earned FREE 20000 Coins.", said);
		Assert.Equal(20000, Constants.coins);
		// An invite sent from free coins stores 3 in this key.
		Assert.Equal(3, PlayerPrefs.GetInt("Facebook_Invite_mode", 0));
		// The list comes back for the next friends; a second invite, to one friend, pays nothing and goes to that friend alone.
		game.Run("wait 4", "tap btn-unselectall", "wait 1.5");
		Assert.Equal("arrow-disable", CheckImage(0));
		game.Run("tap FB_InviteContainer_1", "wait 1.5");
		Assert.Equal("arrow-active", CheckImage(1));
		Assert.Equal("arrow-disable", CheckImage(0));
		game.Run("tap btn-invitefriend", "wait 1.5");
		Assert.Equal(20000, Constants.coins);
		s_FBInviteFriend popup = GameObject.Find("supportYourFriends").GetComponent<s_FBInviteFriend>();
		// friends_id is private, so it is read through reflection; it must hold only the friend in
		// the one row that was selected.
		Assert.Equal(new[] { "friend2" }, (List<string>)typeof(s_FBInviteFriend).GetField("friends_id", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup));
	}

	[Fact]
	public void AnInviteFromFreeCoinsAfterTheOtherSocialStepsUnlocksSurvival()
	{
		GameSession game = ShopWith(0);
		game.Run("tap getFreeCoins", "wait 1.5", "tap btn_FB_invite", "wait 5");
		// The post, the like, the tweet and the follow done, as the game stores them.
		foreach (string done in new[] { "FacebookPost_mode", "FacebookLike_mode", "Twitter_Tweet_mode", "Twitter_Twitter_Follow_mode" })
			PlayerPrefs.SetInt(done, 1);
		Assert.Contains("You've Earned FREE 20000 Coins.", game.Run("tap btn-invitefriend", "wait 1.5"));
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[3].status);
	}

	[Fact]
	public void WithNoFriendsToInviteThePopupSaysSoAndItsButtonsStillWork()
	{
		GameSession game = ShopWith(0);
		// The list is cleared before the popup opens and again while it waits, because the wait
		// can refill it.
		FacebookHelper.fb_InviteData.Clear();
		game.Run("tap getFreeCoins", "wait 1.5", "tap btn_FB_invite", "wait 1.5");
		// The friends list comes back empty while the popup waits for it.
		FacebookHelper.fb_InviteData.Clear();
		Assert.Contains("txtDisplayMsg", game.Run("wait 4", "show"));
		// With an empty list, unselect all must still work and the close button must still remove
		// the popup.
		Assert.DoesNotContain("supportYourFriends", game.Run("tap btn-unselectall", "wait 1.5", "tap btn-fbinviteclose", "wait 1.5", "show"));
	}

	[Fact]
	public void ThePageOfFriendsStartsOverWhenTheListHasShrunkBelowTheSavedStart()
	{
		GameSession game = ShopWith(0);
		// 60 friends left of a longer list whose next page started at 100.
		PlayerPrefs.SetInt("InviteDispalyList", 100);
		FacebookHelper.fb_InviteData.Clear();
		for (int i = 0; i < 60; i++)
		{
			FacebookHelper.FacebookFriendsData friend = new FacebookHelper.FacebookFriendsData();
			friend.OfflineSet("0", "pal" + i, "Pal " + i, false);
			FacebookHelper.fb_InviteData.Add(friend);
		}
		try
		{
			string screen = game.Run("tap getFreeCoins", "wait 1.5", "tap btn_FB_invite", "wait 5", "show");
			// The first row shows Pal 40 ticked, 50 rows are printed, and the saved start becomes
			// 30.
			Assert.Contains("FB_InviteContainer_0\n        check_image\n          tick\n        FBLevelFRImg\n        fr_name \"Pal 40\"", screen);
			Assert.Contains("FB_InviteContainer_49", screen);
			Assert.Equal(30, PlayerPrefs.GetInt("InviteDispalyList", 0));
		}
		finally
		{
			// The added friends are removed even if an assertion fails, so later tests do not see
			// them.
			FacebookHelper.fb_InviteData.Clear();
		}
	}

	[Fact]
	public void FreeCoinsUnlockMode3ForLikePostAndInviteAndMode4ForFollowAndTweet()
	{
		GameSession game = new GameSession(online: true);
		// An invite already sent from mode 3's unlock popup, as it stores it; free coins opened as the not-enough popup opens it.
		PlayerPrefs.SetInt("Facebook_Invite_mode", 1);
		// Opens the free coins window directly, the same way the not-enough-coins popup opens it,
		// with no shop in between.
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/FreeCoins"));
		game.Run("wait 1.5", "tap btn_FB_like", "wait 2", "tap btn_FB_post", "wait 2");
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
		Assert.Equal(0, Gamedata_Manager.mlist_modeDetails[3].status);
		game.Run("tap btn_tw_follow", "wait 2", "tap btn_tw_tweet", "wait 2");
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[3].status);
		// The four rewards add up to 42500 coins.
		Assert.Equal(7500 + 10000 + 10000 + 15000, Constants.coins);
	}
}
