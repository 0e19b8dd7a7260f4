using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void PlayWithNoSavedGameTransitionsToCustomization()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do("click PlayButton", "wait 3");
			Assert.Equal(new[] { "Lobby", "Customization" }, play.Loaded);
		}
	}

	[Fact]
	public void PlayIsIgnoredWhileTheTransitionIntoTheLobbyRuns()
	{
		using (var play = new Play("AdmobBanner"))
		{
			play.Do("wait 4.1");
			Assert.Equal("Lobby", Application.loadedLevelName);
			play.Do("click PlayButton", "wait 3");
			Assert.Equal("Lobby", Application.loadedLevelName);
			play.Do("click PlayButton", "wait 3");
			Assert.Equal("Customization", Application.loadedLevelName);
		}
	}
}
