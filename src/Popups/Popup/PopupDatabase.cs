/*
 * Static helpers that load a PopupDatabase asset by name from Resources, instantiate one of its
 * popup prefabs and open it with the given callbacks. Loaded assets are cached in a static list,
 * so a name is loaded from Resources only on a cache miss. A name that fails to load is tried
 * again on the next call, and the helper then returns without showing anything. CloseAll closes
 * every PopupBehaviour found in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class PopupDatabaseAsset {
	
}

public class PopupDatabase : ScriptableObject {					// ScriptableObject que armazena referências prontas para uso de popups

	#region popup fields
    public PopupBehaviour popup_alert;
    public ConfirmPopupBehaviour popup_yesNo;
    public BuyPopupStoreBehaviour popup_buy;
	public SuccessBuyPopupBehaviour popup_successBuy;
	public PopupBehaviour popup_winCoins;
	public BuyPopupStoreBehaviour popup_buy_tutorial;
	#endregion

	private static List<PopupDatabase> popup_db = new List<PopupDatabase>();	// Uma lista das referências de PopupDatabase criadas para nao ser muito pesada neh

    /// <summary>
    /// Cache hits compare names case-insensitively; on a miss, the asset is loaded by path and
    /// added to the cache only when it is non-null.
    /// </summary>
    private static PopupDatabase GetPopupDatabase(string name) {
        for (int cont = 0, maxCont = popup_db.Count; cont < maxCont; cont++) {
            if (popup_db[cont].name.ToLower() == name.ToLower())
                return popup_db[cont];
        }
        PopupDatabase newPopup = Resources.Load<PopupDatabase>(name);
        if (newPopup != null)
            popup_db.Add(newPopup);
        return newPopup;

    }

	public static void Alert(string message, UnityAction confirmCallback, string databaseName = "Popups") {
        PopupDatabase asset = GetPopupDatabase(databaseName);
        if (asset == null)
            return;
        GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_alert.gameObject);
        // The alert prefab is held as a PopupBehaviour but is read here as a
        // ConfirmPopupBehaviour, so it needs that component for the message Open to run.
        ConfirmPopupBehaviour behaviour = (ConfirmPopupBehaviour)popup.GetComponent(typeof(ConfirmPopupBehaviour));
        behaviour.Open(message, confirmCallback);
    }

	public static void Buy(StoreItemViewBehaviour.ItemInfo itemInfo, UnityAction buyCallback, UnityAction failCallback, string databaseName = "Popups") {
		PopupDatabase asset = GetPopupDatabase(databaseName);
		if (asset == null)
			return;
		GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_buy.gameObject);
		BuyPopupStoreBehaviour behaviour = (BuyPopupStoreBehaviour)popup.GetComponent(typeof(BuyPopupStoreBehaviour));
		behaviour.Open(itemInfo, buyCallback, failCallback);
	}

	public static void TutorialBuy(StoreItemViewBehaviour.ItemInfo itemInfo, UnityAction buyCallback, UnityAction failCallback, string databaseName = "Popups") {
		PopupDatabase asset = GetPopupDatabase(databaseName);
		if (asset == null)
			return;
		// Same flow as Buy, but with the tutorial prefab; callers choose between the two.
		GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_buy_tutorial.gameObject);
		BuyPopupStoreBehaviour behaviour = (BuyPopupStoreBehaviour)popup.GetComponent(typeof(BuyPopupStoreBehaviour));
		behaviour.Open(itemInfo, buyCallback, failCallback);
	}

	public static void SuccessBuy(Sprite spriteThumbItem, int quantity, string itemName, UnityAction confirmCallback, bool isFridgeItem = false, string databaseName = "Popups"){
		PopupDatabase asset = GetPopupDatabase(databaseName);
		if (asset == null)
			return;
		GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_successBuy.gameObject);
		SuccessBuyPopupBehaviour behaviour = (SuccessBuyPopupBehaviour)popup.GetComponent(typeof(SuccessBuyPopupBehaviour));
		// closeAlone is always passed as true, so confirming this popup also closes it.
		behaviour.Open(spriteThumbItem, quantity, itemName, confirmCallback, true, isFridgeItem);
	}

	public static void YesNo(string message, UnityAction confirmCallback, UnityAction cancelCallback, string databaseName = "Popups", Vector3? position = null, Camera camera = null) {
        PopupDatabase asset = GetPopupDatabase(databaseName);
        if (asset == null)
            return;
        GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_yesNo.gameObject);
        ConfirmPopupBehaviour behaviour = (ConfirmPopupBehaviour)popup.GetComponent(typeof(ConfirmPopupBehaviour));
        // The optional camera replaces the canvas camera that Awake picked, and the position is
        // applied after Open in world space, overriding the instantiated position.
        behaviour.Open(message, confirmCallback, cancelCallback, true, camera);
        if (position != null) {
            popup.transform.position = position.Value;
        }
    }

    public static void CloseAll() {
        // Close is the virtual one, so buy and confirm popups that were never confirmed also run
        // their fail callback here.
        PopupBehaviour[] popups = FindObjectsOfType<PopupBehaviour>();
        foreach (PopupBehaviour popup in popups)
            popup.Close();
    }

	public static void WinCoins(string databaseName = "Popups") {
		PopupDatabase asset = GetPopupDatabase(databaseName);
		if (asset == null)
			return;
		GameObject popup = (GameObject)GameObject.Instantiate(asset.popup_winCoins.gameObject);
		PopupBehaviour behaviour = (PopupBehaviour)popup.GetComponent(typeof(PopupBehaviour));
		// No callback is attached, so confirming only plays the sound and closes.
		behaviour.Open();
	}
}
