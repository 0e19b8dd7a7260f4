/*
 * Drives three minigames (JoKenSpell, SpellMemory and Whackamouse) from a saved game by clicking
 * and waiting as a player would. It checks the scoring, the hearts, the game over screen and the
 * coins credited on exit. Each test reads the scene's manager component to choose its next move
 * and to work out the expected values, so the assertions follow whatever the game picked at
 * random. Expected coin totals start from 100, the total these tests expect a saved game to hold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public partial class MinigamesTests
{
	/// <summary>
	/// Reads the TextMesh text of the object Play finds at the path; if nothing is found there, or
	/// it has no TextMesh, the call throws instead of returning null.
	/// </summary>
	static string Text(Play play, string path) { return play[path].GetComponent<TextMesh>().text; }

	[Fact]
	public void AJoKenSpellGameLosesAHeartAtEachDefeatAndEndsAtTheThirdWithItsCoins()
	{
		using (var play = Play.SavedGame("JoKenSpell"))
		{
			var game = play["JoKenPoManager"].GetComponent<JoKenPoManager>();
			play.Do("wait 1", "click TutorialOff");
			int losses = 0, rounds = 0;
			// Stops at the game over screen or after 60 rounds. Because rounds is
			// post-incremented, it is 1 inside the first pass, so the picks cycle Water, Earth,
			// Fire.
			while (play["GameOver"] == null && rounds++ < 60)
			{
				// The 2.1 s wait lets the round resolve so that the outcome text is shown.
				play.Do("click Attack", "click " + new[] { "Fire", "Water", "Earth" }[rounds % 3], "wait 2.1");
				// The expected text is chosen from the round's result: DRAW gives index 0,
				// PLAYER_WIN index 1, and any other result index 2.
				Assert.Equal(new[] { "Empate!", "Venceu!", "Perdeu!" }[(int)(game.results == JoKenPoManager.Result.DRAW ? 0 : game.results == JoKenPoManager.Result.PLAYER_WIN ? 1 : 2)], Text(play, "Outcome"));
				if (game.results == JoKenPoManager.Result.ENEMY_WIN) losses++;
				// The heart for a defeat goes only after these further 3 s, so the count of active
				// hearts must be 3 minus the defeats so far.
				play.Do("wait 3");
				Assert.Equal(3 - losses, game.hearts.Count(h => h.activeSelf));
			}
			Assert.Equal(3, losses);
			Assert.Equal(game.score.ToString(), Text(play, "GameOver/Score"));
			// Coins are half the score by integer division. For example, a score of 7 shows 3
			// coins, and on exit the total becomes 100 + 3 = 103.
			Assert.Equal((game.score / 2).ToString(), Text(play, "GameOver/Coins"));
			play.Do("click GameOver/Exit", "wait 0.1");
			Assert.Equal(100 + game.score / 2, TamagotchiController.instance.myTamagotchiAttributes.totalCoins);
		}
	}

	[Fact]
	public void FireBeatsEarthEarthBeatsWaterAndWaterBeatsFire()
	{
		using (var play = Play.SavedGame("JoKenSpell"))
		{
			var game = play["JoKenPoManager"].GetComponent<JoKenPoManager>();
			// Mapping fire, water and earth onto STONE, PAPER and SCISSORS makes the nine triples
			// the rock-paper-scissors table: stone beats scissors, scissors beats paper, paper
			// beats stone.
			var fire = JoKenPoManager.AttackType.STONE; var water = JoKenPoManager.AttackType.PAPER; var earth = JoKenPoManager.AttackType.SCISSORS;
			foreach (var (player, enemy, result) in new[] { (fire, earth, JoKenPoManager.Result.PLAYER_WIN), (earth, water, JoKenPoManager.Result.PLAYER_WIN),
				(water, fire, JoKenPoManager.Result.PLAYER_WIN), (earth, fire, JoKenPoManager.Result.ENEMY_WIN), (water, earth, JoKenPoManager.Result.ENEMY_WIN),
				(fire, water, JoKenPoManager.Result.ENEMY_WIN), (fire, fire, JoKenPoManager.Result.DRAW), (water, water, JoKenPoManager.Result.DRAW), (earth, earth, JoKenPoManager.Result.DRAW) })
			{
				game.playerChoice = player;
				game.enemyChoice = enemy;
				// Calls CalculateResults directly, without the UI, so only the two choice fields
				// decide the result it writes.
				game.CalculateResults();
				Assert.Equal(result, game.results);
			}
		}
	}

	[Fact]
	public void SpellMemoryRepeatsTheGrowingSequenceUntilAWrongAnswerEndsItWithItsCoins()
	{
		using (var play = Play.SavedGame("SpellMemory"))
		{
			var game = play["SpellMemoryManager"].GetComponent<SpellMemoryManager>();
			var names = new[] { "Up", "Down", "Left", "Right" };
			// A button click before the tutorial is closed must do nothing: no Tamagotchi appears,
			// the score stays "0" and the sequence stays empty.
			play.Do("wait 1", "click Buttons/Left");
			Assert.Null(play["Tamagotchi"]);
			Assert.Equal(("0", 0), (Text(play, "SpellMemoryManager/Score"), game.sequence.Count));
			play.Do("click TutorialOff", "wait 8");
			Assert.True(play["Tamagotchi"] != null);
			Assert.Single(game.sequence);
			// The cast to int indexes names, so this relies on the sequence values counting Up,
			// Down, Left, Right in that order.
			play.Do("click Buttons/" + names[(int)game.sequence[0]], "wait 1");
			Assert.Equal("1", Text(play, "SpellMemoryManager/Score"));
			// Counting the 1 s already waited, this clicks Up 0.1 s past the end of the answer's
			// animation.
			play.Do("wait " + (game.AnimationDuration(game.sequence[0]) - 0.9f), "click Buttons/Up");
			while (game.isBusy || game.sequence.Count < 2) play.Do("wait 0.1");
			// The button one step after the first move, wrapping Right to Up, can never equal it,
			// so this answer is always wrong.
			play.Do("click Buttons/" + names[((int)game.sequence[0] + 1) % 4]);
			Assert.True(play["Buttons/" + names[((int)game.sequence[0] + 1) % 4] + "/Wrong"] != null);
			play.Do("wait 2.1");
			Assert.Equal(("1", "1"), (Text(play, "GameOver/Score"), Text(play, "GameOver/Coins")));
			// Before Exit is clicked, the coins are already queued under CoinsToAdd.
			Assert.Equal(1, PlayerPrefs.GetInt("CoinsToAdd"));
			play.Do("click GameOver/Screenshot", "click GameOver/Exit", "wait 0.1");
			Assert.Equal(101, TamagotchiController.instance.myTamagotchiAttributes.totalCoins);
		}
	}

	[Fact]
	public void WhackamouseScoresTappedBatsAndAMissedBatOrATappedMouseCostsAHeartUntilTheGameOver()
	{
		using (var play = Play.SavedGame("Whackamouse"))
		{
			var game = play["WhackamouseManager"].GetComponent<WhackamouseManager>();
			// 3.1 s in, exactly one mole is up, and it must be a bat.
			play.Do("wait 3.1");
			var first = game.allMoles.Single(m => m.status == MouseEntity.Status.USING);
			Assert.Equal(MouseEntity.Type.BAT, first.type);
			// Leaving that bat untapped for 2.1 s must cost the first heart.
			play.Do("wait 2.1");
			Assert.False(play["Heart1"] != null);
			int score = 0;
			for (int i = 0; i < 1000 && game.status == WhackamouseManager.Status.PLAYING; i++)
			{
				// Taps the first raised mole not yet clicked, bat or mouse alike. Tapped mice cost
				// hearts, which is what eventually ends the game, and the loop also stops after
				// 1000 steps.
				var up = game.allMoles.FirstOrDefault(m => m.status == MouseEntity.Status.USING && !m.clicked);
				if (up != null)
				{
					// Only bats add to the expected score.
					if (up.type == MouseEntity.Type.BAT) score++;
					play.Do("click " + up.name);
					Assert.Equal(score.ToString(), Text(play, "HUD/Score"));
				}
				else play.Do("wait 0.1");
			}
			Assert.Equal(WhackamouseManager.Status.GAMEOVER, game.status);
			// Here coins equal the score one to one, unlike JoKenSpell's halving.
			Assert.Equal((score.ToString(), score.ToString()), (Text(play, "GameOver/Score"), Text(play, "GameOver/Coins")));
			play.Do("click GameOver/Exit", "wait 0.1");
			Assert.Equal(100 + score, TamagotchiController.instance.myTamagotchiAttributes.totalCoins);
		}
	}
}
