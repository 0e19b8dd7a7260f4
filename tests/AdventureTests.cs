using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdventureTests
{
	[Fact]
	public void TheFirstAdventureFromTheBackpackGoesThroughTheIntroToTheAdventure()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1", "click InventoryButton", "wait 1", "click Inventory/AdventureButton", "wait 3.1");
			Assert.Equal("AdventureIntro", Application.loadedLevelName);
			Assert.Equal("Achamos uma chave mágica na sua mochila!", play["Mila/Balloon/Text"].GetComponent<TextMesh>().text);
			play.Do("wait 9.5");
			Assert.Equal("AdventureIntro", Application.loadedLevelName);
			play.Do("wait 3");
			Assert.Equal("Adventure", Application.loadedLevelName);
			Assert.True(AdventureManager.instance.isTutorialMode);
		}
	}

	[Fact]
	public void TheTutorialAdventureFindsAPrizeBehindADoorThenTheDuelEndsAndEverythingIsCreditedInMainRoom()
	{
		using (var play = Play.SavedGame("Adventure"))
		{
			play.Do("wait 1", "click Location1", "wait 1.1", "click Room1/Door2", "wait 1.6");
			Assert.Equal("Você achou uma moeda de prata!", play["AdventureItem(Clone)/Canvas/Message"].GetComponent<UnityEngine.UI.Text>().text);
			play.Do("click AdventureItem(Clone)/Canvas/OkButton");
			Assert.Equal((100, 10), (PlayerPrefs.GetInt("CoinsToAdd"), PlayerPrefs.GetInt("XPToGet")));
			play.Do("wait 0.5", "click Event12/Back", "wait 1", "click Room1/Back", "wait 1", "click Location2", "wait 1.1", "click Room2/Door2", "wait 4.2");
			Assert.True(play["Battle"] != null);
			Assert.True(play["Battle/Apprentice(Clone)"] != null);
			play.Do("click TutorialStep8/Next");
			Assert.False(AdventureManager.instance.isTutorialMode);
			var battle = AdventureManager.instance.battleObject;
			for (int i = 0; i < 200 && play["Battle/AdventureGameOver"] == null; i++)
				play.Do("click Battle/Player", "wait 0.5");
			var title = play["Battle/AdventureGameOver/Panel/Title"].GetComponent<TextMesh>().text;
			Assert.Contains(title, new[] { "Você venceu!", "Você perdeu!" });
			Assert.InRange(battle.player.mana, 0f, 100f);
			play.Do("click Battle/AdventureGameOver/Panel/Continue", "wait 0.5");
			if (title == "Você venceu!") play.Do("click AdventureBattleItem(Clone)/Canvas/OkButton");
			play.Do("wait 3.2");
			Assert.Equal("MainRoom", Application.loadedLevelName);
			play.Do("wait 2.1");
			var apprentice = TamagotchiController.instance;
			Assert.True(apprentice.myTamagotchiAttributes.totalCoins >= 200);
			Assert.Equal(10f + 10 + 10, apprentice.myTamagotchiAttributes.experience);
		}
	}

	[Fact]
	public void ThePrizeDrawWeighsEachPrizeByItsChanceAndTheMagnifierWandIsGivenOnce()
	{
		using (var play = Play.SavedGame("Adventure"))
		{
			var adventure = AdventureManager.instance;
			var weights = new List<PrizeWeight>();
			adventure.WeightPrizes(new List<PrizeItem> { new PrizeItem { chance = 3 }, new PrizeItem { chance = 0 }, new PrizeItem { chance = 1 } }, weights);
			Assert.Equal(new[] { 3, 4 }, weights.Select(w => w.chanceRange));
			Scenes.Set(adventure, "weightedAdventure", weights);
			var draws = Enumerable.Range(0, 400).Select(i => adventure.GetRandomItem().chance).ToList();
			Assert.InRange(draws.Count(c => c == 1), 60, 140);
			Assert.Equal(3, adventure.GetBattlePrizes().Count);
			PlayerPrefs.SetInt("WAND_MAGNIFIER", 1);
			Assert.DoesNotContain(adventure.GetBattlePrizes(), w => w.item.item.myType == TamagotchiItem.ItemType.WAND_MAGNIFIER);
		}
	}
}
