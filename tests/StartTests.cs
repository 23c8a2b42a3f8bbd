/*
 * A fresh start passes the splash to home with 40 levels read, 10 hearts, no coins and a play
 * button.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void TheSplashLoadsHomeWithTheChaptersRead()
	{
		Assert.NotNull(Find<HomeController>());
		Assert.Equal(40, GameData.GetMaxLevelCount());
		var screen = Do("look");
		Assert.Contains("heartCountText: 10", screen);
		Assert.Contains("coinText: 0", screen);
		Assert.Contains("playButton", screen);
	}
}
