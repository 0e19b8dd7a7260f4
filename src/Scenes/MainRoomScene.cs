/*
 * Builds the living room and provides Home, the base that the kitchen, library and garden scenes
 * also build on. Home creates a camera, sound and transitions, then the managers that persist
 * across scenes. Most of these are guarded by an instance check, so a scene reached from another
 * reuses them. It then builds the apprentice, its figure from CustomizationScene.Apprentice, the
 * HUD, the interface and the backpack. The order matters: the interface needs the HUD's action bar
 * and the GameActionsController object, and the backpack needs the interface and the figure.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MainRoomScene
{
	public static void Build()
	{
		// Home comes first because the doors below target its GameActionsController object.
		var home = Home();
		// The props that play their animation when tapped; the candle is out in the sleep window.
		Prop("relogio", "relogio_tique", true);
		Prop("saco_moedas", "moedas_brilho", true);
		Prop("candle", "vela_chama", false);
		// The cushion in use on the sofa.
		Scenes.Sprite("Cushion", null, "almofada").gameObject.AddComponent<ScenarioCustomItemBehaviour>();
		// The doors out of the living room, to the garden and to the yard.
		Scenes.SpriteButton("GardenDoor", null, home.actions, "MoveToGarden");
		Scenes.SpriteButton("YardDoor", null, home.actions, "MoveToYard");
	}

	static void Prop(string name, string clip, bool atNight)
	{
		// The button targets its own object, where the Tk2dAnimCaller is added.
		var prop = Scenes.Button(name, null, null, "PlayAnim");
		prop.targetObject = prop.gameObject;
		// Every prop's blank collection gets its own name plus the same second sprite name.
		prop.gameObject.AddComponent<tk2dSprite>().collection = tk2dSpriteCollectionData.Blank(name, "vela_off011");
		prop.gameObject.AddComponent<tk2dSpriteAnimator>();
		var caller = prop.gameObject.AddComponent<Tk2dAnimCaller>();
		caller.animToCall = clip;
		// Every prop uses an animation time of 1.
		caller.animationTime = 1f;
		caller.activableInNightTime = atNight;
	}

	/// <summary>What every room of the house has: the managers kept across scenes, the apprentice, the HUD with its
	/// bars, coins and clock, the interface with its screens and popups, the room selector and the backpack.</summary>
	public class Room
	{
		/// <summary>
		/// This is the GameActionsController's GameObject, the target of the doors and room
		/// buttons.
		/// </summary>
		public GameObject actions;
		public TamagotchiController apprentice;
		public InterfaceController ui;
		/// <summary>
		/// GameManagers returns this, whether it is newly built or already present.
		/// </summary>
		public KitchenFoodManager kitchen;
	}

	public static Room Home()
	{
		var home = new Room();
		// The camera, sound and transitions are created each time Home runs, unlike the guarded
		// managers.
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		home.actions = Managers();
		// The CustomizationManager and NotificationHandler are added without a guard each time
		// Home runs.
		Scenes.Object("CustomizationManager").AddComponent<CustomizationManager>();
		Scenes.Object("NotificationHandler").AddComponent<NotificationHandler>();
		home.kitchen = GameManagers();

		// The figure is built by CustomizationScene.Apprentice with no parent. That one object
		// becomes both prefabs of the apprentice and the backpack's preview.
		var figure = UnityEngine.Headless.Engine.Prefab(() => CustomizationScene.Apprentice(null));
		home.apprentice = Apprentice(figure);
		var hud = Hud();
		// Interface takes the HUD for its arrow and the actions object for the room buttons, so
		// Hud must run first.
		home.ui = Interface(hud, home.actions);
		home.ui.inventoryScreen = Backpack(home.ui, figure);
		// The action bar hangs 2.5 units above the apprentice. Warnings places its display 3 units
		// above.
		home.apprentice.actionBar = Bar("ActionProgress", home.apprentice.transform, new Vector3(0, 2.5f, 0));
		home.apprentice.attributeWarning = Warnings(home.apprentice.transform);
		return home;
	}

	// The spells and the foods, kept across scenes under the GeneralManager (deleting the game destroys it).
	static KitchenFoodManager GameManagers()
	{
		// When a GeneralManager already exists, the kitchen manager is taken from
		// KitchenFoodManager.instance and nothing new is built.
		if (GeneralManager.instance != null)
			return KitchenFoodManager.instance;
		var general = Scenes.Object("GeneralManager").AddComponent<GeneralManager>();
		var spells = Scenes.Object("SpellManager", general.transform).AddComponent<SpellManager>();
		// Scenes.Data is given a resource path and a selector. Here each SpellData yields its
		// spell.
		spells.spells = Scenes.Data<SpellData, SpellDetails>("Data/Spells", d => d.spell);
		var kitchen = Scenes.Object("KitchenFoodManager", general.transform).AddComponent<KitchenFoodManager>();
		kitchen.tamagotchiAllFoodList = Scenes.Data<FoodData, FoodDetails>("Data/Foods", d => d.food);
		// The owned-food list starts empty.
		kitchen.tamagotchiMyFoodList = new List<FridgeFood>();
		// Data/Foods is read twice, once for the full food list and once for identifier and
		// thumbnail pairs, so both lists come from the same assets.
		kitchen.foodReferences = Scenes.Data<FoodData, KitchenFoodManager.FoodReference>("Data/Foods",
			d => new KitchenFoodManager.FoodReference { identifier = d.food.foodIdentifier, foodImage = d.food.m_storeThumb });
		return kitchen;
	}

	// The managers that keep themselves across scenes; a scene reached from another finds them there.
	static GameObject Managers()
	{
		// Each persistent manager is created only when none is present. The tutorial manager is
		// looked up with FindObjectOfType, while the others are checked through their instance
		// field.
		if (ScreenEffectManager.instance == null)
		{
			var effects = Scenes.Object("ScreenEffectManager").AddComponent<ScreenEffectManager>();
			effects.fog = Scenes.Inactive(Scenes.Sprite("Fog", effects.transform, "nevoa").gameObject);
		}
		if (Object.FindObjectOfType<TutorialMasterManager>() == null)
			Tutorial.Manager();
		if (SpellSceneSetter.instance == null)
			Scenes.Object("SpellSceneSetter").AddComponent<SpellSceneSetter>();
		if (InterfaceButtonManager.instance == null)
		{
			var indicator = Scenes.Object("InterfaceButtonManager").AddComponent<InterfaceButtonManager>();
			indicator.buttonDisplay = Scenes.Sprite("SceneIndicator", indicator.transform);
			indicator.mainRoom = Scenes.Sprite("icone_sala");
			indicator.room = Scenes.Sprite("icone_quarto");
			indicator.bathroom = Scenes.Sprite("icone_banheiro");
			indicator.kitchen = Scenes.Sprite("icone_cozinha");
			indicator.library = Scenes.Sprite("icone_biblioteca");
			indicator.store = Scenes.Sprite("icone_loja");
			indicator.garden = Scenes.Sprite("icone_jardim");
		}
		// If a GameActionsController exists, its object is returned early and the rest is skipped,
		// so the action lists are built only with a new controller.
		if (GameActionsController.instance != null)
			return GameActionsController.instance.gameObject;

		var actions = Scenes.Object("GameActionsController").AddComponent<GameActionsController>();
		actions.automaticActions = new List<TamagotchiAutomaticAction>
		{
			new TamagotchiAutomaticAction
			{
				// Every interval of 20, the apprentice loses 1 energy, 1 hygiene and 1 happiness
				// and gains 1 mana. The pet loses 1 energy, 1 happiness and 1 mana.
				timeInterval = 20f,
				attributesModifier = new AttributesModifier { energyModifier = -1, hygieneModifier = -1, happinessModifier = -1, manaModifier = 1 },
				petAttributesModifier = new AttributesModifier { energyModifier = -1, happinessModifier = -1, manaModifier = -1 },
			}
		};
		// The forced sleep covers the same hours as the lobby's sleep window and carries an energy
		// modifier of 100.
		var sleep = new ForcedAction
		{
			action = ExecutableActions.SLEEP,
			animationToExecute = TamagotchiController.TamagotchiAnimationState.SLEEP,
			startTime = new HourTime { hour = Scenes.SleepStartHour },
			endTime = new HourTime { hour = Scenes.SleepEndHour },
			attributesModifier = new AttributesModifier { energyModifier = 100 },
			enable = true,
		};
		UnityEngine.Headless.JsonAsset.Defaults(sleep, 0);
		actions.forcedActions = new List<ForcedAction> { sleep };
		// Each room's simple actions come from its own folder. For example, the yard reads
		// "Data/Actions/Yard".
		actions.tamagotchiYardActions = Actions("Yard");
		actions.tamagotchiRoomActions = Actions("Room");
		actions.tamagotchiBathroomActions = Actions("Bathroom");
		actions.tamagotchiKitchenActions = Actions("Kitchen");
		return actions.gameObject;
	}

	static List<TamagotchiSimpleAction> Actions(string room)
	{
		return Scenes.Data<ActionData, TamagotchiSimpleAction>("Data/Actions/" + room, d => d.action);
	}

	// The apprentice: tapping it pokes it; its figure is the prefab it spawns.
	static TamagotchiController Apprentice(GameObject figure)
	{
		var g = Scenes.Object("Tamagotchi");
		var apprentice = g.AddComponent<TamagotchiController>();
		// The collider is what lets the SpriteButton be tapped. Poke is sent to the object itself.
		g.AddComponent<BoxCollider>();
		var poke = g.AddComponent<SpriteButton>();
		poke.targetObject = g;
		poke.messageName = "Poke";
		// Both genders use the same figure. Its BodyPartsManager holds the bodies of both.
		apprentice.femalePrefab = apprentice.malePrefab = figure;
		apprentice.stageSize = Vector3.one;
		apprentice.sleepPosition = Scenes.Object("SleepPosition", null, new Vector3(2, -1, 0)).transform;
		apprentice.levelUpInfo = new List<LevelUpValues>();
		// Ten entries, levels 0 to 9. maxExperience grows by 50 per level: level 0 needs 100,
		// level 3 needs 250, and level 9 needs 550.
		for (int level = 0; level < 10; level++)
			apprentice.levelUpInfo.Add(new LevelUpValues { maxExperience = 100 + 50 * level, attributes = new AttributesModifier(), itens = new List<TamagotchiItem>() });
		// Items are added by index: an XP_HALF_UP at level 1, a blue hair dye at level 3 and a red
		// pad at level 5.
		apprentice.levelUpInfo[1].itens.Add(new TamagotchiItem { myType = TamagotchiItem.ItemType.XP_HALF_UP, quantity = 1 });
		apprentice.levelUpInfo[3].itens.Add(new TamagotchiItem { myType = TamagotchiItem.ItemType.HAIR_DYE_BLUE, quantity = 1 });
		apprentice.levelUpInfo[5].itens.Add(new TamagotchiItem { myType = TamagotchiItem.ItemType.PAD_RED, quantity = 1 });
		// Ranks are listed by ascending minLevel: apprentice from 0, adept from 5, wizard from 10
		// and archwizard from 20. Male and female titles differ from adept on.
		apprentice.rankUpValues = new List<RankUpValues>
		{
			new RankUpValues { rank = Rank.APPRENTICE, maleName = "Aprendiz", femaleName = "Aprendiz", minLevel = 0 },
			new RankUpValues { rank = Rank.ADEPT, maleName = "Adepto", femaleName = "Adepta", minLevel = 5 },
			new RankUpValues { rank = Rank.WIZARD, maleName = "Mago", femaleName = "Maga", minLevel = 10 },
			new RankUpValues { rank = Rank.ARCHWIZARD, maleName = "Arquimago", femaleName = "Arquimaga", minLevel = 20 },
		};
		return apprentice;
	}

	// The icons over the apprentice of the attributes that run low.
	static GameObject Warnings(Transform parent)
	{
		var display = Scenes.Object("AttributeWarning", parent, new Vector3(0, 3, 0)).AddComponent<AttributeWarningDisplay>();
		var icon = Scenes.Object("Warning", display.transform);
		icon.AddComponent<MeshRenderer>();
		// The icon template's blank collection names the four attribute-down sprites. The icon is
		// kept inactive as the warning prefab.
		icon.AddComponent<tk2dSprite>().collection = tk2dSpriteCollectionData.Blank("down_energ", "down_feli", "down_higi", "down_mana");
		display.warningPrefab = Scenes.Inactive(icon);
		// Four scales, from 1 down to 0.7 in steps of 0.1.
		display.warningScales = new List<float> { 1f, 0.9f, 0.8f, 0.7f };
		return Scenes.Inactive(display.gameObject);
	}

	static tk2dUIProgressBar Bar(string name, Transform parent, Vector3 position)
	{
		// The bar drives the clipped sprite on its Fill child, which also carries a MeshRenderer.
		var bar = Scenes.Object(name, parent, position).AddComponent<tk2dUIProgressBar>();
		var fill = Scenes.Object("Fill", bar.transform);
		fill.AddComponent<MeshRenderer>();
		bar.clippedSpriteBar = fill.AddComponent<tk2dClippedSprite>();
		return bar;
	}

	// The top of the screen: the bottles, the experience, the coins, the name, level and rank, the clock, and the action bar.
	static TamagotchiHUDController Hud()
	{
		var hud = Scenes.Object("HUD").AddComponent<TamagotchiHUDController>();
		var t = hud.transform;
		// The four attribute bars form a row at y = 4, with x running from -6 to -3. The
		// experience bar sits centred, higher, at y = 4.5.
		hud.energyBar = Bar("EnergyBar", t, new Vector3(-6, 4, 0));
		hud.manaBar = Bar("ManaBar", t, new Vector3(-5, 4, 0));
		hud.hygieneBar = Bar("HygieneBar", t, new Vector3(-4, 4, 0));
		hud.happinessBar = Bar("HappinessBar", t, new Vector3(-3, 4, 0));
		hud.experienceBar = Bar("ExperienceBar", t, new Vector3(0, 4.5f, 0));
		hud.experienceBarEffect = Scenes.Object("ExperienceEffect", t).AddComponent<ParticleSystem>();
		hud.newSpellAvailableEffect = Scenes.Object("NewSpellEffect", t).AddComponent<ParticleSystem>();
		hud.curBg = Scenes.Sprite("ClockBackground", t, "relogio_fundo");
		hud.timeText = Scenes.Text("Clock", t);
		hud.goldCoinsText = Scenes.Text("Gold", t);
		hud.silverCoinsText = Scenes.Text("Silver", t);
		hud.bronzeCoinsText = Scenes.Text("Bronze", t);
		hud.charName = Scenes.Text("Name", t);
		hud.levelText = Scenes.Text("Level", t);
		hud.category = Scenes.Text("Rank", t);
		hud.energyText = "Energia: cai com o tempo e volta com comida e sono.";
		hud.manaText = "Mana: gasta nos feitiços, volta aos poucos.";
		hud.higyeneText = "Higiene: banho e dentes escovados.";
		hud.happinessText = "Felicidade: brinque com o aprendiz.";
		// Set by field name, like the other fields here that are not assigned directly. The effect
		// starts inactive.
		Scenes.Set(hud, "sleepingParticleEffect", Scenes.Inactive(Scenes.Object("SleepingParticles", t)));
		// The action bar object sits at y = -6. The ActionBarUp marker at y = -3 is its final
		// position.
		hud.actionBar = Scenes.Object("ActionBar", t, new Vector3(0, -6, 0));
		hud.finalPosition = Scenes.Object("ActionBarUp", t, new Vector3(0, -3, 0)).transform;
		Tutorial.Trigger(Scenes.Button("ActionButton", t, hud.gameObject, "ToggleActionBar"), "action_bar");
		// The balloon prefab is only a sprite renderer with an empty Text child.
		hud.bottleBalloonPrefab = Scenes.Prefab("BottleBalloon", g => { g.AddComponent<SpriteRenderer>(); Scenes.Text("Text", g.transform); });
		hud.textEffectPrefab = Scenes.Prefab("TextEffect", g =>
		{
			g.AddComponent<TextMesh>();
			var fade = g.AddComponent<TextMeshFade>();
			fade.bg = Scenes.Inactive(Scenes.Sprite("Background", g.transform, "texto_fundo").gameObject);
			fade.statusUp = Scenes.Inactive(Scenes.Sprite("Up", g.transform, "seta_cima").gameObject);
			fade.statusDown = Scenes.Inactive(Scenes.Sprite("Down", g.transform, "seta_baixo").gameObject);
		});
		return hud;
	}

	// The interface: its buttons, the screens and popups it opens, the room selector and the backpack.
	static InterfaceController Interface(TamagotchiHUDController hud, GameObject actions)
	{
		var ui = Scenes.Object("Interface").AddComponent<InterfaceController>();
		var t = ui.transform;
		var target = ui.gameObject;
		// The click blocker starts inactive.
		ui.gameAreaClickBlocker = Scenes.Inactive(Scenes.Object("ClickBlocker", t));
		ui.actionScreenSpawnPos = Scenes.Object("ActionScreenPosition", t, new Vector3(0, -4, -1)).transform;
		ui.normalScreenSpawnPos = Scenes.Object("ScreenPosition", t, new Vector3(0, 0, -5)).transform;
		// The arrow is the HUD's action bar object itself, so both hold the same object.
		ui.arrow = hud.actionBar;
		ui.flashEffect = Scenes.Sprite("Flash", t, "branco");
		// The flash starts white and fully transparent.
		ui.flashEffect.color = new Color(1, 1, 1, 0);
		// The button is tagged "inventory" for the tutorial. Its NewButton switches between the
		// "mochila_nova" and "mochila" sprites.
		var inventoryButton = Tutorial.Trigger(Scenes.Button("InventoryButton", t, target, "ToggleInventory"), "inventory").gameObject.AddComponent<NewButton>();
		inventoryButton.newSprite = Scenes.Sprite("mochila_nova");
		inventoryButton.oldSprite = Scenes.Sprite("mochila");
		Scenes.Set(ui, "inventoryButton", inventoryButton);
		Scenes.Button("ConfigButton", t, target, "Configurations");
		Tutorial.Trigger(Scenes.Button("CameraButton", t, target, "Screenshot"), "camera");
		Scenes.Button("HelpButton", t, target, "HelpScreen");
		ui.helpScreen = Scenes.Inactive(Scenes.Sprite("Help", t, "ajuda").gameObject);
		Scenes.SpriteButton("Close", ui.helpScreen.transform, target, "DisableHelpScreen");

		ui.warningPopUp = Scenes.Prefab("WarningPopUp", g =>
		{
			g.AddComponent<SpriteRenderer>();
			Scenes.Text("Text", g.transform);
			// The popup buttons are created with null targets.
			Scenes.SpriteButton("OkButton", g.transform, null, "Close");
		});
		ui.yesNoPopUp = Scenes.Prefab("YesNoPopUp", g =>
		{
			g.AddComponent<SpriteRenderer>();
			Scenes.Text("Text", g.transform);
			Scenes.SpriteButton("YesButton", g.transform, null, "YesMessage");
			Scenes.SpriteButton("NoButton", g.transform, null, "Close");
		});
		ui.configScreen = Scenes.Prefab("ConfigScreen", g =>
		{
			var config = g.AddComponent<ConfigScreen>();
			config.musicSlider = Scenes.Object("Music", g.transform).AddComponent<tk2dUIScrollbar>();
			config.sfxSlider = Scenes.Object("Effects", g.transform).AddComponent<tk2dUIScrollbar>();
			Scenes.SpriteButton("Close", g.transform, null, "Close");
			Scenes.SpriteButton("Credits", g.transform, null, "CreditsScreen");
			Scenes.SpriteButton("DeleteGame", g.transform, null, "DeleteGame");
		});
		ui.creditsScreen = Scenes.Prefab("CreditsScreen", g =>
		{
			Scenes.Text("Text", g.transform, "O aprendiz de feiticeiro");
			Scenes.SpriteButton("Close", g.transform, null, "Close");
		});

		// Only the game-select menu gets the minigame picker. The room, bathroom and garden menus
		// create their own action buttons. The others keep the button prefab inactive, and the
		// kitchen and library add their own button.
		ui.gameSelectScreen = ActionMenu("GameSelect", false, MinigamePicker);
		ui.roomActionScreen = ActionMenu("RoomActions", true);
		ui.bathroomActionScreen = ActionMenu("BathroomActions", true);
		ui.gardenActionScreen = ActionMenu("GardenActions", true);
		ui.storeActionScreen = ActionMenu("StoreActions", false);
		ui.kitchenActionScreen = ActionMenu("KitchenActions", false, s =>
			s.GetComponent<ScreenButtons>().freezerButton = Tutorial.Trigger(Scenes.Button("Fridge", s.transform, null, "Frezeer"), "fridge"));
		ui.libraryActionScreen = ActionMenu("LibraryActions", false, s =>
			Tutorial.Trigger(Scenes.Button("Book", s.transform, null, "LearnSpellScreen"), "book").gameObject.AddComponent<SetTargetAsInterfaceController>());

		// The selector starts at y = -5. Its markers are -5 and -3 normally, and -4 and -2 when
		// the action bar is open, one unit higher.
		var select = Scenes.Object("SceneSelect", t, new Vector3(0, -5, 0)).AddComponent<SceneSelectScroll>();
		ui.sceneSelect = select.gameObject;
		Tutorial.Trigger(Scenes.Button("Places", t, select.gameObject, "Animate"), "places");
		select.initialPos = Scenes.Object("Down", t, new Vector3(0, -5, 0)).transform;
		select.finalPos = Scenes.Object("Up", t, new Vector3(0, -3, 0)).transform;
		select.initialPosWithActionBarToggled = Scenes.Object("DownOverActions", t, new Vector3(0, -4, 0)).transform;
		select.finalPosWithActionBarToggled = Scenes.Object("UpOverActions", t, new Vector3(0, -2, 0)).transform;
		// The room buttons target the GameActionsController object, the same one the living-room
		// doors use.
		select.mainRoomButton = Scenes.SpriteButton("MainRoomButton", select.transform, actions, "MoveToMainRoom");
		select.roomButton = Tutorial.Trigger(Scenes.SpriteButton("RoomButton", select.transform, actions, "MoveToRoom"), "room");
		select.bathroomButton = Tutorial.Trigger(Scenes.SpriteButton("BathroomButton", select.transform, actions, "MoveToBathroom"), "bathroom");
		select.kitchenButton = Tutorial.Trigger(Scenes.SpriteButton("KitchenButton", select.transform, actions, "MoveToKitchen"), "kitchen");
		select.libraryButton = Tutorial.Trigger(Scenes.SpriteButton("LibraryButton", select.transform, actions, "MoveToLibrary"), "library");
		// Each room button gets an inactive Marker child. The field names are used as they stand.
		select.mainRoomMaker = Marker(select.mainRoomButton);
		select.roomMaker = Marker(select.roomButton);
		select.bathroomMaker = Marker(select.bathroomButton);
		select.kitchenMaker = Marker(select.kitchenButton);
		select.libraryMarker = Marker(select.libraryButton);
		return ui;
	}

	// The backpack: pages of item slots in the catalogue's order, the buttons to the album, the store and the adventure,
	// the dye screens with their preview of the apprentice, the door and the glow.
	static GameObject Backpack(InterfaceController ui, GameObject figure)
	{
		var inventory = Scenes.Object("Inventory", ui.transform).AddComponent<Inventory>();
		var t = inventory.transform;
		var g = inventory.gameObject;
		// Seven type-name fragments, in this order, are handed to the Inventory.
		inventory.orderTypesTextContains = new[] { "wand", "pad", "hair_dye", "skin_dye", "shirt_dye", "restore", "xp_" };
		inventory.itemReferences = Scenes.Data<ItemData, ItemRef>("Data/Items", d => d.item);
		inventory.parentDisplays = Scenes.Object("Displays", t).transform;
		// Six slots, Slot1 to Slot6, sit under Displays. Each sends UseItem to the inventory with
		// sendGameObject set.
		for (int i = 1; i <= 6; i++)
		{
			var slot = Scenes.SpriteButton("Slot" + i, inventory.parentDisplays, g, "UseItem");
			slot.sendGameObject = true;
			var display = slot.gameObject.AddComponent<ItemDisplay>();
			display.myRenderer = slot.GetComponent<SpriteRenderer>();
			display.textDisplay = Scenes.Text("Quantity", slot.transform).gameObject;
		}
		inventory.nextButton = Scenes.SpriteButton("Next", t, g, "NextPage").gameObject;
		inventory.prevButton = Scenes.SpriteButton("Previous", t, g, "PreviousPage").gameObject;
		inventory.positionTamagotchiDisplay = Scenes.Object("Preview", t).transform;
		// The preview uses the BodyPartsManager of the same figure the apprentice is given.
		inventory.prefabTamagotchiDisplay = figure.GetComponent<BodyPartsManager>();
		// The album and store buttons are made by Marked, tagged for the tutorial, and stored as
		// their NewButton. The adventure button is not tagged.
		Scenes.Set(inventory, "albumButton", Tutorial.Trigger(Marked("AlbumButton", t, g, "OpenAlbum").GetComponent<SpriteButton>(), "album").GetComponent<NewButton>());
		Scenes.Set(inventory, "storeButton", Tutorial.Trigger(Marked("StoreButton", t, g, "OpenStore").GetComponent<SpriteButton>(), "store").GetComponent<NewButton>());
		var adventure = Marked("AdventureButton", t, g, "OpenAdventure");
		Scenes.Set(inventory, "adventureButton", adventure);
		// There are two glows: one on the backpack and one on the adventure button.
		Scenes.Set(inventory, "inventoryGlow", Glow(t));
		Scenes.Set(inventory, "adventureGlow", Glow(adventure.transform));
		// All three dye screens are HairChanging components and differ only in the flag their
		// lambda sets.
		inventory.hairChange = Dye("HairChange", t, dye => dye.isHair = true);
		inventory.skinChange = Dye("SkinChange", t, dye => dye.isSkin = true);
		inventory.shirtChange = Dye("ShirtChange", t, dye => dye.isShirt = true);
		inventory.inventoryDoor = Scenes.Sprite("Door", t, "porta_mochila").gameObject.AddComponent<Animator>();
		inventory.inventoryTag = "inventario";
		// Close sends ToggleInventory to the interface, the same message the inventory button
		// sends.
		Scenes.Button("Close", t, ui.gameObject, "ToggleInventory");
		return g;
	}

	// A button marked as new until what it opens has been opened once.
	static NewButton Marked(string name, Transform parent, GameObject target, string message)
	{
		var button = Scenes.SpriteButton(name, parent, target, message).gameObject.AddComponent<NewButton>();
		// The sprites are the name with "_novo" for new and the bare name for old. For example,
		// "AlbumButton" uses "AlbumButton_novo" and "AlbumButton".
		button.newSprite = Scenes.Sprite(name + "_novo");
		button.oldSprite = Scenes.Sprite(name);
		return button;
	}

	static ParticleIgniter Glow(Transform parent)
	{
		var glow = Scenes.Object("Glow", parent).AddComponent<ParticleIgniter>();
		// The ParticleSystem sits on the same object as the ParticleIgniter.
		glow.gameObject.AddComponent<ParticleSystem>();
		return glow;
	}

	// A dye's screen: the colour of a single-colour dye, or swatches to choose from for a multi-colour one.
	static GameObject Dye(string name, Transform parent, System.Action<HairChanging> kind)
	{
		var dye = Scenes.Object(name, parent).AddComponent<HairChanging>();
		// The lambda runs right after the component is added and sets exactly one of isHair,
		// isSkin or isShirt.
		kind(dye);
		dye.bgNormal = Scenes.Sprite("Background", dye.transform, "fundo_tinta").gameObject;
		dye.bgMulticolor = Scenes.Sprite("MulticolorBackground", dye.transform, "fundo_tinta_arco_iris").gameObject;
		dye.uniqueColorSprite = Scenes.Object("Color", dye.transform).AddComponent<tk2dSprite>();
		dye.ref_popup_YesNo_position = Scenes.Object("PopupPosition", dye.transform).transform;
		var buttons = Scenes.Object("Buttons", dye.transform);
		// Five fixed swatches. Each has a null target and sends SetColor with sendSelf set.
		var colors = new[] { new Color(1f, 0.55f, 0.1f), new Color(0.2f, 0.4f, 1f), new Color(0.85f, 0.1f, 0.1f), new Color(0.2f, 0.7f, 0.3f), new Color(0.6f, 0.2f, 0.7f) };
		for (int i = 0; i < colors.Length; i++)
		{
			var swatch = Scenes.Button("Color" + i, buttons.transform, null, "SetColor");
			swatch.sendSelf = true;
			swatch.gameObject.AddComponent<tk2dSprite>().color = colors[i];
		}
		Scenes.Button("Cancel", dye.transform, dye.gameObject, "ClosePopupsAndCancelChanging");
		// Every dye screen starts inactive.
		return Scenes.Inactive(dye.gameObject);
	}

	// The minigame picker: two cards a page, each locked below its level, each starting its game through the
	// GameActionsController with the game's action.
	static void MinigamePicker(GameObject menu)
	{
		var picker = Scenes.Object("Minigames", menu.transform).AddComponent<YardMinigameButtonManager>();
		picker.firstDisplayPos = Scenes.Object("FirstPosition", picker.transform, new Vector3(-1.5f, 0, 0)).transform;
		picker.secondDisplayPos = Scenes.Object("SecondPosition", picker.transform, new Vector3(1.5f, 0, 0)).transform;
		picker.previousButton = Scenes.Button("Previous", picker.transform, picker.gameObject, "Previous").gameObject;
		picker.nextButton = Scenes.Button("Next", picker.transform, picker.gameObject, "Next").gameObject;
		var buttons = menu.GetComponent<ScreenButtons>();
		// Each entry gives a card's name, its action and the message it sends.
		var games = new[] { ("BroomCard", ExecutableActions.BROOMGAME, "BroomGame"), ("HoppingCard", ExecutableActions.HOPPINGGAME, "HoppingGame"),
			("JoKenSpellCard", ExecutableActions.JOKENPOGAME, "JoKenPoGame"), ("SpellMemoryCard", ExecutableActions.SPELLMEMORYGAME, "SpellMemoryGame"),
			("WhackamouseCard", ExecutableActions.WHACKAMOUSEGAME, "WhackamouseGame"), ("SpellReflectionCard", ExecutableActions.SPELLREFLECTIONGAME, "SpellReflectionGame") };
		foreach (var (name, action, message) in games)
		{
			var card = Scenes.Button(name, picker.transform, null, message);
			// Only the broom card is a tutorial trigger.
			if (action == ExecutableActions.BROOMGAME)
				Tutorial.Trigger(card, "broom");
			card.sendAction = true;
			card.actionToExecute = action;
			// First throws InvalidOperationException if no yard ActionData has this action, so
			// each of the six actions needs an entry under Data/Actions/Yard. Its required level
			// is cast to int for the lock.
			var required = Resources.LoadAll<ActionData>("Data/Actions/Yard").First(a => a.action.action == action).action.attributesRequired;
			var lockOverlay = Scenes.Sprite("Lock", card.transform, "cadeado").gameObject.AddComponent<BlockMinigamesBehaviour>();
			lockOverlay.levelRequired = (int)required.level;
			lockOverlay.textLevel = Scenes.Text("Level", lockOverlay.transform);
			// Every card starts at the same local position, (0, 0, 3).
			card.transform.localPosition = new Vector3(0, 0, 3);
			picker.minigames.Add(card.gameObject);
			// Each card goes both into the picker's minigames and into the menu's ScreenButtons
			// list.
			buttons.myButtons.Add(card.gameObject);
		}
	}

	static GameObject Marker(SpriteButton button)
	{
		return Scenes.Inactive(Scenes.Sprite("Marker", button.transform, "marcador").gameObject);
	}

	/// <summary>An action menu of the action bar: a button for each of the scene's actions when it creates them, and a
	/// button for each learnt spell, each with its cooldown shown over it.</summary>
	public static GameObject ActionMenu(string name, bool createButtons, System.Action<GameObject> build = null)
	{
		return Scenes.Prefab(name, s =>
		{
			var buttons = s.AddComponent<ScreenButtons>();
			// One flag sets both whether buttons are created and whether they are positioned.
			buttons.createButtons = buttons.positionButtons = createButtons;
			buttons.maxCols = 3;
			buttons.widthOffset = 0.2f;
			// The buttons start at the menu's own origin.
			buttons.buttonsStartPosition = s.transform;
			buttons.buttonPrefab = Tutorial.Trigger(ActionButton("ActionButton", s.transform, "SimpleAction").GetComponent<tk2dButton>(), "action").gameObject;
			// A menu that does not create buttons keeps its prefab inactive.
			if (!createButtons)
				buttons.buttonPrefab.SetActive(false);
			Scenes.Button("Close", s.transform, null, "Close");
			// The spell row sits 1.5 units above the menu, in four columns.
			var spells = Scenes.Object("Spells", s.transform, new Vector3(0, 1.5f, 0)).AddComponent<SpellUseScreen>();
			spells.buttonPrefab = Tutorial.Trigger(ActionButton("SpellButton", spells.transform, "SetSpell").GetComponent<tk2dButton>(), "cast").gameObject;
			spells.buttonsStartPosition = spells.transform;
			spells.maxCols = 4;
			spells.widthOffset = 0.2f;
			spells.heightOffset = 0.2f;
			buttons.spellButtons = spells;
			// build runs last, after ScreenButtons exists, so the kitchen callback can fetch it
			// with GetComponent.
			if (build != null)
				build(s);
		});
	}

	static GameObject ActionButton(string name, Transform parent, string message)
	{
		var button = Scenes.Button(name, parent, null, message);
		Scenes.Text("Label", button.transform);
		// The cooldown overlay is a clipped sprite with a CooldownFeedback and a MeshRenderer,
		// over the button's Label text.
		var cooldown = Scenes.Object("Cooldown", button.transform);
		cooldown.AddComponent<MeshRenderer>();
		cooldown.AddComponent<tk2dClippedSprite>();
		cooldown.AddComponent<CooldownFeedback>();
		return button.gameObject;
	}
}
