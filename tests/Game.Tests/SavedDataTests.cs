using UnityEngine;
using Xunit;

public class SavedDataTests
{
	[Fact]
	public void AModeUnlockedThroughTheDataManagerStaysUnlockedAfterARestart()
	{
		GameSession game = new GameSession();
		// As the unlock popups call it: mode 3 (Wreckless) unlocked by score.
		GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
		game.Run("quit");

		string screen = game.Restart().Show();
		Assert.Equal(1, Gamedata_Manager.mlist_modeDetails[2].status);
		// With mode 3 unlocked the main screen shows the shop.
		Assert.Contains("06_btnShop \"Shop\"", screen);
	}
}
