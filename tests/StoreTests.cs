/*
 * Drives the Store and the backpack of a saved game. It covers buying a food and an item through
 * the popups, the limits set by coins, maximum quantities and unique items, the backpack's paging
 * order, and using a dye, an XP potion and a wand. Item builds a store slot's path:
 * Item("StoreFood", 1, 1) gives "StoreFood/Pages/Page_1/Slot1/StoreItem(Clone)". Popup is the
 * prefix of the buy popup's canvas.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	static TamagotchiController Apprentice { get { return TamagotchiController.instance; } }
	const string Popup = "PopupBuy(Clone)/Canvas/";

	static string Item(string store, int page, int slot) { return store + "/Pages/Page_" + page + "/Slot" + slot + "/StoreItem(Clone)"; }

	[Fact]
	public void AFoodBoughtTakesItsCoinsAndGoesToTheFridgeUpToItsMaximum()
	{
		using (var play = Play.SavedGame("Store"))
		{
			play.Do("wait 1", "click FoodShelf");
			Assert.Equal("15", play[Item("StoreFood", 1, 1) + "/Cost"].GetComponent<Text>().text);
			play.Do("click " + Item("StoreFood", 1, 1), "click " + Popup + "Plus");
			// One drink costs 15, and Plus raises the quantity to two, so the popup shows 30.
			Assert.Equal("30", play[Popup + "Cost"].GetComponent<Text>().text);
			var log = new System.IO.StringWriter();
			var console = System.Console.Out;
			// Console output is captured only during the purchase and restored in finally, so the
			// next assertion checks what the purchase printed.
			System.Console.SetOut(log);
			try { play.Do("click " + Popup + "Buy", "wait 0.5"); }
			finally { System.Console.SetOut(console); }
			Assert.DoesNotContain("/sair", log.ToString());
			// Traced: 100 coins minus 30 leaves 70.
			Assert.Equal(70, Apprentice.myTamagotchiAttributes.totalCoins);
			// The two drinks bought join the 3 already held, making 5.
			Assert.Equal(5, KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDDRINK).quantity);
			Assert.Equal("foi para a geladeira!", play["PopupSuccessBuy(Clone)/Canvas/Belonging"].GetComponent<Text>().text);
			play.Do("click PopupSuccessBuy(Clone)/Canvas/OkButton", "wait 0.5");
			var store = play["StoreFood"].GetComponent<StoreController>();
			Apprentice.myTamagotchiAttributes.totalCoins = 10000;
			// With 5 of a maximum 10 held, 5 more may be bought but 6 fail with MAX. The coins
			// were raised first so that money can't be the cause.
			Assert.Equal(ErrorCode.MAX, store.CanBuyItem(0, 6));
			Assert.Equal(ErrorCode.NONE, store.CanBuyItem(0, 5));
			play.Do("click StoreFood/Close");
			Assert.Contains("BuyAny", play["Seller"].GetComponent<Animator>().triggers);
			play.Do("click FoodShelf");
			Assert.True(play["StoreFood"] != null);
		}
	}

	[Fact]
	public void AnItemBoughtGoesToTheBackpackAUniqueOneOwnedIsDisabledAndTooFewCoinsAreRefused()
	{
		using (var play = Play.SavedGame("Store"))
		{
			play.Do("wait 1", "click ItemShelf", "click StoreItems/Close", "click ItemShelf");
			// Slot 1 of the first page is marked Silver, and the saved game can't pay for it, so
			// its popup offers NoCash instead of Buy.
			Assert.Equal(new[] { "3", "3", "3", "1" }, Enumerable.Range(1, 4).Select(i => play[Item("StoreItems", 1, i) + "/Cost"].GetComponent<Text>().text));
			Assert.True(play[Item("StoreItems", 1, 1) + "/Silver"].activeSelf);
			play.Do("click " + Item("StoreItems", 1, 1));
			Assert.True(play[Popup + "NoCash"] != null);
			Assert.Null(play[Popup + "Buy"]);
			play.Do("click " + Popup + "Close", "wait 0.5", "click StoreItems/NextPage");
			// This item opens the tutorial buy popup. Buying it costs 50 coins (100 to 50), puts
			// PAD_BLUE in the backpack and equips it.
			play.Do("click " + Item("StoreItems", 2, 3), "click PopupBuyTutorial(Clone)/Canvas/Buy", "wait 0.5");
			Assert.Equal(50, Apprentice.myTamagotchiAttributes.totalCoins);
			Assert.True(Apprentice.HasItem(TamagotchiItem.ItemType.PAD_BLUE));
			Assert.Equal(TamagotchiItem.ItemType.PAD_BLUE, Apprentice.GetUsingItemOf("pad"));
			play.Do("click StoreItems/NextPage");
			// Once the unique pad is owned, its slot's button is disabled and its thumbnail is
			// gray.
			Assert.False(play[Item("StoreItems", 2, 3)].GetComponent<Button>().enabled);
			Assert.Equal(Color.gray, play[Item("StoreItems", 2, 3) + "/Thumb"].GetComponent<Image>().color);
		}
	}

	[Fact]
	public void TheBackpackPagesItsItemsInTheOrderOfTheirKinds()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			// Six items added in mixed order, plus the saved game's wand, must page by kind, six
			// to a page, with the seventh on page two.
			foreach (var item in new[] { TamagotchiItem.ItemType.XP_HALF_UP, TamagotchiItem.ItemType.RESTORE, TamagotchiItem.ItemType.HAIR_DYE_RED,
				TamagotchiItem.ItemType.PAD_CAT, TamagotchiItem.ItemType.SHIRT_DYE_RED, TamagotchiItem.ItemType.SKIN_DYE_2 })
				Apprentice.AddItem(item);
			play.Do("click InventoryButton", "wait 1");
			var slots = Enumerable.Range(1, 6).Select(i => play["Inventory/Displays/Slot" + i].GetComponent<ItemDisplay>().myItem.myType).ToArray();
			Assert.Equal(new[] { TamagotchiItem.ItemType.WAND_STAR_SILVER, TamagotchiItem.ItemType.PAD_CAT, TamagotchiItem.ItemType.HAIR_DYE_RED,
				TamagotchiItem.ItemType.SKIN_DYE_2, TamagotchiItem.ItemType.SHIRT_DYE_RED, TamagotchiItem.ItemType.RESTORE }, slots);
			Assert.Contains("open", play["Inventory/Door"].GetComponent<Animator>().triggers);
			Assert.Null(play["Inventory/Previous"]);
			play.Do("click Inventory/Next");
			Assert.Equal(TamagotchiItem.ItemType.XP_HALF_UP, play["Inventory/Displays/Slot1"].GetComponent<ItemDisplay>().myItem.myType);
			Assert.Null(play["Inventory/Displays/Slot2"]);
			Assert.Null(play["Inventory/Next"]);
		}
	}

	[Fact]
	public void ADyePreviewedAndConfirmedIsSavedAndUsesOneDye()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Apprentice.AddItem(TamagotchiItem.ItemType.HAIR_DYE_BLUE, 2);
			// Slot2 holds the dye after the wand in Slot1. The first Yes previews the colour on
			// the inventory's apprentice, and the second Yes applies it.
			play.Do("click InventoryButton", "wait 1", "click Inventory/Displays/Slot2", "click PopupYesNo(Clone)/Canvas/YesButton", "wait 0.5");
			Assert.Equal(new Color(0.2f, 0.4f, 1f), play["Inventory/Preview/Apprentice(Clone)/Hair"].GetComponent<RageSpline>().fillColor1);
			play.Do("click PopupYesNo(Clone)/Canvas/YesButton", "wait 0.5");
			Assert.Equal(new Color(0.2f, 0.4f, 1f), play["Tamagotchi/Apprentice(Clone)/Hair"].GetComponent<RageSpline>().fillColor1);
			// Confirming uses one of the two dyes.
			Assert.Equal(1, Apprentice.FindItem(TamagotchiItem.ItemType.HAIR_DYE_BLUE).quantity);
			Assert.Null(play["Inventory"]);
			// Saves, then restarts over the same data folder so the hair colour must come back
			// from disk.
			MemoryCard.Save();
			using (new Play("MainRoom", play.DataPath))
			{
				play.Do("wait 1");
				Assert.Equal(new Color(0.2f, 0.4f, 1f).ToHex(), play["Tamagotchi/Apprentice(Clone)/Hair"].GetComponent<RageSpline>().fillColor1.ToHex());
			}
		}
	}

	[Fact]
	public void AnXpPotionAddsExperienceAndAWandIsEquipped()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Apprentice.AddItem(TamagotchiItem.ItemType.WAND_MOON);
			Apprentice.AddItem(TamagotchiItem.ItemType.XP_HALF_UP);
			// Slot1 holds the saved game's wand, Slot2 the moon wand and Slot3 the potion, which
			// is used up.
			play.Do("click InventoryButton", "wait 1", "click Inventory/Displays/Slot3", "click PopupYesNo(Clone)/Canvas/YesButton", "wait 0.5");
			Assert.Equal(51f, Apprentice.myTamagotchiAttributes.experience);
			Assert.False(Apprentice.HasItem(TamagotchiItem.ItemType.XP_HALF_UP));
			play.Do("click Inventory/Displays/Slot2", "click PopupYesNo(Clone)/Canvas/YesButton", "wait 0.5");
			Assert.Equal(TamagotchiItem.ItemType.WAND_MOON, Apprentice.GetUsingItemOf("wand"));
			Assert.True(play["Tamagotchi/Apprentice(Clone)/Wands/varinha_lua"] != null);
			Assert.Null(play["Tamagotchi/Apprentice(Clone)/Wands/varinha_estrela"]);
			// Equipping a wand also changes the wand stored in the customization.
			Assert.Equal("varinha_lua", MemoryCard.GetCustomization().wand);
		}
	}
}
