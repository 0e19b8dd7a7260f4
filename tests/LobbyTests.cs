using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void PlayWithNoSavedGameTransitionsToCustomization()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do("wait 3", "click PlayButton", "wait 3");
			Assert.Equal(new[] { "Lobby", "Customization" }, play.Loaded);
		}
	}

	[Fact]
	public void PlayIsIgnoredWhileTheLobbyIsStillTransitioningIn()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do("click PlayButton", "wait 3");
			Assert.Equal("Lobby", Application.loadedLevelName);
		}
	}
}
