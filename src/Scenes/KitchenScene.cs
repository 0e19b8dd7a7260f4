/*
 * Builds the kitchen on top of the shared home: the plate sprites the KitchenFoodManager is given,
 * a fridge particle effect handed to the SpellManager, and the fridge screen prefab. In that
 * prefab a single food button, with its quantity text, serves as the template for the food
 * buttons.
 */
using UnityEngine;

public static class KitchenScene
{
	public static void Build()
	{
		var home = MainRoomScene.Home();
		// The apprentice's plate, full while it eats, with the food being eaten.
		home.kitchen.emptyFoodPlate = Scenes.Sprite("EmptyPlate", null, "prato_vazio").gameObject;
		home.kitchen.fullFoodPlate = Scenes.Inactive(Scenes.Sprite("FullPlate", null, "prato_cheio").gameObject);
		home.kitchen.foodBeingEaten = Scenes.Inactive(Scenes.Sprite("FoodBeingEaten", null, "comida").gameObject);
		// The SpellManager is reached through the GeneralManager above the kitchen manager,
		// because MainRoomScene's GameManagers puts both under it.
		home.kitchen.GetComponentInParent<GeneralManager>().GetComponentInChildren<SpellManager>().kitchenFridgeEffect = Scenes.Object("FridgeMagic").AddComponent<ParticleSystem>();
		home.ui.frezeerScreen = Scenes.Prefab("FridgeScreen", g =>
		{
			g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("geladeira_aberta");
			var fridge = g.AddComponent<FridgeScreen>();
			// The food button is created with a null target and tagged "food" for the tutorial.
			var food = Tutorial.Trigger(Scenes.SpriteButton("Food", g.transform, null, "Feed"), "food");
			Scenes.Text("Quantity", food.transform);
			fridge.foodButtonPrefab = food.gameObject;
			fridge.buttonsStartPosition = Scenes.Object("FoodsStart", g.transform, new Vector3(-1, 0, 0)).transform;
			// Close targets the interface object, not the fridge screen.
			Scenes.SpriteButton("Close", g.transform, home.ui.gameObject, "Close");
		});
	}
}
