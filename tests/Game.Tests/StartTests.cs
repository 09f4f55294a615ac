using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsTheMainScreenWithItsButtonsAndTheCoinCount()
	{
		string screen = new GameSession().Show();
		Assert.Contains("\nMainScreen\n", screen);
		Assert.Contains("01_btnClassic \"Classic Modes\"", screen);
		Assert.Contains("02_btnOther", screen);
		Assert.Contains("07_btnSettings", screen);
		Assert.Contains("09_btnleaderboard", screen);
		// The seed database starts the player with no coins; the shop waits for mode 3.
		Assert.Contains("txt_coins \"0\"", screen);
		Assert.DoesNotContain("06_btnShop", screen);
	}
}
