using System.Linq;
using UnityEngine;
using Xunit;

public partial class MinigamesTests
{
	static TamagotchiAttributes Attributes { get { return TamagotchiController.instance.myTamagotchiAttributes; } }

	[Fact]
	public void TheMainRoomPickerStartsAGameThroughItsRequirementsAndLocksTheGamesAboveTheLevel()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1", "click ActionButton", "wait 1");
			Assert.Null(play["Minigames/BroomCard/Lock"]);
			Assert.Equal("2", play["Minigames/HoppingCard/Lock/Level"].GetComponent<TextMesh>().text);
			play.Do("click Minigames/HoppingCard");
			Assert.Contains("level 2", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
			play.Do("click WarningPopUp/OkButton", "click Minigames/Next");
			Assert.Equal(new[] { 3f, 0f, 0f }, new[] { "Broom", "JoKenSpell", "SpellMemory" }.Select(n => play["Minigames/" + n + "Card"].transform.localPosition.z));
			play.Do("click Minigames/Previous", "click Minigames/BroomCard");
			Assert.Equal((90f, 100f), (Attributes.energy, Attributes.happiness));
			play.Do("wait 3");
			Assert.Equal("BroomFly", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ABroomFlightCollectsCoinsUntilTheObstaclesEndItThenTheCoinsAreCreditedInMainRoom()
	{
		using (var play = Play.SavedGame("BroomFly"))
		{
			play.Do("wait 5.1", "tilt 1 0", "wait 0.1");
			Assert.Equal(10f, play["Player"].GetComponent<Rigidbody2D>().velocity.x, 2);
			play.Do("wait 3");
			play.Do("touch Player Coin(Clone)", "touch Player Coin(Clone)", "wait 0.1");
			Assert.Equal(2, BroomController.instance.coins);
			Assert.Equal("2", play["HUD/Coins"].GetComponent<TextMesh>().text);
			while (BroomController.instance.life > 0)
			{
				play.Do("wait 1.5");
				play.Do("touch Player Spell(Clone)", "touch Player Cloud(Clone)");
			}
			play.Do("wait 0.1");
			Assert.Equal(0f, play["HUD/LifeBar"].GetComponent<tk2dUIProgressBar>().Value);
			play.Do("wait 0.5");
			Assert.Equal((0f, "2"), (Time.timeScale, play["GameOver/Score"].GetComponent<TextMesh>().text));
			Assert.Equal(2, PlayerPrefs.GetInt("CoinsToAdd"));
			play.Do("click GameOver/Exit", "wait 3");
			Assert.Equal("MainRoom", Application.loadedLevelName);
			play.Do("wait 0.1");
			Assert.Equal(102, Attributes.totalCoins);
		}
	}

	[Fact]
	public void TheBroomGameSpawnsFasterEveryTenSeconds()
	{
		using (var play = Play.SavedGame("BroomFly"))
		{
			var game = BroomGameController.instance;
			play.Do("wait 5.1");
			Assert.Equal((0.4f, 2.5f), (game.minCoinSpawnTime, game.maxCoinSpawnTime));
			play.Do("wait 10.2");
			Assert.Equal((0.36f, 2.25f, 0.72f), (game.minCoinSpawnTime, game.maxCoinSpawnTime, game.minObstacleSpawnTime), new Tolerance());
		}
	}

	class Tolerance : System.Collections.Generic.IEqualityComparer<(float, float, float)>
	{
		public bool Equals((float, float, float) a, (float, float, float) b) { return Mathf.Abs(a.Item1 - b.Item1) + Mathf.Abs(a.Item2 - b.Item2) + Mathf.Abs(a.Item3 - b.Item3) < 1e-3f; }
		public int GetHashCode((float, float, float) a) { return 0; }
	}

	[Fact]
	public void AHoppingGameCountsTheLandedPlatformsAndRewardsThemWhenTheRabbitFalls()
	{
		using (var play = Play.SavedGame("HoppingRabbit"))
		{
			play.Do("wait 1", "click TutorialOff", "wait 0.2");
			for (int platform = 2; platform <= 3; platform++)
			{
				play.Do("event Rabbit CanJump", "click JumpButton", "event Rabbit RealyJump", "wait 0.6");
				Assert.True(play["Rabbit"].transform.position.y > play["Platform" + platform].transform.position.y);
				play.Do("touch Rabbit Platform" + platform + "/Rigid");
				Assert.Equal("Platform" + platform, play["Rabbit"].transform.parent.parent.name);
			}
			Assert.Equal("002", play["Counter"].GetComponent<TextMesh>().text);
			play.Do("event Rabbit CanJump", "click JumpButton", "event Rabbit RealyJump", "wait 5");
			Assert.Equal(("2", "2"), (play["GameOver/Score"].GetComponent<TextMesh>().text, play["GameOver/Coins"].GetComponent<TextMesh>().text));
			play.Do("click GameOver/Exit", "wait 0.1");
			Assert.Equal(102, Attributes.totalCoins);
		}
	}

	[Fact]
	public void TheHoppingRewardDoublesPastFifteenPlatforms()
	{
		using (var play = Play.SavedGame("HoppingRabbit"))
		{
			var over = play["HoppingManager"].GetComponent<HoppingManager>().gameOver;
			over.GiveReward(20);
			Assert.Equal("25", over.coins.text);
			over.GiveReward(31);
			Assert.Equal(15 + 30 + 3, int.Parse(over.coins.text));
		}
	}
}
