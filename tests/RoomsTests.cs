/*
 * Drives the room scenes of a saved game (Bathroom, Room, Kitchen and Garden) through the action
 * menu and object clicks. It checks the attribute changes, animation states, cooldowns and popups
 * that follow. Two tests restart over the same data folder to check what persisted. Attributes and
 * Anim read TamagotchiController.instance each time, so they follow whichever apprentice is
 * current, including inside a nested Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomsTests
{
	static TamagotchiAttributes Attributes { get { return TamagotchiController.instance.myTamagotchiAttributes; } }
	/// <summary>
	/// Reads the Animator's AnimState integer and casts it to the animation-state enum.
	/// </summary>
	static TamagotchiController.TamagotchiAnimationState Anim { get { return (TamagotchiController.TamagotchiAnimationState)TamagotchiController.instance.anim.GetInteger("AnimState"); } }

	[Fact]
	public void AShowerScrollsToTheShowerRunsItsTimeThenRaisesHygieneAndStartsItsCooldown()
	{
		using (var play = Play.SavedGame("Bathroom"))
		{
			play.Do("wait 1");
			Attributes.hygiene = 50;
			play.Do("click ActionButton", "wait 1", "click SHOWER");
			// Choosing the shower starts the bathroom scrolling toward it.
			Assert.True(BathroomScroll.instance.moving);
			play.Do("wait 1.1");
			Assert.Equal((BathroomScroll.CurrentBathroomPlace.SHOWER, TamagotchiController.TamagotchiAnimationState.SHOWER), (BathroomScroll.instance.currentBathroomPlace, Anim));
			Assert.Equal(95f, Attributes.energy);
			play.Do("wait 2.5");
			// About 2.5 s into the shower the progress bar is near half, and hygiene hasn't
			// changed yet.
			Assert.InRange(play["Tamagotchi/ActionProgress"].GetComponent<tk2dUIProgressBar>().Value, 0.4f, 0.6f);
			Assert.Equal(50f, Attributes.hygiene);
			play.Do("wait 2.6");
			// Hygiene rises only when the shower ends, by 40 (50 to 90).
			Assert.Equal(90f, Attributes.hygiene);
			// The shower's cooldown has started and is already counting down, read between 110 and
			// 115.
			Assert.InRange(GameActionsController.instance.tamagotchiBathroomActions.First(a => a.action == ExecutableActions.SHOWER).currentCooldown, 110f, 115f);
			play.Do("wait 1.5");
			// After the action, the bathroom scrolls back to the sink.
			Assert.Equal(BathroomScroll.CurrentBathroomPlace.SINK, BathroomScroll.instance.currentBathroomPlace);
		}
	}

	[Fact]
	public void BrushingTeethTakesTheToothpasteThenRaisesHygiene()
	{
		using (var play = Play.SavedGame("Bathroom"))
		{
			play.Do("wait 1");
			Attributes.hygiene = 50;
			play.Do("click ActionButton", "wait 1", "click BRUSHTEETH", "wait 1.1");
			Assert.Equal(BathroomScroll.CurrentBathroomPlace.TOOTHPASTE, BathroomScroll.instance.currentBathroomPlace);
			// While brushing, the toothbrush sprite shows the brush with paste.
			Assert.Equal("escova_com_pasta", play["BathroomScroll/Toothbrush"].GetComponent<SpriteRenderer>().sprite.name);
			play.Do("wait 4.1");
			// At the end, hygiene rises by 20 (50 to 70) and the sprite changes back.
			Assert.Equal(70f, Attributes.hygiene);
			Assert.Equal("escova_no_copo", play["BathroomScroll/Toothbrush"].GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void SleepingInTheBedroomRestoresEnergyAndTheLampSwitchesOnlyWhenAwake()
	{
		using (var play = Play.SavedGame("Room"))
		{
			play.Do("wait 1");
			Attributes.energy = 30;
			Assert.True(play["Lamp/Light"] != null);
			// Awake, a lamp click switches its light off.
			play.Do("click Lamp");
			Assert.Null(play["Lamp/Light"]);
			play.Do("click ActionButton", "wait 1", "click SLEEP");
			Assert.Equal(TamagotchiController.TamagotchiAnimationState.SLEEP, Anim);
			play.Do("wait 30.1");
			// Traced: energy set to 30 loses 1 when sleep starts and gains 50 over the 30 s of
			// sleep, giving 79.
			Assert.Equal(30f - 1 + 50, Attributes.energy);
		}
		// Inside the sleep window the light starts off, the night overlay is on, and a lamp click
		// must not turn it on.
		using (var play = Play.SavedGame("Room", asleep: true))
		{
			play.Do("wait 1");
			Assert.Null(play["Lamp/Light"]);
			Assert.True(play["Night"].GetComponent<SpriteRenderer>().enabled);
			play.Do("click Lamp");
			Assert.Null(play["Lamp/Light"]);
		}
	}

	[Fact]
	public void AnActionWithoutTheAttributesItRequiresShowsItsPopupAndDoesNothingElse()
	{
		using (var play = Play.SavedGame("Room"))
		{
			play.Do("wait 1");
			// Hygiene 5 is below the 10 that sleep requires. The popup names that requirement, and
			// the apprentice must neither become busy nor start the action's cooldown.
			Attributes.hygiene = 5;
			play.Do("click ActionButton", "wait 1", "click SLEEP");
			Assert.Contains("10 de higiene", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
			Assert.False(TamagotchiController.instance.tamagotchiBehaviour.isBusy);
			Assert.Equal(0f, GameActionsController.instance.tamagotchiRoomActions[0].currentCooldown);
		}
	}

	[Fact]
	public void TheFridgeFeedsItsFoodsAndAFoodEatenToTheLastStaysGoneAfterARestart()
	{
		using (var play = Play.SavedGame("Kitchen"))
		{
			play.Do("wait 1");
			Attributes.energy = 20;
			play.Do("click Fridge");
			// A saved game's fridge starts with 3 conjured foods out of a maximum of 10.
			Assert.Equal("3/10", play["FridgeScreen/CONJUREDFOOD/Quantity"].GetComponent<TextMesh>().text);
			play.Do("click FridgeScreen/CONJUREDFOOD");
			// Choosing a food closes the fridge screen and starts the feeding animation with a
			// full plate.
			Assert.Null(play["FridgeScreen"]);
			Assert.Equal(TamagotchiController.TamagotchiAnimationState.FEED, Anim);
			Assert.True(play["FullPlate"] != null);
			play.Do("wait 4.1");
			// The food adds 20 energy (20 to 40), and the drink below adds 10 more (to 50).
			Assert.Equal(40f, Attributes.energy);
			play.Do("click Fridge", "click FridgeScreen/CONJUREDDRINK");
			Assert.Equal(TamagotchiController.TamagotchiAnimationState.DRINK, Anim);
			play.Do("wait 4.1");
			Assert.Equal(50f, Attributes.energy);
			Assert.Equal(2, KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDFOOD).quantity);
			KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDDRINK, 20);
			// Adding 20 drinks is capped at the maximum of 10.
			Assert.Equal(10, KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDDRINK).quantity);
			// These two calls take the food from 2 to 0 before leaving for MainRoom and
			// restarting.
			KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDFOOD, -1);
			KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDFOOD, -1);
			play.Do("click Places", "wait 0.5", "click MainRoomButton", "wait 4");
			using (new Play("Kitchen", play.DataPath))
			{
				play.Do("wait 1", "click Fridge");
				// An emptied food has no fridge entry left, yet the screen still lists it as
				// "0/10", and choosing it must not feed: energy stays 50.
				Assert.Null(KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDFOOD));
				Assert.Equal("0/10", play["FridgeScreen/CONJUREDFOOD/Quantity"].GetComponent<TextMesh>().text);
				play.Do("click FridgeScreen/CONJUREDFOOD");
				Assert.Equal(50f, Attributes.energy);
			}
		}
	}

	[Fact]
	public void AConjuredOwlNamedInTheGardenIsStillThereAfterARestart()
	{
		using (var play = Play.SavedGame("Garden"))
		{
			play.Do("wait 1");
			// Sends ConjureOwl straight to SpellManager, without going through the action menu.
			SpellManager.instance.SendMessage("ConjureOwl");
			play.Do("click NameInput", "type NameInput Corujinha", "click PetConfiguration/OK");
			Assert.Null(play["PetConfiguration"]);
			Assert.True(play["Owl"] != null);
			play.Do("click Places", "wait 0.5", "click MainRoomButton", "wait 4");
			using (new Play("Garden", play.DataPath))
			{
				play.Do("wait 1");
				Assert.Equal("Corujinha", play["Owl"].GetComponent<PetEntity>().name);
				SpellManager.instance.SendMessage("ConjureOwl");
				play.Do("click NameInput", "type NameInput Piu", "click PetConfiguration/OK");
				// Naming an owl while one exists asks for confirmation, and Yes replaces the old
				// name.
				Assert.True(play["PetConfiguration/Warning"] != null);
				play.Do("click PetConfiguration/Warning/Yes");
				Assert.Equal("Piu", play["Owl"].GetComponent<PetEntity>().name);
			}
		}
	}
}
