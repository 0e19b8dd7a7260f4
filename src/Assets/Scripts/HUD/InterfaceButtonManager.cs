/*
 * Keeps one persistent HUD button object across scene loads and, on each load, swaps its sprite to
 * match the scene and logs a screen view. Awake keeps the first instance alive with
 * DontDestroyOnLoad and destroys later copies. Awake also calls OnLevelWasLoaded directly, so the
 * scene active at startup is handled too. Unity sends the same message on every later load.
 */
using UnityEngine;

public class InterfaceButtonManager : MonoBehaviour {
	public static InterfaceButtonManager instance;
	public SpriteRenderer buttonDisplay;

	public Sprite mainRoom;
	public Sprite room;
	public Sprite bathroom;
	public Sprite kitchen;
	public Sprite library;
	public Sprite store;
	public Sprite garden;

	public string mainRoomTag;
	public string roomTag;
	public string bathroomTag;
	public string kitchenTag;
	public string libraryTag;
	public string storeTag;
	public string gardenTag;
	public string albumTag;
	public string adventureTag;

	// Use this for initialization
	void Awake () {
		if (instance != null && instance != this) {
			// Reactivating the kept instance undoes the SetActive(false) applied in album,
			// adventure or unlisted scenes.
			instance.gameObject.SetActive(true);
			Destroy (gameObject);
		}
		else {
			instance = this;
			OnLevelWasLoaded();
			DontDestroyOnLoad (gameObject);
		}
	}

	public void OnLevelWasLoaded() {
		// Only the kept instance reacts; a copy waiting to be destroyed returns here.
		if (instance != this)
			return;

		switch (Application.loadedLevelName) {
			case "MainRoom" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = mainRoom;
				}
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;
			
			case "Room" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = room;
				}

				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;
			
			case "Bathroom" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = bathroom;
				}

				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;
			
			case "Kitchen" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = kitchen;
				}
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;

			case "Library" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = library;
				}
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;

			case "Garden" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = garden;
				}
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;

			case "Store" :
				if (buttonDisplay != null) {
					buttonDisplay.sprite = store;
				}

				// Entering the store closes the inventory if it was left open.
				if (InterfaceController.instance && InterfaceController.instance.inventoryEnabled) {
					InterfaceController.instance.ToggleInventory();
				}

				// Records the first store visit once, as a Unix timestamp; later visits keep the
				// original value.
				if (!PlayerPrefs.HasKey("StoreGrandOpening")) {
					PlayerPrefs.SetInt("StoreGrandOpening", System.DateTime.Now.ToUnixTimestamp());
				}

				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				break;

			case "PhotoAlbum" :
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				instance.gameObject.SetActive(false);
				break;

			case "Adventure" :
				AnalyticsController.static_LogScreen("/" + AnalyticsController.GetCurrentScene());
				instance.gameObject.SetActive(false);
				break;

			// Any scene not listed hides the HUD button entirely and logs no screen view.
			default:
				instance.gameObject.SetActive(false);
			break;
		}
	}
}
