/*
 * Checks how a new game begins and how its data survives a restart. It covers the Customization
 * choices read back by MemoryCard, the Intro handing over to MainRoom, and the Lobby's Play button
 * routing a saved game by the sleep window. It also covers saving each MemoryCard section and the
 * fallback when one is missing. A nested Play given play.DataPath reopens the same data folder as
 * a restart would, and it doesn't delete that folder on dispose because it didn't create it.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	[Fact]
	public void TheCustomizationChosenThroughTheScreensIsWhatMemoryCardReadsBackAfterARestart()
	{
		using (var play = new Play("Lobby"))
		{
			// The same choices as Play.NewGame (female, skin 2, hair 1, wand 1), but no name is
			// typed yet.
			play.Do("click PlayButton", "wait 5", "click GenderScreen(Clone)/Buttons/Female", "click SkinColor(Clone)/2", "click SkinColor(Clone)/Buttons/Next",
				"click HairColor(Clone)/1", "click HairColor(Clone)/Buttons/Next", "click WandSelectionScreen(Clone)/1", "click WandSelectionScreen(Clone)/Buttons/Next");
			play.Do("click NameSelect(Clone)/Buttons/OK", "key Return");
			// With no name typed, the OK button isn't there for Commands to click, which shows up
			// in Output, and Return doesn't move on, so the scene stays Customization.
			Assert.Contains("no object NameSelect(Clone)/Buttons/OK", play.Output.ToString());
			Assert.Equal("Customization", Application.loadedLevelName);
			// The comma in the name checks that it round-trips through saving and loading
			// unchanged.
			play.Do("type NameSelect(Clone)/Input Mer,lina", "click NameSelect(Clone)/Buttons/OK", "wait 3");
			Assert.Equal("Intro", Application.loadedLevelName);

			using (new Play("Lobby", play.DataPath))
			{
				MemoryCard.Load();
				var custom = MemoryCard.GetCustomization();
				// Choosing Female stores isMale false, and wand button 1 gives varinha_estrela.
				Assert.Equal(("Mer,lina", false, "varinha_estrela"), (custom.characterName, custom.isMale, custom.wand));
				// Skin button 2 must give this colour and hair button 1 black, both compared in
				// hex form.
				Assert.Equal(new Color(0.65f, 0.45f, 0.3f).ToHex(), custom.skinColor.ToHex());
				Assert.Equal(Color.black.ToHex(), custom.hairColor.ToHex());
				// originalSkin must match the chosen skin colour.
				Assert.Equal(custom.originalSkin.ToHex(), custom.skinColor.ToHex());
			}
		}
	}

	[Fact]
	public void TheIntroEndsAtATapThatLoadsTheNewGameInMainRoom()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do(Play.NewGame);
			// A tap after only 1 s must leave the Intro running.
			play.Do("key Mouse0", "wait 1");
			Assert.Equal("Intro", Application.loadedLevelName);
			// After 6 more seconds a tap ends the Intro, and MainRoom's HUD shows the typed name.
			play.Do("wait 6", "key Mouse0", "wait 3");
			Assert.Equal("MainRoom", Application.loadedLevelName);
			Assert.Equal("Merlina", play["HUD/Name"].GetComponent<TextMesh>().text);
		}
	}

	[Fact]
	public void PlayWithASavedGameGoesToMainRoomOrToRoomInTheSleepWindowOnceTheTutorialEnded()
	{
		using (var play = Play.SavedGame("Lobby"))
		{
			// Play sets the sleep window a few hours away from the current hour, so Play leads
			// straight to MainRoom.
			play.Do("click PlayButton", "wait 3");
			Assert.Equal("MainRoom", Application.loadedLevelName);
		}
		// asleep: true makes the sleep window run from an hour before to an hour after the current
		// hour, so Play leads to Room with a popup instead.
		using (var play = Play.SavedGame("Lobby", asleep: true))
		{
			play.Do("click PlayButton", "wait 3");
			Assert.Equal("Room", Application.loadedLevelName);
			Assert.Equal("Já fui dormir", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
		}
	}

	[Fact]
	public void EachSavedSectionReadsBackAndAMissingOneFallsBackToTheResourcesDefaults()
	{
		var culture = CultureInfo.CurrentCulture;
		// Under pt-BR, numbers are written with a comma as the decimal separator, so 12.5f
		// round-trips under that culture. The previous culture is restored in finally.
		CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
		try
		{
			using (var play = Play.SavedGame("MainRoom"))
			{
				play.Do("wait 1");
				var apprentice = TamagotchiController.instance;
				apprentice.myTamagotchiAttributes.totalCoins = 1234;
				apprentice.myTamagotchiAttributes.level = 12;
				apprentice.myTamagotchiAttributes.energy = 12.5f;
				apprentice.tamagotchiBehaviour.currentForm = Forms.BAT;
				apprentice.AddItem(TamagotchiItem.ItemType.PAD_RED, 2);
				// Adds 4 to the drinks the saved game already holds, read back as 7 after the
				// restart.
				KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDDRINK, 4);
				SpellManager.instance.GetSpellAttributes(Spell.CONJUREFOOD).enabled = true;
				GameActionsController.instance.tamagotchiRoomActions[0].currentCooldown = 50;
				MemoryCard.Save();
				// Done after the save: one section is removed and another blanked, so the restart
				// must fall back to the defaults for both.
				PlayerPrefs.DeleteKey("YardActions");
				PlayerPrefs.SetString("Spells", "");
				// Taken right after the save; the last logged time must come back within -1 to 5
				// seconds of it.
				var saved = DateTime.Now;

				using (new Play("Lobby", play.DataPath))
				{
					MemoryCard.Load();
					var attributes = MemoryCard.GetAttributes();
					Assert.Equal((1234, 12, 12.5f), (attributes.totalCoins, attributes.level, attributes.energy));
					Assert.Equal(Forms.BAT, MemoryCard.GetStatus().currentForm);
					Assert.Contains(MemoryCard.LoadBackpack(), i => i.myType == TamagotchiItem.ItemType.PAD_RED && i.quantity == 2);
					Assert.Contains(MemoryCard.GetFridge(), f => f.identifier == FoodIdentifier.CONJUREDDRINK && f.quantity == 7);
					Assert.InRange((saved - MemoryCard.GetLastLoggedTime()).TotalSeconds, -1, 5);
					// Marks the tutorial as done so that Play enters a room and the loaded
					// sections are applied.
					PlayerPrefs.SetInt("TutorialPhaseCompleted", 1);
					play.Do("click PlayButton", "wait 3");
					// The cooldown saved at 50 must have kept running down, landing between 45 and
					// 49.5.
					Assert.InRange(GameActionsController.instance.tamagotchiRoomActions[0].currentCooldown, 45f, 49.5f);
					// For level 12, maxExperience sits one below the experience of level 13.
					Assert.Equal(TamagotchiController.LevelToXp(13) - 1, TamagotchiController.instance.myTamagotchiAttributes.maxExperience);
					// With Spells blanked, the list is rebuilt from the resource assets, two fewer
					// than their count. Only TRANSFORMHUMAN is enabled, so CONJUREFOOD being
					// enabled before the save is lost.
					Assert.Equal(Resources.LoadAll<SpellData>("Data/Spells").Length - 2, SpellManager.instance.spells.Count);
					Assert.All(SpellManager.instance.spells, s => Assert.Equal(s.spellIndentifier == Spell.TRANSFORMHUMAN, s.enabled));
					// The deleted yard section is rebuilt with one action per yard ActionData
					// asset.
					Assert.Equal(MemoryCard.GetYardActions().Count, Resources.LoadAll<ActionData>("Data/Actions/Yard").Length);
					MemoryCard.DeleteData();
					// After DeleteData, GetAttributes still returns the 1234 coins loaded before
					// it.
					Assert.Equal(1234, MemoryCard.GetAttributes().totalCoins);
				}
			}
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
