/*
 * Builds the store scene on the house scene: a seller with an Animator and two hidden store
 * screens made by Store. The food screen lists every food identifier in the kitchen's list, and
 * the items screen lists available catalogue items. Shelf buttons toggle each screen, and a Back
 * button leaves the store. Store gives each screen one page of four slots, an inactive item-view
 * template and paging buttons. Its Close also runs a callback that clears the home UI's matching
 * enabled flag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class StoreScene
{
	public static void Build()
	{
		var home = MainRoomScene.Home();
		var seller = Scenes.Sprite("Seller", null, "vendedor").gameObject.AddComponent<CharacterSellerBehaviour>();
		seller.anim = seller.gameObject.AddComponent<Animator>();
		var foods = Store("StoreFood", StoreController.StoreType.FOOD, seller, "comidas", () => home.ui.storeFoodEnabled = false);
		foods.foodStoreItem = home.kitchen.tamagotchiAllFoodList.Select(f => f.foodIdentifier).ToArray();
		// The items on sale, in the backpack's order of kinds.
		var items = Store("StoreItems", StoreController.StoreType.INVENTORY, seller, "itens", () => home.ui.storeInventoryEnabled = false);
		// Only catalogue items marked available are offered.
		var catalogue = Scenes.Data<ItemData, ItemRef>("Data/Items", d => d.item).Where(i => i.isAvailable).ToList();
		// Items are grouped by kind in this order. An item whose lowercased type name contains
		// "hair_dye" lands in the third group, and "xp_" catches any type name containing it. An
		// item matching two kinds appears twice, and one matching none is left out.
		items.inventoryStoreItem = new[] { "wand", "pad", "hair_dye", "skin_dye", "shirt_dye", "restore", "xp_" }
			.SelectMany(kind => catalogue.Where(i => i.myType.ToString().ToLower().Contains(kind)).Select(i => i.myType)).ToArray();
		home.ui.storeFoodScreen = foods.gameObject;
		home.ui.storeInventoryScreen = items.gameObject;
		// Only the item shelf and Back fire tutorial triggers; the food shelf does not.
		Scenes.Button("FoodShelf", null, home.ui.gameObject, "ToggleFoodStore");
		Tutorial.Trigger(Scenes.Button("ItemShelf", null, home.ui.gameObject, "ToggleInventoryStore"), "items");
		Tutorial.Trigger(Scenes.Button("Back", null, home.ui.gameObject, "GoBack"), "back");
		var next = items.gameObject.AddComponent<TutorialCanvas>();
		next.codeID = "store_next";
		// This listener is added to the next-page button that Store created, after Store's own
		// NextPage listener.
		items.button_nextPage.onClick.AddListener(next.OnClick);
	}

	// A store screen: pages of four items, each with its thumb and its cost in bronze, silver or gold coins; its Close
	// also leaves the shelf's toggle closed.
	static StoreController Store(string name, StoreController.StoreType type, CharacterSellerBehaviour seller, string tag, UnityAction closed)
	{
		var store = Scenes.Object(name).AddComponent<StoreController>();
		var t = store.transform;
		store.tag = "store";
		store.storeType = type;
		store.charSeller = seller;
		store.analyticsTag = tag;
		// Empty arrays, so a store not filled afterwards has no items rather than null lists.
		store.foodStoreItem = new FoodIdentifier[0];
		store.inventoryStoreItem = new TamagotchiItem.ItemType[0];
		var page = Scenes.Object("Page", Scenes.Object("Pages", t).transform).AddComponent<StorePageViewBehaviour>();
		page.fillByOrderInHierarchy = true;
		for (int i = 1; i <= 4; i++)
			Scenes.Object("Slot" + i, page.transform, new Vector3(i * 2 - 5, 0, 0));
		store.defaultStorePageView = page;
		var item = Scenes.Object("StoreItem", t).AddComponent<StoreItemViewBehaviour>();
		var button = item.gameObject.AddComponent<Button>();
		button.onClick.AddListener(item.OnClick);
		Scenes.Set(item, "thumbView", Scenes.Object("Thumb", item.transform).AddComponent<Image>());
		Scenes.Set(item, "costText", Popups.Text("Cost", item.transform));
		Scenes.Set(item, "bgCostBronze", Scenes.Object("Bronze", item.transform));
		Scenes.Set(item, "bgCostSilver", Scenes.Object("Silver", item.transform));
		Scenes.Set(item, "bgCostGold", Scenes.Object("Gold", item.transform));
		// The item view is a hidden template, inactive like the store itself.
		store.defaultStoreItemView = Scenes.Inactive(item.gameObject).GetComponent<StoreItemViewBehaviour>();
		store.button_backPage = Popups.Button("BackPage", t, store.BackPage);
		store.button_nextPage = Popups.Button("NextPage", t, store.NextPage);
		// The closed callback is added after store.Close, so it runs second on each click.
		Popups.Button("Close", t, store.Close).onClick.AddListener(closed);
		// Returned inactive; the shelf buttons' toggles show it.
		return Scenes.Inactive(store.gameObject).GetComponent<StoreController>();
	}
}
