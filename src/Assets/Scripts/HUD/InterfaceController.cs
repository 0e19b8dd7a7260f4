/*
 * Builds and tears down the village UI. This covers one action menu per scene, chosen by scene
 * name, and at most one pop-up or screen in screenActive. It also runs the inventory and store
 * panels, help, screenshots and game deletion. Action menus are spawned under the arrow object and
 * take sceneSelect as a child, so sceneSelect must be moved back to this object before a menu is
 * destroyed. NormalScreen calls Close first, so opening a screen replaces the previous one, and
 * gameAreaClickBlocker stays on while a screen is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InterfaceController : MonoBehaviour {
	/// <summary>
	/// Shared instance other scripts use, such as InterfaceButtonManager when entering the store.
	/// </summary>
	public static InterfaceController instance;

	//Main Village screens
	public GameObject sceneNavigation;
	/// <summary>
	/// Enabled while a screen or pop-up is open to stop clicks reaching the game area.
	/// </summary>
	public GameObject gameAreaClickBlocker;
	public GameObject petCareScreen;
	public GameObject studySpellsScreen;
	public GameObject libraryActionScreen;
	public GameObject gameSelectScreen;
	public GameObject kitchenActionScreen;
	public GameObject gardenActionScreen;
	public GameObject roomActionScreen;
	public GameObject bathroomActionScreen;
	public GameObject storeActionScreen;
	public GameObject frezeerScreen;
	public GameObject inventoryScreen;
	public GameObject storeFoodScreen;
	public GameObject storeInventoryScreen;
	public GameObject configScreen;
	public GameObject warningPopUp;
	public GameObject yesNoPopUp;
	public GameObject creditsScreen;
	public GameObject helpScreen;

	/// <summary>
	/// The screen or pop-up currently open; Close destroys it, and NormalScreen replaces it.
	/// </summary>
	public GameObject screenActive;
	/// <summary>
	/// Travels with the current action menu, so it must be reparented here before that menu is
	/// destroyed.
	/// </summary>
	public GameObject sceneSelect;
	public GameObject arrow;

	/// <summary>
	/// Passed with screenshotFolder to ScreenshotManager.Save.
	/// </summary>
	public string screenshotName = "screenshot_name";
	public string screenshotFolder = "album_name";

	/// <summary>
	/// Spawn point for per-scene action menus; normalScreenSpawnPos is used for pop-ups and
	/// screens.
	/// </summary>
	public Transform actionScreenSpawnPos;
	public Transform normalScreenSpawnPos;

	//effects
	public SpriteRenderer flashEffect;
	public SpriteRenderer fogEffect;

	//important bools
	public bool inventoryEnabled;
	public bool storeFoodEnabled;
	public bool storeInventoryEnabled;
	//variables
	[SerializeField]
	internal GameObject actionMenu;
	/// <summary>
	/// Both flags are set after NormalScreen, which clears them, and either one makes
	/// IsScreenActive return false.
	/// </summary>
	bool isSpecialScreen;
	bool isPopup;

    /// <summary>
    /// Its sprite shows whether the inventory has ever been opened.
    /// </summary>
    [SerializeField]
    NewButton inventoryButton;

    /// <summary>
    /// A missing key reads as false, and setting false stores -1 instead of deleting the key, which
    /// also reads as false.
    /// </summary>
    private static bool openedInventory
    {
        get
        {
            if (!PlayerPrefs.HasKey("openedInventory"))
                return false;
            else
                return PlayerPrefs.GetInt("openedInventory") == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt("openedInventory", value == true ? 1 : -1);
        }

    }

	/// <summary>
	/// The first instance wins; any later copy destroys its own GameObject.
	/// </summary>
	void Awake() {
		//set this as the instance
		if(instance != null) {
			Destroy(gameObject);
		}
		else {
			instance = this;
		}
	}

	/// <summary>
	/// Calls OnLevelWasLoaded itself so the starting scene also gets its action menu.
	/// </summary>
	void Start() {
        inventoryButton.UpdateSprite(openedInventory);
		OnLevelWasLoaded ();
		CheckForFog ();
	}

	public void OnLevelWasLoaded() {
        // Clears a blocker left on by a transition, such as the one started from SleepWarningOk.
        if (gameAreaClickBlocker)
        {
            gameAreaClickBlocker.SetActive(false);
        }
        // Move sceneSelect out of the old menu first, or destroying the menu would destroy it as a
        // child.
        sceneSelect.transform.parent = transform;

		//destroy current screen if exists
		if (actionMenu != null)
			Destroy (actionMenu);

		// Yard shares the MainRoom menu; scenes not listed get no action menu.
		switch (Application.loadedLevelName) {
			case "MainRoom" :
				GameScreen ();
				break;

			case "Bathroom" :
				BathroomActionsScreen ();
				break;

			case "Yard":
				GameScreen ();
				break;

			case "Room" :
				RoomActionsScreen ();
				break;

			case "Kitchen" :
				KitchenActionsScreen ();
				break;

			case "Library" :
				LibraryActionScreen ();
				break;

			case "Garden" :
				GardenActionScreen ();
				break;

			case "Store" :
				StoreActionsScreen ();
				break;
		}
	}

	public void GameScreen() {
		ActionScreen (gameSelectScreen);
	}

	public void GardenActionScreen() {
		ActionScreen (gardenActionScreen);
	}

	public void BathroomActionsScreen() {
		ActionScreen (bathroomActionScreen);
	}

	public void RoomActionsScreen() {
		ActionScreen (roomActionScreen);
	}
	
	public void KitchenActionsScreen() {
		ActionScreen (kitchenActionScreen);
	}

	public void LibraryActionScreen() {
		ActionScreen (libraryActionScreen);
	}

	public void StoreActionsScreen() {
		ActionScreen (storeActionScreen);
	}

	public void Frezeer() {
		//close scene select
		if (SceneSelectScroll.instance.isUp)
			SceneSelectScroll.instance.Animate ();

		//fecha as opcoes
		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();

		NormalScreen (frezeerScreen);
		// Must come after NormalScreen, which resets the flag; it keeps IsScreenActive false while
		// the freezer is open.
		isSpecialScreen = true;

		AnalyticsController.static_LogEvent ("/cozinha/geladeira", "popup");
	}

	public void Configurations() {
		//fecha as opcoes
		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();

		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/configuracoes", "popup");
		// setTargets points every button on this screen at this controller, so their messages call
		// methods here.
		NormalScreen (configScreen, true);
	}

	public void LearnSpellScreen() {
		//close scene select
		if (SceneSelectScroll.instance.isUp)
			SceneSelectScroll.instance.Animate ();

		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();

		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/livro", "popup");

		SoundController.Static_PlaySound (ClipID.SFX_CLICK);

		NormalScreen (studySpellsScreen);
		isSpecialScreen = true;
	}

	public void CreditsScreen() {
		NormalScreen (creditsScreen, true);
	}

	public void Screenshot() {
		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/foto", "botao");

		SoundController.Static_PlaySound (ClipID.SFX_SCREENSHOT);

		StartCoroutine(ScreenshotManager.Save (screenshotName, screenshotFolder, false));

		//save data about the photo
		PlayerPrefs.SetInt("PhotoTaken", 1);

		//flash effect
		StopCoroutine ("FlashEffect");
		// Stopping by name restarts the flash on rapid screenshots, which works only because it is
		// also started by name.
		StartCoroutine ("FlashEffect");
    }

	/// <summary>
	/// Fades the white overlay in and then out at 7 alpha per second, about 1/7 s each way, so a
	/// flash lasts roughly 0.3 s.
	/// </summary>
	IEnumerator FlashEffect() {
		float alpha = 0;
		float flashSpeed = 7.0f;

		flashEffect.color = new Color(1,1,1,alpha);

		while(alpha < 1.0f) {
			yield return new WaitForEndOfFrame();
			alpha += Time.deltaTime * flashSpeed;
			flashEffect.color = new Color(1,1,1,alpha);
		}

		// Clamps the overshoot so the fade-out starts from exactly full white.
		alpha = 1.0f;

		while(alpha > 0.0f) {
			yield return new WaitForEndOfFrame();
			alpha -= Time.deltaTime * flashSpeed;
			flashEffect.color = new Color(1,1,1,alpha);
		}
	}

	/// <summary>
	/// Menus are parented to arrow and adopt sceneSelect, which is why Close and OnLevelWasLoaded
	/// move sceneSelect back first.
	/// </summary>
	void ActionScreen(GameObject _screen) {
		actionMenu = (GameObject) Instantiate(_screen, actionScreenSpawnPos.position, Quaternion.identity);
		actionMenu.transform.parent = arrow.transform;
		sceneSelect.transform.parent = actionMenu.transform;
	}

	/// <summary>
	/// The prefab needs children named OkButton and Text. The OK button sends message to target, or
	/// to this controller when target is null, so the default "Close" just closes the pop-up.
	/// </summary>
	public void CreateWarningScreen(string text, GameObject target = null, string message = "Close", bool useLineBreak = true) {
		NormalScreen(warningPopUp);

		gameAreaClickBlocker.SetActive (true);
		// Set after NormalScreen clears it, so IsScreenActive ignores this pop-up.
		isPopup = true;
		
		if (screenActive) {
			screenActive.transform.Find("OkButton").GetComponent<SpriteButton>()    .targetObject = target != null ? target : gameObject;
			screenActive.transform.Find("OkButton").GetComponent<SpriteButton>()    .messageName  = message;
			// Text goes through TextLineBreak.CheckLineBreak with 45 unless useLineBreak is false.
			screenActive.transform.Find("Text")    .GetComponent<TextMesh>().text = useLineBreak ? TextLineBreak.CheckLineBreak (text, 45) : text;
		}
		else {
			Close ();
		}
	}

	public void CreateSleepTimePopup () {
		CreateWarningScreen ("Já fui dormir");
	}

	public void CreateWakeTimePopup () {
		CreateWarningScreen ("Já Acordei");
	}

	/// <summary>
	/// Both buttons share one target, which is this controller when none is given, and each sends
	/// its own message. Unlike the warning pop-up, isPopup stays false, so IsScreenActive counts
	/// this as an open screen.
	/// </summary>
	public void CreateYesNoPopUp(string text, GameObject target = null, string noMessage = "Close", string yesMessage = "YesMessage") {
		NormalScreen(yesNoPopUp);
		gameAreaClickBlocker.SetActive (true);
		
		if (screenActive) {
            if (target)
            {
                screenActive.transform.Find("YesButton").GetComponent<SpriteButton>()       .targetObject = target;
                screenActive.transform.Find("NoButton" ).GetComponent<SpriteButton>()       .targetObject = target;
            }
            else
            {
                screenActive.transform.Find("YesButton").GetComponent<SpriteButton>()       .targetObject = gameObject;
                screenActive.transform.Find("NoButton").GetComponent<SpriteButton>()        .targetObject = gameObject;
            }
			screenActive.transform.Find("NoButton")  .GetComponent<SpriteButton>()    .messageName  = noMessage;
			screenActive.transform.Find("YesButton").GetComponent<SpriteButton>()    .messageName  = yesMessage;
			
			screenActive.transform.Find("Text")   .GetComponent<TextMesh>().text = TextLineBreak.CheckLineBreak (text, 50);
		}
		else {
			Close ();
		}
	}

	public void SleepWarningOk () {
		Close ();
		
		// Re-enabled after Close turned it off, so input stays blocked during the transition to
		// Room.
		gameAreaClickBlocker.SetActive (true);
        TransitionManager.instance.TransitionIn ("Room", true);
	}

	public void WakeUpWarningOk () {
		Close ();

		gameAreaClickBlocker.SetActive (true);
        TransitionManager.instance.TransitionIn("MainRoom", true);
	}

	/// <summary>
	/// Clears both screen flags, so callers that need them must set them after this call.
	/// </summary>
	void NormalScreen(GameObject _screen, bool setTargets = false) {
		Close();

		if (gameAreaClickBlocker) {
			gameAreaClickBlocker.SetActive(true);
		}
		isPopup = false;
		isSpecialScreen = false;

		//create new screen
		screenActive = (GameObject) Instantiate(_screen, normalScreenSpawnPos.position, Quaternion.identity);
		//rename to default name (without clone)
		screenActive.name = _screen.name;

		//set the target automatically
		if(setTargets) {
			// Every SpriteButton in the new screen, nested ones included, gets this controller as
			// its target.
			SpriteButton[] allButtons = screenActive.GetComponentsInChildren<SpriteButton>();

			foreach(SpriteButton b in allButtons) {
				b.targetObject = gameObject;
			}
		}
	}

	//inventory
	public void ToggleInventory() {
		Close();

		//close scene select
		if (SceneSelectScroll.instance.isUp)
			SceneSelectScroll.instance.Animate ();
		
		//fecha as opcoes
		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();
        // The first opening is stored permanently, and the button sprite is refreshed from it.
        if(!openedInventory)
        {
            openedInventory = true;
        }

        inventoryButton.UpdateSprite(openedInventory);
		// Closing the inventory flips only visibility; openedInventory stays true.
		inventoryEnabled = !inventoryEnabled;
		inventoryScreen.SetActive(inventoryEnabled);
	}

	public void ToggleFoodStore() {
		Close();
		
		//fecha as opcoes
		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();

		// Toggles independently of the inventory store panel; neither toggle closes the other
		// panel.
		storeFoodEnabled = !storeFoodEnabled;
		storeFoodScreen.SetActive(storeFoodEnabled);
	}

	public void ToggleInventoryStore() {
		Close();
		
		//fecha as opcoes
		if(TamagotchiHUDController.instance.toggleActionBar)
			TamagotchiHUDController.instance.ToggleActionBar();
		
		storeInventoryEnabled = !storeInventoryEnabled;
		storeInventoryScreen.SetActive(storeInventoryEnabled);
	}

	public void HelpScreen() {
		// Help is a scene object that is shown and hidden, not instantiated, so Close handles it
		// separately from screenActive.
		Close();

		helpScreen.SetActive (true);
		if (gameAreaClickBlocker) {
			gameAreaClickBlocker.SetActive (true);
		}
		
		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/ajuda", "popup");
	}
	
	public void DisableHelpScreen() {
		helpScreen.SetActive (false);
		if (gameAreaClickBlocker) {
			gameAreaClickBlocker.SetActive (false);
		}
	}

	//go back method
	public void GoBack() {
        // Leaving is refused without feedback when GameActionsController reports the scene can't
        // be left.
        if(!GameActionsController.instance.CanLeaveScene())
        {
            return;
        }
        TransitionManager.instance.TransitionIn ("MainRoom", true);
	}

	//delete and restart the game
	public void DeleteGame() {
		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/configuracoes/apagar-personagem", "popup");
		
		// With no target, both buttons message this controller: yes calls ConfirmDeleteGame and no
		// calls Close.
		CreateYesNoPopUp("Tem certeza?", null, "Close", "ConfirmDeleteGame");
	}

	public void ConfirmDeleteGame() {
		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/configuracoes/apagar-personagem/sim", "botao");
		
		//start new transition
		TransitionManager.instance.TransitionInWithoutRoutines (()=> {
            AnalyticsController.static_LogEvent ("delete delete_character");

			// Clears notifications before wiping PlayerPrefs, effects and MemoryCard data.
			NotificationHandler.instance.EraseNotifications();
			
			//destroy main cameras
			Destroy(GameObject.FindGameObjectWithTag("MainCamera"));
			Destroy(GameObject.FindGameObjectWithTag("SecondCamera"));
			
			//close any existing screen
			Close();
			
			//delete all keys
			PlayerPrefs.DeleteAll();
			//delete all effects
			ScreenEffectManager.instance.Clear();
			//delete Memory Card data
			MemoryCard.DeleteData();
			
			//destroy everything else
			GameObject destroy = null;
			
			// InterfaceButtonManager survives loads through DontDestroyOnLoad, so it must be
			// destroyed here or it would carry into Customization.
			if (InterfaceButtonManager.instance != null) {
				destroy = InterfaceButtonManager.instance.gameObject;
				if(destroy) {
					Destroy(destroy);
				}
			}
			
			// GeneralManager and TutorialMasterManager are found by type; if either is absent,
			// nothing is destroyed for it.
			MonoBehaviour manager = (MonoBehaviour) FindObjectOfType(typeof(GeneralManager));
			if (manager != null) {
				destroy = manager.gameObject;
				if (destroy) {
					Destroy(destroy);
				}
			}
			
			manager = (MonoBehaviour) FindObjectOfType(typeof(TutorialMasterManager));
			if (manager != null) {
				destroy = ((MonoBehaviour) FindObjectOfType(typeof(TutorialMasterManager))).gameObject;
				if (destroy) {
					Destroy(destroy);
				}
			}
			
			
			//open restart screen
			Application.LoadLevel("Customization");
		});
	}

	/// <summary>
	/// Does nothing when neither a screen nor help is open; closing either one also turns the
	/// blocker off.
	/// </summary>
	public void Close() {
		if (screenActive) {
			// If the open screen is the action menu, sceneSelect is moved out first so it survives
			// the destroy.
			if (screenActive == actionMenu)
				sceneSelect.transform .parent = transform;
			
			Destroy(screenActive);
            if (gameAreaClickBlocker)
            {
                gameAreaClickBlocker.SetActive(false);
            }
        }

        if (helpScreen && helpScreen.activeInHierarchy)
        {
            helpScreen.SetActive (false);
            if (gameAreaClickBlocker)
            {
                gameAreaClickBlocker.SetActive(false);
            }
        }
    }

    public bool IsScreenActive() {
        // For example, with the inventory open and a warning pop-up showing, this returns false
        // because isPopup is set.
        return (screenActive != null ||  inventoryEnabled) && !isPopup && !isSpecialScreen;
	}

	/// <summary>
	/// Unlike Close, destroys only the screen and leaves the blocker, help screen and sceneSelect
	/// parent untouched.
	/// </summary>
	internal void CloseAllMenus() {
		if (screenActive) {
			Destroy(screenActive);
		}
	}

	public void CheckForFog() {
	}
}
