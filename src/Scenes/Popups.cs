/*
 * Registers resources with Engine that are built on first request and then cached: three popup
 * databases, four adventure popup prefabs and the apprentice prefab. Each registration captures
 * its own local, so later requests return the object the first build produced. Database builds the
 * alert, yes/no, buy, tutorial buy, success buy and win-coins prefabs through Prefab. Prefab gives
 * each popup a zero-scale root, a Canvas child and a close tween back to zero scale. Confirm, Buy,
 * Text and Button then fill that canvas with the popup's texts and buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Headless;

// The popup databases that PopupDatabase loads from Resources ("Popups", "Popups.Inventory", "Popups.ChangeColor"),
// with their popup prefabs: alert, yes/no, buy, tutorial buy, success buy and win coins.
public static class Popups
{
	public static void Register()
	{
		foreach (var name in new[] { "Popups", "Popups.Inventory", "Popups.ChangeColor" })
		{
			var path = name;
			// Declared inside the loop, so each of the three paths keeps its own cache rather than
			// sharing one.
			PopupDatabase database = null;
			Engine.RegisterResource(path, () => database ?? (database = Database(path)));
		}
		// The adventure's popups (the Popup factory): the battle's announce, a prize found or none, the battle's prize.
		foreach (var name in new[] { "AdventureBattle", "AdventureItem", "AdventureNoItem", "AdventureBattleItem" })
		{
			var popupName = name;
			GameObject prefab = null;
			// Registered under "Popups/" plus the name, for example "Popups/AdventureItem".
			Engine.RegisterResource("Popups/" + popupName, () => prefab ?? (prefab = Adventure(popupName)));
		}
		GameObject apprentice = null;
		// The apprentice prefab is built once, on first request, by running
		// CustomizationScene.Apprentice(null) inside Engine.Prefab.
		Engine.RegisterResource("Apprentice", () => apprentice ?? (apprentice = Engine.Prefab(() => CustomizationScene.Apprentice(null))));
	}

	static GameObject Adventure(string name)
	{
		GameObject prefab = null;
		// Prefab returns the popup component, which is ignored here. The root GameObject is taken
		// from the build callback instead, so Adventure can return the prefab itself.
		Prefab(name, (g, canvas) =>
		{
			prefab = g;
			var popup = Confirm(g, canvas);
			// Only AdventureNoItem gets a fixed message; the other three start with an empty
			// message.
			popup.textMessage.text = name == "AdventureNoItem" ? "Não tinha nada aqui..." : "";
			Scenes.Sprite("Item", canvas, "premio");
			Scenes.Object("ItemAnimation", canvas).AddComponent<Animation>();
			// The battle announce closes itself after 1.5 seconds and has no OK button; the other
			// three popups wait for OkButton to Confirm.
			if (name == "AdventureBattle")
			{
				Scenes.Set(popup, "autoClose", true);
				Scenes.Set(popup, "waitToAutoClose", 1.5f);
			}
			else
				Button("OkButton", canvas, popup.Confirm);
			return popup;
		});
		return prefab;
	}

	static PopupDatabase Database(string name)
	{
		var database = ScriptableObject.CreateInstance<PopupDatabase>();
		database.name = name;
		database.popup_alert = Prefab("PopupAlert", (g, canvas) =>
		{
			var alert = Confirm(g, canvas);
			Button("OkButton", canvas, alert.Confirm);
			return alert;
		});
		database.popup_yesNo = Prefab("PopupYesNo", (g, canvas) =>
		{
			var yesNo = Confirm(g, canvas);
			Button("YesButton", canvas, yesNo.Confirm);
			Button("NoButton", canvas, yesNo.Close);
			return yesNo;
		});
		// Both buy prefabs are built by Buy and differ only in their prefab name.
		database.popup_buy = Prefab("PopupBuy", Buy);
		database.popup_buy_tutorial = Prefab("PopupBuyTutorial", Buy);
		database.popup_successBuy = Prefab("PopupSuccessBuy", (g, canvas) =>
		{
			var success = g.AddComponent<SuccessBuyPopupBehaviour>();
			Scenes.Set(success, "textQuantity", Text("Quantity", canvas));
			Scenes.Set(success, "textDescription", Text("Name", canvas));
			Scenes.Set(success, "belongingDescription", Text("Belonging", canvas));
			Scenes.Set(success, "belongToFridge", "foi para a geladeira!");
			Scenes.Set(success, "belongToInventory", "foi para a mochila!");
			Scenes.Set(success, "imageThumbItem", Scenes.Object("Thumb", canvas).AddComponent<Image>());
			Button("OkButton", canvas, success.Confirm);
			return success;
		});
		database.popup_winCoins = Prefab("PopupWinCoins", (g, canvas) =>
		{
			var coins = g.AddComponent<PopupBehaviour>();
			Text("Text", canvas).text = "Você ganhou moedas!";
			Scenes.Set(coins, "autoClose", true);
			Scenes.Set(coins, "waitToAutoClose", 2f);
			Button("OkButton", canvas, coins.Close);
			return coins;
		});
		return database;
	}

	// A popup: it scales in when it opens and out when it closes; its canvas holds its texts and buttons.
	static T Prefab<T>(string name, System.Func<GameObject, Transform, T> build) where T : PopupBehaviour
	{
		T popup = null;
		// The popup is assigned inside the callback, and that value is what Prefab returns.
		Scenes.Prefab(name, g =>
		{
			// Starts at zero scale, the same scale the close tween set below targets.
			g.transform.localScale = Vector3.zero;
			var canvas = Scenes.Object("Canvas", g.transform);
			canvas.AddComponent<Canvas>();
			popup = build(g, canvas.transform);
			// Set after build runs, so the tween applies to whichever PopupBehaviour subtype build
			// added.
			Scenes.Set(popup, "closeTweenConfig", new PopupBehaviour.AnimStateConfig { targetScale = Vector3.zero });
		});
		return popup;
	}

	static ConfirmPopupBehaviour Confirm(GameObject g, Transform canvas)
	{
		var popup = g.AddComponent<ConfirmPopupBehaviour>();
		popup.textMessage = Text("Message", canvas);
		return popup;
	}

	static BuyPopupStoreBehaviour Buy(GameObject g, Transform canvas)
	{
		var buy = g.AddComponent<BuyPopupStoreBehaviour>();
		Scenes.Set(buy, "textName", Text("Name", canvas));
		Scenes.Set(buy, "textDescription", Text("Description", canvas));
		Scenes.Set(buy, "textCost", Text("Cost", canvas));
		Scenes.Set(buy, "textQuantity", Text("Quantity", canvas));
		// Only this text starts with content; the other texts start empty for the behaviour to
		// fill.
		Scenes.Set(buy, "textHaveNoCash", Text("NoCash", canvas, "Moedas insuficientes!"));
		Scenes.Set(buy, "imageThumbItem", Scenes.Object("Thumb", canvas).AddComponent<Image>());
		Scenes.Set(buy, "coinCostBronze", Scenes.Object("Bronze", canvas));
		Scenes.Set(buy, "coinCostSilver", Scenes.Object("Silver", canvas));
		Scenes.Set(buy, "coinCostGold", Scenes.Object("Gold", canvas));
		Scenes.Set(buy, "buttonPlus", Button("Plus", canvas, buy.PlusClick));
		Scenes.Set(buy, "buttonMinus", Button("Minus", canvas, buy.MinusClick));
		Scenes.Set(buy, "buttonBuy", Button("Buy", canvas, buy.BuyClick));
		Button("Close", canvas, buy.Close);
		return buy;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		var t = Scenes.Object(name, parent).AddComponent<Text>();
		// Defaults to an empty string, so a Text created without one starts blank.
		t.text = text;
		return t;
	}

	/// <summary>A UI button whose onClick calls the action, on the clone when the button is part of a prefab.</summary>
	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		var button = Scenes.Object(name, parent).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		return button;
	}
}
