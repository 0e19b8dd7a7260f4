/*
 * Plays the SpellReflection minigame from a saved game, raising the cauldron's SpawnAnimation
 * event by hand to launch each spell. It checks that a raised shield touching a spell blocks it
 * and scores, that missed spells cost the three hearts, and the coins credited at game over.
 */
using UnityEngine;
using Xunit;

public class SpellReflectionTests
{
	[Fact]
	public void TheShieldMovedToASpellBlocksItMissedSpellsCostHeartsAndTheGameOverQueuesTheCoins()
	{
		using (var play = Play.SavedGame("SpellReflection"))
		{
			play.Do("wait 1", "click TutorialOff", "wait 3.1");
			Assert.Contains("throw", play["Cauldron"].GetComponent<Animator>().triggers);
			play.Do("event Cauldron SpawnAnimation", "wait 1");
			Assert.InRange(play["Spell(Clone)"].transform.localScale.x, 0.5f, 0.7f);
			play.Do("click Wall/Right");
			// A click on the right wall moves the player to x 2 and sets the wand's Direction to
			// 2.
			Assert.Equal(2f, play["Player"].transform.position.x);
			Assert.Equal(2, play["Wand"].GetComponent<Animator>().GetInteger("Direction"));
			play.Do("touch Player Spell(Clone)");
			Assert.Equal("1", play["Score"].GetComponent<TextMesh>().text);
			for (int heart = 1; heart <= 3; heart++)
			{
				play.Do("event Cauldron SpawnAnimation", "wait 2.1");
				Assert.Null(play["Heart" + heart]);
			}
			// With a score of 1 the game over shows 2 coins, and on exit the total becomes 100 +
			// 2.
			Assert.Equal(("1", "2"), (play["GameOver/Score"].GetComponent<TextMesh>().text, play["GameOver/Coins"].GetComponent<TextMesh>().text));
			play.Do("click GameOver/Exit", "wait 3");
			Assert.Equal(102, TamagotchiController.instance.myTamagotchiAttributes.totalCoins);
		}
	}

	[Fact]
	public void AShieldThatIsNoLongerUpDoesNotBlock()
	{
		using (var play = Play.SavedGame("SpellReflection"))
		{
			// After 2.1 s the shield raised on the left is down, so touching the spell scores
			// nothing and the spell costs Heart1.
			play.Do("click TutorialOff", "click Wall/Left", "wait 2.1", "event Cauldron SpawnAnimation", "wait 1", "touch Player Spell(Clone)", "wait 1.1");
			Assert.Equal("0", play["Score"].GetComponent<TextMesh>().text);
			Assert.Null(play["Heart1"]);
		}
	}
}
