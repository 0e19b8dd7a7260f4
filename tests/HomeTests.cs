using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class HomeTests
{
	static TamagotchiAttributes Attributes { get { return TamagotchiController.instance.myTamagotchiAttributes; } }
	static int AnimState { get { return TamagotchiController.instance.anim.GetInteger("AnimState"); } }

	[Fact]
	public void TheSavedStateShowsOnTheHudAndTheAutomaticActionsLowerItOverTime()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Assert.Equal(new[] { "Merlina", "0", "1", "0", "1" }, new[] { "Name", "Gold", "Silver", "Bronze", "Level" }.Select(n => play["HUD/" + n].GetComponent<TextMesh>().text));
			Assert.Equal(1f, play["HUD/EnergyBar"].GetComponent<tk2dUIProgressBar>().Value);
			play.Do("wait 40");
			Assert.Equal((98f, 98f, 98f), (Attributes.energy, Attributes.hygiene, Attributes.happiness));
			Assert.Equal(0.98f, play["HUD/EnergyBar"].GetComponent<tk2dUIProgressBar>().Value, 3);
		}
	}

	[Fact]
	public void LowAttributesShowTheirWarningsAndTheIdleMood()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Attributes.hygiene = 10;
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.IDLEDIRTY, AnimState);
			Attributes.happiness = 10;
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.IDLESAD, AnimState);
			var icons = play["Tamagotchi/AttributeWarning"].GetComponent<AttributeWarningDisplay>().currentWarnings;
			Assert.Equal(new[] { "down_feli", "down_higi" }, icons.Select(i => i.GetComponent<tk2dSprite>().CurrentSprite.name));
			Assert.True(play["Tamagotchi/Apprentice(Clone)/Dirt"] != null);
		}
	}

	[Fact]
	public void PokingTheApprenticeMakesItWaveAndAddsHappiness()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Attributes.happiness = 50;
			play.Do("click Tamagotchi");
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.WAVE, AnimState);
			Assert.Equal(51f, Attributes.happiness);
			play.Do("wait 1.5");
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.IDLE, AnimState);
		}
	}

	[Fact]
	public void CoinsXpAndAdventureItemsEarnedElsewhereAreCreditedWhenMainRoomStartsAndXpPastTheMaximumLevelsUp()
	{
		using (var play = Play.SavedGame("Lobby"))
		{
			PlayerPrefs.SetInt("CoinsToAdd", 250);
			PlayerPrefs.SetInt("XPToGet", 120);
			PlayerPrefs.SetInt("WAND_MAGNIFIER", 1);
			PlayerPrefs.SetInt("XP_LEVEL_UP", 2);
			play.Do("click PlayButton", "wait 3");
			Assert.Equal(350, Attributes.totalCoins);
			Assert.Equal(new[] { "0", "3", "50" }, new[] { "Gold", "Silver", "Bronze" }.Select(n => play["HUD/" + n].GetComponent<TextMesh>().text));
			Assert.True(TamagotchiController.instance.HasItem(TamagotchiItem.ItemType.WAND_MAGNIFIER));
			Assert.True(TamagotchiController.instance.HasItem(TamagotchiItem.ItemType.XP_LEVEL_UP, 2));
			Attributes.energy = 40;
			play.Do("wait 1.1");
			Assert.Equal((1, 150f), (Attributes.level, Attributes.maxExperience));
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.LEVELUP, AnimState);
			Assert.Equal(100f, Attributes.energy);
			Assert.Equal("2", play["HUD/Level"].GetComponent<TextMesh>().text);
			Assert.True(TamagotchiController.instance.HasItem(TamagotchiItem.ItemType.XP_HALF_UP));
			Assert.False(PlayerPrefs.HasKey("CoinsToAdd") || PlayerPrefs.HasKey("XPToGet"));
		}
	}

	[Fact]
	public void AttributesClampAndTheLevelsRiseAtTheirThresholdsWithTheRank()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			var apprentice = TamagotchiController.instance;
			apprentice.UpdateTamagotchiStats(new AttributesModifier { energyModifier = 500, manaModifier = -500, experienceModifier = 99 });
			Assert.Equal((100f, 0f, 0, 99f), (Attributes.energy, Attributes.mana, Attributes.level, Attributes.experience));
			apprentice.UpdateTamagotchiStats(new AttributesModifier { hygieneModifier = -2.5f });
			Assert.True(play["TextEffect(Clone)/Down"] != null);
			apprentice.UpdateTamagotchiStats(new AttributesModifier { experienceModifier = 1 });
			Assert.Equal((1, 0f), (Attributes.level, Attributes.experience));
			Attributes.level = 3;
			apprentice.UpdateTamagotchiStats(new AttributesModifier { experienceModifier = 1000 });
			Assert.Equal((4, Rank.ADEPT, "Adepta"), (Attributes.level, Attributes.rank, play["HUD/Rank"].GetComponent<TextMesh>().text));
			Assert.Equal(100 + 50 * 4, Attributes.maxExperience);
			MemoryCard.Save();
			using (new Play("MainRoom", play.DataPath))
			{
				Assert.Equal((4, Rank.ADEPT), (Attributes.level, Attributes.rank));
			}
		}
	}

	[Fact]
	public void TheAutosaveWritesEveryFewSecondsAndARestartContinues()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Attributes.totalCoins = 777;
			play.Do("wait 5");
			using (new Play("MainRoom", play.DataPath))
			{
				play.Do("wait 1");
				Assert.Equal(777, Attributes.totalCoins);
			}
		}
	}

	[Fact]
	public void TimeAwayIsCaughtUpAtStartAndNotBeforeTheTutorialEnds()
	{
		using (var play = Play.SavedGame("Lobby"))
		{
			PlayerPrefs.SetString("LastLogin", DateTime.Now.AddSeconds(-205).ToUniversalTime().ToString("o"));
			play.Do("click PlayButton", "wait 2.1");
			Assert.Equal((90f, 90f, 100f), (Attributes.energy, Attributes.hygiene, Attributes.mana));
		}
		using (var play = Play.SavedGame("Lobby"))
		{
			PlayerPrefs.DeleteKey("TutorialPhaseCompleted");
			PlayerPrefs.SetString("LastLogin", DateTime.Now.AddSeconds(-205).ToUniversalTime().ToString("o"));
			play.Do("click PlayButton", "wait 2.1");
			Assert.Equal(100f, Attributes.energy);
		}
	}

	[Fact]
	public void TheRoomSelectorMovesToEachRoomAndBack()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 2");
			foreach (var room in new[] { "Room", "Bathroom", "Kitchen", "Library" })
			{
				play.Do("click Places", "wait 0.5", "click " + room + "Button", "wait 4");
				Assert.Equal(room, Application.loadedLevelName);
				Assert.True(play["SceneSelect/" + room + "Button/Marker"] != null);
				play.Do("click Places", "wait 0.5", "click MainRoomButton", "wait 4");
				Assert.Equal("MainRoom", Application.loadedLevelName);
			}
			play.Do("click GardenDoor", "wait 4");
			Assert.Equal("Garden", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheSettingsScreenChangesTheVolumesAndDeletingTheGameReturnsToCustomization()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 2", "click ConfigButton", "type ConfigScreen/Music 0.25", "type ConfigScreen/Effects 0.5");
			Assert.Equal(0.25f, SoundController.instance.BGMusicAudioSource.volume, 3);
			Assert.Equal(0.5f, SoundController.instance.SFXAudioSource.volume, 3);
			play.Do("click ConfigScreen/DeleteGame", "click YesNoPopUp/YesButton", "wait 3");
			Assert.Equal("Customization", Application.loadedLevelName);
			Assert.False(PlayerPrefs.HasKey("SavedData"));
		}
	}

	[Fact]
	public void TheSleepWindowForcesSleepAndACooldownBlocksAnAction()
	{
		using (var play = Play.SavedGame("Room", asleep: true))
		{
			play.Do("wait 1");
			Assert.True(TamagotchiController.instance.tamagotchiBehaviour.isForcedAction);
			Assert.Equal((int)TamagotchiController.TamagotchiAnimationState.SLEEP, AnimState);
			Assert.False(GameActionsController.instance.IsAwake(false));
		}
		using (var play = Play.SavedGame("MainRoom", asleep: true))
		{
			play.Do("wait 1");
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
			play.Do("wait 4");
			Assert.Equal("Room", Application.loadedLevelName);
			Assert.Equal("Já fui dormir", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
		}
		using (var play = Play.SavedGame("Room"))
		{
			play.Do("wait 1");
			Assert.True(GameActionsController.instance.IsAwake(false));
			GameActionsController.instance.tamagotchiRoomActions[0].currentCooldown = 90;
			play.Do("click ActionButton", "wait 1", "click SLEEP");
			Assert.StartsWith("Você deve esperar", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
			Assert.False(TamagotchiController.instance.tamagotchiBehaviour.isBusy);
		}
	}
}
