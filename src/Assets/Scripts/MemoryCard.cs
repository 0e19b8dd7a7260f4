/*
 * Keeps the game's save state in one in-memory Data record and writes it to Unity PlayerPrefs as
 * comma-separated fields, with '|' between list entries. Scene managers hand live objects to the
 * Set methods. These copy the objects into Data and raise a per-section flag when something
 * changed. SaveData then writes each flagged section through its Save method, which lowers the
 * flag. Reading runs the other way: Get methods fill an empty section from PlayerPrefs through its
 * Load method, then rebuild live objects through the managers' lookups. Public entry points reach
 * the single instance through Get(), which creates it on first use, but many static helpers read
 * the instance field directly and need that call to have happened already.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Only Get() builds this class, because the constructor is private; the single instance is kept in
/// the static field.
/// </summary>
[Serializable]
public class MemoryCard : System.Object {

	/// <summary>
	/// PlayerPrefs key for the backpack string; every other section passes its key as a literal
	/// inside its own Load and Save methods.
	/// </summary>
	private const string playerprefs_backpack = "Backpack";

	/// <summary>
	/// In-memory mirror of everything saved. Almost every section field is followed by a bool flag
	/// that the section's Set method raises and its Save method lowers, and SaveData writes only
	/// the sections whose flag is raised.
	/// </summary>
	[Serializable]
	public class Data
	{
		/// <summary>
		/// SaveAttributes writes this as seven comma fields in the order energy, mana, hygiene,
		/// happyness, level, experience, cash, which is not the declaration order, so
		/// SaveAttributes and LoadAttributes must change together.
		/// </summary>
		[Serializable]
		public class Attributes
		{
			public float energy;
			public float mana;
			public float hygiene;
			public float happyness;
			public float experience;
			public int cash;
			public int level;

			/// <summary>
			/// SetAttributes sets this to true whenever it copies new values in; it is not written
			/// to PlayerPrefs.
			/// </summary>
			public bool edited;
		}

		/// <summary>
		/// Saved as ten comma fields with the character name first and the six colors as hex text;
		/// because the name comes first, SplitWithName can rejoin a name that itself holds commas.
		/// </summary>
		[Serializable]
		public class Customization
		{
			public string characterName;
			public bool isMale;
			public Color hairColor;
			public Color skinColor;
			public Color shirtColor;

			/// <summary>
			/// Filled only when SetCustomization first creates this record, so later edits to the
			/// live colors leave these untouched.
			/// </summary>
			public Color originalHair;
			public Color originalSkin;
			public Color originalShirt;

			public string dress;
			public string wand;
		}

		/// <summary>
		/// Saved as nine comma fields in declaration order, with currentForm written as its integer
		/// value and each bool as "True" or "False".
		/// </summary>
		[Serializable]
		public class Status
		{
			public bool isBusy;
			public bool isForcedAction;
			public bool isInSleepTime;
			public bool isExecutingSimpleAction;
			public bool isStudying;
			public Forms currentForm;
			public float currentActionTime;
			public bool callSpellOnActionEnd;
			public string spellMethodName;
		}

		/// <summary>
		/// Stored as "actionCode,cooldown", for example "4,2.5"; used for the current action and
		/// for every room's action list.
		/// </summary>
		[Serializable]
		public class ActionSave
		{
			public ExecutableActions action;
			public float currentCooldown;
		}

		/// <summary>
		/// Saved as seven fields in the order spell, enabled, cooldown, recentlyEnabled,
		/// showNewSpellBarEffect, showNewSpellButtonEffect, timeStudied, which is not the
		/// declaration order.
		/// </summary>
		[Serializable]
		public class SpellSave
		{
			public Spell spell;
			public bool enabled;
			public bool recentlyEnabled;
			public bool showNewSpellBarEffect;
			public bool showNewSpellButtonEffect;
			public float timeStudied;
			public float cooldown;
		}

		/// <summary>
		/// Stored as "foodCode,quantity" inside the '|'-separated fridge string.
		/// </summary>
		[Serializable]
		public class FridgeSave
		{
			public FoodIdentifier food;
			public int quantity;
		}

		/// <summary>
		/// Stored as "foodCode,cooldown"; the cooldown mirrors FoodDetails.currentReplenishTime.
		/// </summary>
		[Serializable]
		public class FoodSave
		{
			public FoodIdentifier food;
			public float cooldown;
		}

		/// <summary>
		/// Stored as "itemCode,quantity,isBeingUsed" inside the '|'-separated backpack string.
		/// </summary>
		[Serializable]
		public class ItemSave
		{
			public TamagotchiItem.ItemType item;
			public int quantity;
			public bool isBeingUsed;

			/// <summary>
			/// Required because another constructor is declared; StringToItemSave and the object
			/// initializers in this file use this one.
			/// </summary>
			public ItemSave() { }

			/// <summary>
			/// Copies the three saved values from a live item; SaveBackpack builds one of these per
			/// carried item just before turning it into text.
			/// </summary>
			public ItemSave(TamagotchiItem itemReference)
			{
				item = itemReference.myType;
				quantity = itemReference.quantity;
				isBeingUsed = itemReference.isUsing;
			}

			public static MemoryCard.Data.ItemSave FromString(string formatedString)
			{
				MemoryCard.Data.ItemSave itemSave = new MemoryCard.Data.ItemSave();

				return itemSave;
			}

			public override string ToString()
			{
				string itemString = string.Empty;

				return itemString;
			}
		}

		public Attributes attributes;
		public bool attribSave;
		public Customization customization;
		public bool customizationSave;
		public Status status;
		public bool statusSave;
		public ActionSave currentAction;
		public bool currActionSave;
		public SpellSave currentLearningSpell;
		public bool currLearningSpellSave;
		public List<FridgeSave> fridge;
		public bool fridgeSave;
		public List<FoodSave> allFood;
		public bool allFoodSave;
		/// <summary>
		/// No Set method fills this list. SaveBackpack reads items straight from
		/// TamagotchiController, and LoadBackpack returns its items without storing them here.
		/// </summary>
		public List<ItemSave> backpack;
		public bool backpackSave;
		public List<ActionSave> YardActions;
		public bool yardActionSave;
		public List<ActionSave> RoomActions;
		public bool roomActionSave;
		public List<ActionSave> BathroomActions;
		public bool bathroomActionSave;
		public List<ActionSave> KitchenActions;
		public bool kitchenActionsSave;
		public List<SpellSave> spells;
		public bool spellsSave;
		/// <summary>
		/// SaveCurrentTime and LoadData set this to local time; until one of them runs it holds the
		/// default DateTime.
		/// </summary>
		public DateTime lastLogin;
	}

	#region Iniciate Memory Card
	/// <summary>
	/// Created together with the instance, so every section starts null, and the Get methods treat
	/// null as "not loaded yet" and read PlayerPrefs on demand.
	/// </summary>
	protected MemoryCard.Data data = new MemoryCard.Data();
	/// <summary>
	/// Non-null while an autosave object exists; StartAutosave checks it so it does not create a
	/// second one.
	/// </summary>
	private Autosaver autosaver;

	//singleton needs this but its not so usefull in this context
	protected static MemoryCard instance;

	// private constructor, only instantiates from this class
	private MemoryCard()
	{

	}

	/// <summary>
	/// True once Get() has created the instance, whether or not LoadData found any saved data.
	/// </summary>
	public static bool IsLoaded
	{
		get
		{
			if (instance == null)
				return false;

			return true;
		}
	}
	#endregion

	#region Functions to Call in Scripts
	/// <summary>
	/// When firstSave is true, every section is reset to defaults from Resources assets before
	/// writing. Otherwise the current state of whichever managers exist in the scene is captured.
	/// </summary>
	public static void Save (bool firstSave = false)
	{
		Get ().SaveData (firstSave);
	}

	/// <summary>
	/// Fills every section from PlayerPrefs, but only after a first save has marked that saved data
	/// exists.
	/// </summary>
	public static void Load ()
	{
		Get ().LoadData ();
	}

	/// <summary>
	/// Resets only the in-memory record; the PlayerPrefs keys keep their values, so a later Load
	/// reads the old values back unless a save overwrites them first. This reads the instance field
	/// directly, so Get must have run before.
	/// </summary>
	public static void DeleteData ()
	{
		instance.data = new MemoryCard.Data ();

		if (instance.autosaver != null) {
			// Unity makes a destroyed object compare equal to null, so once the destroy takes
			// effect StartAutosave can create a fresh autosaver even though the field still holds
			// the old reference.
			GameObject.Destroy (instance.autosaver.gameObject);
		}
	}

	/// <summary>
	/// Adds an Autosaver component to a new GameObject; that component's Start then captures the
	/// data record and begins the save timer.
	/// </summary>
	public static void StartAutosave ()
	{
		//start while playing
		if (Get ().autosaver != null) {
			return;
		}

		GameObject autosaverRoutine = new GameObject ("<Autosaver Routine>");
		Get ().autosaver = autosaverRoutine.AddComponent<Autosaver> ();
	}
	#endregion

	#region Generic Functions
	/// <summary>
	/// Creates the single instance lazily. Public entries that go through here may be called first,
	/// while methods that read the instance field directly need an earlier call to this one.
	/// </summary>
	protected static MemoryCard Get()
	{
		// If the singleton was never created, do so
		if (instance == null)
			instance = new MemoryCard ();

		return instance;
	}

	#endregion

	#region Save/Load Functions
	/// <summary>
	/// Only a first save writes the "SavedData" key, so until one has happened this returns without
	/// reading anything and each section keeps its current value. Backpack and pets are not read
	/// here; LoadBackpack and GetPets read them from PlayerPrefs when asked.
	/// </summary>
	private void LoadData ()
	{
		//check if there is any data saved
		if (!PlayerPrefs.HasKey ("SavedData")) {
			return;
		}

		// LoadAttributes falls back to the controller's live attributes when nothing is stored, so
		// TamagotchiController.instance is expected to exist whenever no attributes have been
		// saved yet.
		data.attributes = LoadAttributes ();
		data.customization = LoadCustomization ();
		data.status = LoadStatus ();
		data.currentAction = LoadCurrentAction ();
		data.currentLearningSpell = LoadLearningSpell ();
		data.allFood = LoadAllFoods ();
		data.fridge = LoadFridge ();
		data.spells = LoadSpells ();
		// When their key is absent, LoadYardActions and the other room loaders store default lists
		// on the instance and raise the section flag, so the next save writes those defaults.
		data.YardActions = LoadYardActions ();
		data.RoomActions = LoadRoomActions ();
		data.BathroomActions = LoadBathroomActions ();
		data.KitchenActions = LoadKitchenActions ();
		data.lastLogin = LoadLastLoggedTime ();
	}

	private void SaveData (bool firstSave)
	{
		// First save: marks that saved data exists and seeds every section, so a later LoadData
		// finds a complete set of keys.
		if (firstSave) {
			//save there is saved data
			PlayerPrefs.SetString ("SavedData", "y");

			// Passing null makes SetAttributes read the default attributes asset instead of live
			// values.
			SetAttributes (null);
			SetCustomization (CustomizationManager.instance.myCustomization);
			SetStatus (new TamagotchiBehaviour ());
			// Passing null clears the current action and the learning spell but still raises their
			// flags, so empty strings are written and later loads return null for both.
			SetCurrentAction (null);
			SetLearningSpell (null);

			// The starting fridge contents come from a FridgeData asset. SetFridge merges them
			// into whatever was stored, and the result holds exactly the asset's foods.
			FridgeData content = (FridgeData)Resources.Load ("Data/Fridge/Fridge");
			SetFridge (content.fridge);
			// Passing null makes each of these rebuild its section from every asset under its
			// Resources folder.
			SetAllFood (null);
			SetSpells (null);
			SetYardActions (null);
			SetRoomActions (null);
			SetBathroomActions (null);
			SetKitchenActions (null);


		} else {
			//save current progress
			if (TamagotchiController.instance) {
				// Each block below runs only when its manager singleton exists in the current
				// scene; sections of absent managers keep their last values and flags. Yard and
				// kitchen action lists are not refreshed in this branch.
				SetAttributes (TamagotchiController.instance.myTamagotchiAttributes);
				SetStatus (TamagotchiController.instance.tamagotchiBehaviour);
				SetCurrentAction (TamagotchiController.instance.myCurrentAction);
				SetLearningSpell (TamagotchiController.instance.myCurrentStudy);
			}
			if (KitchenFoodManager.instance) {
				SetAllFood (KitchenFoodManager.instance.tamagotchiAllFoodList);
			}
			if (SpellManager.instance) {
				SetSpells (SpellManager.instance.spells);
			}
			if (GameActionsController.instance) {
				SetRoomActions (GameActionsController.instance.tamagotchiRoomActions);
				SetBathroomActions (GameActionsController.instance.tamagotchiBathroomActions);
			}
			// Pets have no flag; they are written at once, and only in this branch.
			if (PetManager.instance) {
				SavePets (PetManager.instance.ExtractAllData ());
			}
		}

		// Write phase: only sections whose flag is raised reach PlayerPrefs, so a save where
		// little changed writes few keys besides the backpack and the time.
		if (data.attribSave) {
			SaveAttributes (data.attributes);
		}
		if (data.customizationSave) {
			SaveCustomization (data.customization);
		}
		if (data.statusSave) {
			SaveStatus (data.status);
		}
		if (data.currActionSave) {
			SaveCurrentAction (data.currentAction);
		}
		if (data.currLearningSpellSave) {
			SaveLearningSpell (data.currentLearningSpell);
		}
		if (data.allFoodSave) {
			SaveAllFood (data.allFood);
		}
		if (data.fridgeSave) {
			SaveFridge (data.fridge);
		}
		if (data.spellsSave) {
			SaveSpells (data.spells);
		}
		if (data.yardActionSave) {
			SaveYardActions (data.YardActions);
		}
		if (data.roomActionSave) {
			SaveRoomActions (data.RoomActions);
		}
		if (data.bathroomActionSave) {
			SaveBathroomActions (data.BathroomActions);
		}
		if (data.kitchenActionsSave) {
			SaveKitchenActions (data.KitchenActions);
		}

		// The backpack is written on every save, from the controller's current items rather than
		// from data.backpack.
		SaveBackpack (data.backpack);

		// The timestamp is refreshed last, on both save paths.
		SaveCurrentTime ();
	}
	#endregion

	#region Gameplay Related Functions
	/// <summary>
	/// Copies live attributes into data.attributes and raises attribSave only when at least one of
	/// the seven values differs, using exact equality. For example, saved energy 50 against live
	/// energy 49.5 copies all seven values, while an identical set returns with the flag untouched.
	/// </summary>
	private void SetAttributes (TamagotchiAttributes attributes)
	{
		//if it is forced to get back to the zero
		if (attributes == null) {
			AttributeData resource = (AttributeData)Resources.Load ("Data/Apprentice/Attributes");
			attributes = resource.attributes;
		}

		// The first call creates the record and skips the comparison, so it always copies and
		// raises the flag.
		if (data.attributes == null) {
			data.attributes = new MemoryCard.Data.Attributes ();
		} else if(
			data.attributes.energy == attributes.energy && 
			data.attributes.mana == attributes.mana && 
			data.attributes.hygiene == attributes.hygiene && 
			data.attributes.happyness == attributes.happiness && 
			data.attributes.level == attributes.level && 
			data.attributes.experience ==  attributes.experience && 
			data.attributes.cash == attributes.totalCoins)
		{
			return;
		}

		// attribs is the same object as data.attributes, so these assignments change the stored
		// record in place.
		MemoryCard.Data.Attributes attribs = data.attributes;
		attribs.energy = attributes.energy;
		attribs.mana = attributes.mana;
		attribs.hygiene = attributes.hygiene;
		attribs.happyness = attributes.happiness;
		attribs.level = attributes.level;
		attribs.cash = attributes.totalCoins;
		attribs.experience = attributes.experience;
		attribs.edited = true;

		data.attributes = attribs;
		data.attribSave = true;
	}

	/// <summary>
	/// Returns a new TamagotchiAttributes on each call, so changes made to it reach the save only
	/// through a later SetAttributes. This reads the instance field directly.
	/// </summary>
	public static TamagotchiAttributes GetAttributes ()
	{
		if (instance.data.attributes == null) {
			instance.data.attributes = LoadAttributes ();
		}

		MemoryCard.Data.Attributes attributes = instance.data.attributes;
		TamagotchiAttributes attr = new TamagotchiAttributes {
			energy = attributes.energy,
			mana = attributes.mana,
			hygiene = attributes.hygiene,
			happiness = attributes.happyness,
			totalCoins = attributes.cash,
			level = attributes.level,
			experience = attributes.experience,
		};

		return attr;
	}

	/// <summary>
	/// When no attributes string is stored, copies the controller's live values through
	/// SetAttributes, writes them at once and returns that same record. Otherwise it parses seven
	/// comma fields with the invariant culture: "80,40.5,100,70,3,12.25,150" gives energy 80, mana
	/// 40.5, hygiene 100, happyness 70, level 3, experience 12.25, cash 150.
	/// </summary>
	private static MemoryCard.Data.Attributes LoadAttributes ()
	{
		if (!PlayerPrefs.HasKey ("SaveAttributes") || string.IsNullOrEmpty (PlayerPrefs.GetString ("SaveAttributes"))) {
			instance.SetAttributes (TamagotchiController.instance.myTamagotchiAttributes);
			SaveAttributes (instance.data.attributes);
			return instance.data.attributes;
		}

		MemoryCard.Data.Attributes attributes = new MemoryCard.Data.Attributes ();
		try {
			string form = PlayerPrefs.GetString ("SaveAttributes");
			string[] formTable = form.Split (',');

			// A field that fails to parse becomes 0 on its own. A string with fewer than seven
			// fields throws when it is indexed, and the catch below returns an all-zero record.
			if (!float.TryParse (formTable [0], NumberStyles.Float, CultureInfo.InvariantCulture, out attributes.energy)) {
				attributes.energy = 0;
			}
			if (!float.TryParse (formTable [1], NumberStyles.Float, CultureInfo.InvariantCulture, out attributes.mana)) {
				attributes.mana = 0;
			}
			if (!float.TryParse (formTable [2], NumberStyles.Float, CultureInfo.InvariantCulture, out attributes.hygiene)) {
				attributes.hygiene = 0;
			}
			if (!float.TryParse (formTable [3], NumberStyles.Float, CultureInfo.InvariantCulture, out attributes.happyness)) {
				attributes.happyness =0;
			}
			if (!int.TryParse (formTable [4], out attributes.level)) {
				attributes.level = 0;
			}
			if (!float.TryParse (formTable [5], NumberStyles.Float, CultureInfo.InvariantCulture, out attributes.experience)) {
				attributes.experience = 0;
			}
			if (!int.TryParse (formTable [6], out attributes.cash)) {
				attributes.cash = 0;
			}
		} catch (Exception exep) {
			Debug.LogWarning (exep.Message);
			attributes = new MemoryCard.Data.Attributes ();
		}

		return attributes;
	}

	/// <summary>
	/// Throws on null. Floats are written with the invariant culture so the decimal separator is
	/// '.', which keeps it apart from the ',' between fields on devices whose locale uses a decimal
	/// comma.
	/// </summary>
	private static void SaveAttributes (MemoryCard.Data.Attributes attributes)
	{
		if (attributes == null) {
			throw new UnityException ("<MemoryCard Error: No Attributes to be saved.>");
		}

		string attr = attributes.energy.ToString (CultureInfo.InvariantCulture) + "," + attributes.mana.ToString (CultureInfo.InvariantCulture) + "," + attributes.hygiene.ToString (CultureInfo.InvariantCulture) + "," + attributes.happyness.ToString (CultureInfo.InvariantCulture) + "," + attributes.level + "," + attributes.experience.ToString (CultureInfo.InvariantCulture) + "," + attributes.cash;
		PlayerPrefs.SetString ("SaveAttributes", attr);

		// The record now matches PlayerPrefs, so the flag stays lowered until the next change.
		instance.data.attribSave = false;
	}

	/// <summary>
	/// Throws on null. The first call creates the record and also takes the original colors. Later
	/// calls compare seven fields, return early when all of them match, and otherwise copy them and
	/// raise customizationSave. This reads the instance field directly.
	/// </summary>
	public static void SetCustomization (TamagotchiCustomization customization)
	{
		bool needOriginalColors = false;
		if (customization == null) {
			throw new UnityException ("<MemoryCard Error: Trying to set null customization.>");
		}

		if (instance.data.customization == null) {
			instance.data.customization = new MemoryCard.Data.Customization ();
			needOriginalColors = true;
		} else if (
			instance.data.customization.characterName == customization.characterName &&
			instance.data.customization.wand == customization.wand &&
			instance.data.customization.dress == customization.dress &&
			instance.data.customization.isMale == customization.isMale &&
			instance.data.customization.hairColor == customization.hairColor &&
			instance.data.customization.skinColor == customization.skinColor &&
			instance.data.customization.shirtColor == customization.shirtColor)
		{
			return;
		}

		MemoryCard.Data.Customization cust = instance.data.customization;
		cust.characterName = customization.characterName;
		cust.wand = customization.wand;
		cust.dress = customization.dress;
		cust.isMale = customization.isMale;
		cust.hairColor = customization.hairColor;
		cust.skinColor = customization.skinColor;
		cust.shirtColor = customization.shirtColor;

		if (needOriginalColors) {
			cust.originalHair = customization.originalHair;
			cust.originalSkin = customization.originalSkin;
			// Only one original shirt color is kept: the one matching the gender at the moment the
			// record was created.
			cust.originalShirt = cust.isMale ? customization.maleOriginalShirt : customization.femaleOriginalShirt;
		}

		instance.data.customization = cust;
		instance.data.customizationSave = true;
	}

	/// <summary>
	/// Returns null when no instance exists or no customization was ever saved; otherwise it builds
	/// a new TamagotchiCustomization on each call.
	/// </summary>
	public static TamagotchiCustomization GetCustomization ()
	{
		if (instance == null) {
			return null;
		}
		if (instance.data.customization == null) {
			instance.data.customization = LoadCustomization ();
		}

		MemoryCard.Data.Customization customization = instance.data.customization;
		if (customization == null) {
			return null;
		}

		// Both original shirt fields receive the single stored shirt color, since only one was
		// saved.
		TamagotchiCustomization tamaCustomization = new TamagotchiCustomization {
			characterName = customization.characterName,
			wand = customization.wand,
			dress = customization.dress,
			isMale = customization.isMale,
			hairColor = customization.hairColor,
			skinColor = customization.skinColor,
			shirtColor = customization.shirtColor,
			originalSkin = customization.originalSkin,
			originalHair = customization.originalHair,
			maleOriginalShirt = customization.originalShirt,
			femaleOriginalShirt = customization.originalShirt,
		};

		return tamaCustomization;
	}

	// splits a saved line of fieldCount fields whose name, at nameField, may itself hold commas
	private static List<string> SplitWithName (string saved, int nameField, int fieldCount)
	{
		List<string> fields = new List<string> (saved.Split (','));
		// Pieces beyond fieldCount are folded back into the name. For example, "Ann,
		// Jr,oak,robe,..." with fieldCount 10 splits into 11 pieces, and one pass joins "Ann" and
		// " Jr" back into "Ann, Jr". Only the name may hold commas, because every extra piece is
		// merged into it; a line with fewer pieces than fieldCount comes back short.
		while (fields.Count > fieldCount) {
			fields [nameField] += "," + fields [nameField + 1];
			fields.RemoveAt (nameField + 1);
		}
		return fields;
	}

	/// <summary>
	/// Returns null when nothing is stored. There is no try block here, so a stored line with fewer
	/// than ten fields throws from the indexing below.
	/// </summary>
	private static MemoryCard.Data.Customization LoadCustomization ()
	{
		if (!PlayerPrefs.HasKey ("SaveCustomization") || string.IsNullOrEmpty (PlayerPrefs.GetString ("SaveCustomization"))) {
			return null;
		}

		MemoryCard.Data.Customization customization = new MemoryCard.Data.Customization ();
		string form = PlayerPrefs.GetString ("SaveCustomization");
		List<string> formTable = SplitWithName (form, 0, 10);

		customization.characterName = formTable [0];
		customization.wand = formTable [1];
		customization.dress = formTable [2];
		// bool.ToString writes "True", so any other text reads as false.
		customization.isMale = formTable [3]=="True";
		// Colors are read back from the hex text that SaveCustomization writes with ToHex.
		customization.hairColor = formTable [4].ToColor ();
		customization.skinColor = formTable [5].ToColor ();
		customization.shirtColor = formTable [6].ToColor ();
		customization.originalHair = formTable [7].ToColor ();
		customization.originalSkin = formTable [8].ToColor ();
		customization.originalShirt = formTable [9].ToColor ();

		return customization;
	}

	private static void SaveCustomization (MemoryCard.Data.Customization customization)
	{
		// The field order must match LoadCustomization; the name comes first so SplitWithName can
		// recover commas inside it.
		string custom = customization.characterName + "," + customization.wand + "," + customization.dress + "," + customization.isMale.ToString () + "," + customization.hairColor.ToHex () + "," + customization.skinColor.ToHex () + "," + customization.shirtColor.ToHex () + "," + customization.originalHair.ToHex () + "," + customization.originalSkin.ToHex () + "," + customization.originalShirt.ToHex ();

		PlayerPrefs.SetString ("SaveCustomization", custom);
		instance.data.customizationSave = false;
	}

	/// <summary>
	/// Follows the same compare-then-copy pattern as SetAttributes over nine fields. Identical
	/// values return without raising statusSave; any difference copies all nine into the existing
	/// record.
	/// </summary>
	public static void SetStatus (TamagotchiBehaviour status)
	{
		if (instance.data.status == null) {
			instance.data.status = new MemoryCard.Data.Status ();
		} else if (
			instance.data.status.isBusy.Equals (status.isBusy) &&
			instance.data.status.isForcedAction.Equals (status.isForcedAction) &&
			instance.data.status.isInSleepTime.Equals (status.isInSleepTime) &&
			instance.data.status.isExecutingSimpleAction.Equals (status.isExecutingSimpleAction) &&
			instance.data.status.isStudying.Equals (status.isStudying) &&
			instance.data.status.currentForm.Equals (status.currentForm) &&
			instance.data.status.currentActionTime == status.currentActionTime &&
			instance.data.status.callSpellOnActionEnd.Equals (status.callSpellOnActionEnd) &&
			instance.data.status.spellMethodName == status.spellMethodName) {
			return;
		}

		MemoryCard.Data.Status stat = instance.data.status;
		stat.isBusy = status.isBusy;
		stat.isForcedAction = status.isForcedAction;
		stat.isInSleepTime = status.isInSleepTime;
		stat.isExecutingSimpleAction = status.isExecutingSimpleAction;
		stat.isStudying = status.isStudying;
		stat.currentForm = status.currentForm;
		stat.currentActionTime = status.currentActionTime;
		stat.callSpellOnActionEnd = status.callSpellOnActionEnd;
		stat.spellMethodName = status.spellMethodName;

		instance.data.status = stat;
		instance.data.statusSave = true;
	}

	/// <summary>
	/// Loads the status first if none is in memory, then returns a new TamagotchiBehaviour on each
	/// call.
	/// </summary>
	public static TamagotchiBehaviour GetStatus ()
	{
		if (instance.data.status == null) {
			instance.data.status = LoadStatus ();
		}

		MemoryCard.Data.Status status = instance.data.status;
		TamagotchiBehaviour behaviour = new TamagotchiBehaviour {
			isBusy = status.isBusy,
			isForcedAction = status.isForcedAction,
			isInSleepTime = status.isInSleepTime,
			isExecutingSimpleAction = status.isExecutingSimpleAction,
			isStudying = status.isStudying,
			currentForm = status.currentForm,
			currentActionTime = status.currentActionTime,
			callSpellOnActionEnd = status.callSpellOnActionEnd,
			spellMethodName = status.spellMethodName
		};

		return behaviour;
	}

	/// <summary>
	/// With no stored status, a default record is placed on the instance and returned. Otherwise
	/// nine comma fields are read: "False,False,True,False,False,2,12.5,False,CastSleep" gives
	/// isInSleepTime true, currentForm (Forms)2, currentActionTime 12.5 and spellMethodName
	/// "CastSleep". Too few fields throw, and the catch returns a default record.
	/// </summary>
	private static MemoryCard.Data.Status LoadStatus ()
	{
		if (!PlayerPrefs.HasKey ("SaveStatus") || string.IsNullOrEmpty (PlayerPrefs.GetString ("SaveStatus"))) {
			instance.data.status = new MemoryCard.Data.Status ();
			return instance.data.status;
		}

		try {
			MemoryCard.Data.Status status = new MemoryCard.Data.Status ();
			string form = PlayerPrefs.GetString ("SaveStatus");
			string[] formTable = form.Split (',');

			status.isBusy = formTable [0] == "True";
			status.isForcedAction = formTable [1] == "True";
			status.isInSleepTime = formTable [2] == "True";
			status.isExecutingSimpleAction = formTable [3] == "True";
			status.isStudying = formTable [4] == "True";
			int currForm = 0;
			// SaveStatus writes the form as a number, but the names BAT, MOUSE, HUMAN and BUNNY
			// are also accepted; any other text leaves the default form.
			if (!int.TryParse (formTable [5], out currForm)) {
				switch (formTable [5]) {
				case "BAT":
					{
						status.currentForm = Forms.BAT;
						break;
					}
				case "MOUSE":
					{
						status.currentForm = Forms.MOUSE;
						break;
					}
				case "HUMAN":
					{
						status.currentForm = Forms.HUMAN;
						break;
					}
				case "BUNNY":
					{
						status.currentForm = Forms.BUNNY;
						break;
					}
				}
			} else {
				status.currentForm = (Forms)currForm;
			}

			if (!float.TryParse (formTable [6], NumberStyles.Float, CultureInfo.InvariantCulture, out status.currentActionTime)) {
				status.currentActionTime = 0;
			}
			status.callSpellOnActionEnd = formTable [7] == "True";
			status.spellMethodName = formTable [8];

			return status;
		} catch (Exception excep) {
			Debug.Log (excep.Message);
			return new MemoryCard.Data.Status ();
		}
	}

	private static void SaveStatus (MemoryCard.Data.Status status)
	{
		// Writes the nine fields in the order LoadStatus reads them, with the form cast to int.
		string stat = status.isBusy.ToString () + "," + status.isForcedAction.ToString () + "," + status.isInSleepTime.ToString () + "," + status.isExecutingSimpleAction.ToString () + "," + status.isStudying.ToString () + "," + ((int)(status.currentForm)).ToString () + "," + status.currentActionTime.ToString (CultureInfo.InvariantCulture) + "," + status.callSpellOnActionEnd.ToString () + "," + status.spellMethodName;

		PlayerPrefs.SetString ("SaveStatus", stat);
		instance.data.statusSave = false;
	}

	/// <summary>
	/// Passing null clears the current action and still raises the flag. The same action with the
	/// same cooldown returns without raising the flag. A different action replaces the record, and
	/// the same action with a new cooldown only updates the cooldown.
	/// </summary>
	private void SetCurrentAction (TamagotchiSimpleAction currentAction)
	{
		if (currentAction == null) {
			data.currentAction = null;
			data.currActionSave = true;
			return;
		} else if (
			data.currentAction != null
			&& data.currentAction.action.Equals (currentAction.action)
			&& data.currentAction.currentCooldown.Equals (currentAction.currentCooldown)
		)
		{
			return;
		}

		if (data.currentAction == null || !data.currentAction.action.Equals (currentAction.action)) {
			data.currentAction = SimpleActionToSave (currentAction);
		} else {
			data.currentAction.currentCooldown = currentAction.currentCooldown;
		}

		data.currActionSave = true;
	}

	/// <summary>
	/// Returns null when nothing is stored or no GameActionsController exists, because the live
	/// action is rebuilt from that controller's parameters.
	/// </summary>
	public static TamagotchiSimpleAction GetCurrentAction ()
	{
		if (instance.data.currentAction == null) {
			instance.data.currentAction = LoadCurrentAction ();
		}

		if (instance.data.currentAction == null || GameActionsController.instance == null) return null;

		return SaveToSimpleAction (instance.data.currentAction);
	}

	/// <summary>
	/// Returns null when the key is missing or empty, which is what a saved null current action
	/// leaves behind.
	/// </summary>
	private static MemoryCard.Data.ActionSave LoadCurrentAction ()
	{
		if (!PlayerPrefs.HasKey ("CurrentAction") || string.IsNullOrEmpty (PlayerPrefs.GetString ("CurrentAction"))) {
			return null;
		}

		return StringToActionSave (PlayerPrefs.GetString ("CurrentAction"));
	}

	/// <summary>
	/// A null record becomes an empty string, which LoadCurrentAction reads back as null.
	/// </summary>
	private static void SaveCurrentAction (MemoryCard.Data.ActionSave actionData)
	{
		string action = ActionSaveToString (actionData);

		PlayerPrefs.SetString ("CurrentAction", action);
		instance.data.currActionSave = false;
	}

	/// <summary>
	/// Passing null clears the learning spell and raises the flag. When all seven saved values
	/// match, nothing changes. A different spell gets a new record built from its details, and for
	/// the same spell its six changeable values are copied over.
	/// </summary>
	private void SetLearningSpell (SpellDetails spellToLearn)
	{
		if (spellToLearn == null) {
			data.currentLearningSpell = null;
			data.currLearningSpellSave = true;
			return;
		} else if (
			data.currentLearningSpell != null
			&& data.currentLearningSpell.spell.Equals (spellToLearn.spellIndentifier)
			&& data.currentLearningSpell.enabled.Equals (spellToLearn.enabled)
			&& data.currentLearningSpell.cooldown.Equals (spellToLearn.action.currentCooldown)
			&& data.currentLearningSpell.timeStudied.Equals (spellToLearn.currentTimeStudied)
			&& data.currentLearningSpell.recentlyEnabled.Equals(spellToLearn.recentEnabled)
			&& data.currentLearningSpell.showNewSpellBarEffect.Equals(spellToLearn.showNewSpellBarEffect)
			&& data.currentLearningSpell.showNewSpellButtonEffect.Equals(spellToLearn.showNewSpellButtonEffect)
		)
		{
			return;
		}

		if (data.currentLearningSpell == null || !data.currentLearningSpell.spell.Equals (spellToLearn.spellIndentifier)) {
			data.currentLearningSpell = SpellDetailsToSave (spellToLearn);
			data.currLearningSpellSave = true;
			return;
		}

		data.currentLearningSpell.enabled = spellToLearn.enabled;
		data.currentLearningSpell.cooldown = spellToLearn.action.currentCooldown;
		data.currentLearningSpell.timeStudied = spellToLearn.currentTimeStudied;
		data.currentLearningSpell.recentlyEnabled = spellToLearn.recentEnabled;
		data.currentLearningSpell.showNewSpellBarEffect = spellToLearn.showNewSpellBarEffect;
		data.currentLearningSpell.showNewSpellButtonEffect = spellToLearn.showNewSpellButtonEffect;
		data.currLearningSpellSave = true;
	}

	/// <summary>
	/// Returns null when no spell is being learned or when SpellManager is absent.
	/// </summary>
	public static SpellDetails GetLearningSpell ()
	{
		if (instance.data.currentLearningSpell == null) {
			instance.data.currentLearningSpell = LoadLearningSpell ();
		}

		return SaveToSpellDetails (instance.data.currentLearningSpell);
	}

	/// <summary>
	/// Returns null for a missing or empty key, or when the stored spell code is not a number.
	/// </summary>
	private static MemoryCard.Data.SpellSave LoadLearningSpell ()
	{
		if (!PlayerPrefs.HasKey ("SpellToLearn") || string.IsNullOrEmpty (PlayerPrefs.GetString ("SpellToLearn"))) {
			return null;
		}

		return StringToSpellSave (PlayerPrefs.GetString ("SpellToLearn"));
	}

	/// <summary>
	/// A null record is written as an empty string.
	/// </summary>
	private static void SaveLearningSpell (MemoryCard.Data.SpellSave learningSpell)
	{
		string spell = SpellSaveToString (learningSpell);

		PlayerPrefs.SetString ("SpellToLearn", spell);
		instance.data.currLearningSpellSave = false;
	}

	/// <summary>
	/// Returns an empty list when no food is saved. Entries are rebuilt through KitchenFoodManager,
	/// and each entry is null when that manager is absent.
	/// </summary>
	public static List<FoodDetails> GetAllFood ()
	{
		if (instance.data.allFood == null) {
			instance.data.allFood = LoadAllFoods ();
		}

		if (instance.data.allFood == null || instance.data.allFood.Count <= 0) {
			return new List<FoodDetails> ();
		}

		List<FoodDetails> food = new List<FoodDetails> ();
		for (int i = 0; i < instance.data.allFood.Count; i++) {
			food.Add (SaveToFoodDetails (instance.data.allFood [i]));
		}

		return food;
	}

	/// <summary>
	/// Rebuilds FridgeFood objects straight from the saved codes and quantities, so no manager is
	/// needed.
	/// </summary>
	public static List<FridgeFood> GetFridge ()
	{
		if (instance.data.fridge == null) {
			instance.data.fridge = LoadFridge ();
		}

		if (instance.data.fridge == null || instance.data.fridge.Count <= 0) {
			return new List<FridgeFood> ();
		}

		List<FridgeFood> food = new List<FridgeFood> ();
		for (int i = 0; i < instance.data.fridge.Count; i++) {
			food.Add (SaveToFridgeFood (instance.data.fridge [i]));
		}

		return food;
	}

	/// <summary>
	/// Splits the stored string on '|' and parses each "food,quantity" record, so "3,2|5,1" gives
	/// two records; an absent key gives an empty list.
	/// </summary>
	private static List<MemoryCard.Data.FridgeSave> LoadFridge ()
	{
		List<MemoryCard.Data.FridgeSave> fridgeSave = new List<MemoryCard.Data.FridgeSave> ();
		if (!PlayerPrefs.HasKey ("Fridge") || string.IsNullOrEmpty (PlayerPrefs.GetString ("Fridge"))) {
			return fridgeSave;
		}

		string savedFridge = PlayerPrefs.GetString ("Fridge");
		string[] fridgeString = savedFridge.Split ('|');
		for (int i = 0; i < fridgeString.Length; i++) {
			fridgeSave.Add (StringToFridgeSave (fridgeString [i]));
		}

		return fridgeSave;
	}

	/// <summary>
	/// Uses the same layout as LoadFridge, with a cooldown in place of the quantity.
	/// </summary>
	private static List<MemoryCard.Data.FoodSave> LoadAllFoods ()
	{
		List<MemoryCard.Data.FoodSave> savedFood = new List<MemoryCard.Data.FoodSave> ();

		if (!PlayerPrefs.HasKey ("AllFood") || string.IsNullOrEmpty (PlayerPrefs.GetString ("AllFood"))) {
			return savedFood;
		}

		string lastFood = PlayerPrefs.GetString ("AllFood");
		string[] foodTable = lastFood.Split ('|');
		for (int i = 0; i < foodTable.Length; i++) {
			savedFood.Add (StringToFoodSave (foodTable [i]));
		}

		return savedFood;
	}

	/// <summary>
	/// Joins records with '|' and no trailing separator. An empty or null list writes an empty
	/// string, which LoadFridge reads as an empty fridge.
	/// </summary>
	private static void SaveFridge (List<MemoryCard.Data.FridgeSave> foodToSave)
	{
		string fridge = string.Empty;
		if (foodToSave != null && foodToSave.Count > 0) {
			for (int i = 0; i < foodToSave.Count; i++) {
				fridge += FridgeSaveToString (foodToSave [i]);
				if (i + 1 < foodToSave.Count) {
					fridge += "|";
				}
			}
		}

		PlayerPrefs.SetString ("Fridge", fridge);
		instance.data.fridgeSave = false;
	}

	/// <summary>
	/// Joins the food cooldown records the same way SaveFridge joins fridge records.
	/// </summary>
	private static void SaveAllFood (List<MemoryCard.Data.FoodSave> foodToSave)
	{
		string allFood = string.Empty;
		if (foodToSave != null && foodToSave.Count > 0) {
			for (int i = 0; i < foodToSave.Count; i++) {
				allFood += FoodSaveToString (foodToSave [i]);
				if (i + 1 < foodToSave.Count) {
					allFood += "|";
				}
			}
		}

		PlayerPrefs.SetString ("AllFood", allFood);
		instance.data.allFoodSave = false;
	}

	/// <summary>
	/// Merges the live fridge into the saved one by food identifier. Matching foods get the new
	/// quantity, new foods are appended, and saved foods missing from the live list are removed:
	/// saved {A:2, B:1} and live {B:4, C:1} become {B:4, C:1}. A null or empty list empties the
	/// fridge. The flag is raised in every case.
	/// </summary>
	public static void SetFridge (List<FridgeFood> fridge)
	{
		if (instance.data.fridge == null) {
			instance.data.fridge = LoadFridge ();
		}

		if (fridge == null || fridge.Count <= 0) {
			instance.data.fridge.Clear ();
			instance.data.fridgeSave = true;
			return;
		}

		for (int i = 0; i < fridge.Count; i++) {
			MemoryCard.Data.FridgeSave fridgeSave = instance.data.fridge.Find (x => x.food == fridge [i].identifier);
			if (fridgeSave == null) {
				instance.data.fridge.Add (FridgeFoodToSave (fridge [i]));
			} else {
				fridgeSave.quantity = fridge [i].quantity;
			}
		}
		instance.data.fridge.RemoveAll (x => fridge.Find (f => f.identifier == x.food) == null);

		instance.data.fridgeSave = true;
	}

	/// <summary>
	/// Null or empty input rebuilds the list from every FoodData asset under Data/Foods. Otherwise
	/// matching foods get their cooldowns updated and new foods are appended; unlike SetFridge,
	/// saved foods absent from the input are kept.
	/// </summary>
	public static void SetAllFood (List<FoodDetails> allFood)
	{
		if (instance.data.allFood == null) {
			instance.data.allFood = LoadAllFoods ();
		}

		if (allFood == null || allFood.Count <= 0) {
			FoodData[] allFoods = Resources.LoadAll<FoodData> ("Data/Foods");

			if (instance.data.allFood == null) {
				instance.data.allFood = new List<MemoryCard.Data.FoodSave> ();
			} else {
				instance.data.allFood.Clear ();
			}

			for (int i = 0; i < allFoods.Length; i++) {
				instance.data.allFood.Add (FoodDetailsToSave (allFoods [i].food));
			}

			instance.data.allFoodSave = true;
			return;
		}

		for (int i = 0; i < allFood.Count; i++) {
			MemoryCard.Data.FoodSave foodSave = instance.data.allFood.Find (x => x.food == allFood [i].foodIdentifier);
			if (foodSave == null) {
				instance.data.allFood.Add (FoodDetailsToSave (allFood [i]));
			} else {
				foodSave.cooldown = allFood [i].currentReplenishTime;
			}
		}

		instance.data.allFoodSave = true;
	}

	/// <summary>
	/// Reads PlayerPrefs on every call instead of caching the result in data; an empty string gives
	/// an empty list.
	/// </summary>
	public static List<TamagotchiItem> LoadBackpack ()
	{
		List<TamagotchiItem> items = new List<TamagotchiItem> ();
		string backpack = PlayerPrefs.GetString (playerprefs_backpack);

		if (string.IsNullOrEmpty (backpack)) {
			return items;
		}

		string[] tableBackpack = backpack.Split ('|');
		for (int i = 0; i < tableBackpack.Length; i++) {
			items.Add (SaveToTamagotchiItem (StringToItemSave (tableBackpack [i])));
		}

		return items;
	}

	/// <summary>
	/// Does nothing when no TamagotchiController exists, so the previous backpack string stays.
	/// Otherwise each entry of myItems becomes "type,quantity,inUse", and the entries are joined
	/// with '|'.
	/// </summary>
	private static void SaveBackpack (List<MemoryCard.Data.ItemSave> savedBackpack)
	{
		if (!TamagotchiController.instance)
			return;
		
		string backpack = string.Empty;

		for (int i = 0, iCount = TamagotchiController.instance.myItems.Count; i < iCount; i++) {
			TamagotchiItem item = TamagotchiController.instance.myItems [i];
			backpack += ItemSaveToString (new MemoryCard.Data.ItemSave (item));
			if (i + 1 < iCount) {
				backpack += "|";
			}
		}

		PlayerPrefs.SetString (playerprefs_backpack, backpack);
	}

	/// <summary>
	/// Raises spellsSave on every call. Null or empty input replaces the list with defaults from
	/// every SpellData asset. Otherwise matching spells have their six changeable values updated
	/// and new spells are appended; none are removed.
	/// </summary>
	private void SetSpells (List<SpellDetails> allSpells)
	{
		data.spellsSave = true;

		if (allSpells == null || allSpells.Count <= 0) {
			SpellData[] spells = Resources.LoadAll<SpellData> ("Data/Spells");
			data.spells = new List<MemoryCard.Data.SpellSave> ();
			for (int i = 0; i < spells.Length; i++) {
				data.spells.Add (SpellDetailsToSave (spells [i].spell));
			}

			return;
		}

		if (data.spells == null) {
			data.spells = new List<MemoryCard.Data.SpellSave> ();
		}

		for (int i = 0; i < allSpells.Count; i++) {
			MemoryCard.Data.SpellSave save = data.spells.Find (x => x.spell == allSpells [i].spellIndentifier);
			if (save == null) {
				data.spells.Add (SpellDetailsToSave (allSpells [i]));
			} else {
				save.cooldown = allSpells [i].action.currentCooldown;
				save.timeStudied = allSpells [i].currentTimeStudied;
				save.enabled = allSpells [i].enabled;
				save.recentlyEnabled = allSpells [i].recentEnabled;
				save.showNewSpellBarEffect = allSpells [i].showNewSpellBarEffect;
				save.showNewSpellButtonEffect = allSpells [i].showNewSpellButtonEffect;
			}
		}
	}

	/// <summary>
	/// Does not read PlayerPrefs; it returns only what LoadData or SetSpells put in memory,
	/// converted through SpellManager, with null entries when that manager is absent.
	/// </summary>
	public static List<SpellDetails> GetSpells ()
	{
		List<SpellDetails> details = new List<SpellDetails> ();

		if (instance.data.spells == null || instance.data.spells.Count <= 0) {
			return details;
		}

		for (int i = 0; i < instance.data.spells.Count; i++) {
			details.Add (SaveToSpellDetails (instance.data.spells [i]));
		}

		return details;
	}

	/// <summary>
	/// With no stored string, builds defaults from every SpellData asset without touching the
	/// instance; otherwise parses each '|'-separated record.
	/// </summary>
	private static List<MemoryCard.Data.SpellSave> LoadSpells ()
	{
		List<MemoryCard.Data.SpellSave> savedSpells = new List<MemoryCard.Data.SpellSave> ();

		if (!PlayerPrefs.HasKey ("Spells") || string.IsNullOrEmpty (PlayerPrefs.GetString ("Spells"))) {
			SpellData[] spells = Resources.LoadAll<SpellData> ("Data/Spells");

			if (spells == null || spells.Length <= 0) {
				return savedSpells;
			}

			for (int i = 0; i < spells.Length; i++) {
				savedSpells.Add (SpellDetailsToSave (spells [i].spell));
			}
			return savedSpells;
		}

		string spellsList = PlayerPrefs.GetString ("Spells");
		string[] tableSpellsList = spellsList.Split ('|');
		for (int i = 0; i < tableSpellsList.Length; i++) {
			savedSpells.Add (StringToSpellSave (tableSpellsList [i]));
		}

		return savedSpells;
	}

	private static void SaveSpells (List<MemoryCard.Data.SpellSave> savedSpells)
	{
		string spellsList = string.Empty;

		// An empty list is replaced by the result of LoadSpells, so the stored list or the asset
		// defaults are written instead of nothing.
		if (savedSpells == null || savedSpells.Count <= 0) {
			savedSpells = LoadSpells ();
		}

		if (savedSpells != null && savedSpells.Count > 0) {
			for (int i = 0; i < savedSpells.Count; i++) {
				spellsList += SpellSaveToString (savedSpells [i]);
				if (i + 1 < savedSpells.Count) {
					spellsList += "|";
				}
			}
		}

		PlayerPrefs.SetString ("Spells", spellsList);
		instance.data.spellsSave = false;
	}

	/// <summary>
	/// Raises the flag on every call. Null or empty input resets the list to every ActionData asset
	/// under Data/Actions/Yard. Otherwise matching actions take the live cooldown and new actions
	/// are appended; none are removed.
	/// </summary>
	private static void SetYardActions (List<TamagotchiSimpleAction> yard)
	{
		instance.data.yardActionSave = true;

		if (yard == null || yard.Count <= 0) {
			//do this is quick load fails
			if (instance.data.YardActions != null) {
				instance.data.YardActions.Clear ();
			} else {
				instance.data.YardActions = new List<MemoryCard.Data.ActionSave> ();
			}

			ActionData[] allYardActions = Resources.LoadAll<ActionData> ("Data/Actions/Yard");
			for (int i = 0; i < allYardActions.Length; i++) {
				instance.data.YardActions.Add (SimpleActionToSave (allYardActions [i].action));
			}

			return;
		}

		if (instance.data.YardActions == null) {
			instance.data.YardActions = new List<MemoryCard.Data.ActionSave> ();
		}

		for (int i = 0; i < yard.Count; i++) {
			MemoryCard.Data.ActionSave actionSave = instance.data.YardActions.Find (x => x.action == yard [i].action);
			if (actionSave == null) {
				instance.data.YardActions.Add (SimpleActionToSave (yard [i]));
			} else {
				actionSave.currentCooldown = yard [i].currentCooldown;
			}
		}
	}

	/// <summary>
	/// Loads the yard list first if none is in memory, then rebuilds each saved action through
	/// GameActionsController.
	/// </summary>
	public static List<TamagotchiSimpleAction> GetYardActions ()
	{
		List<TamagotchiSimpleAction> returnableList = new List<TamagotchiSimpleAction> ();

		if (instance.data.YardActions == null) {
			instance.data.YardActions = LoadYardActions ();
		}

		if (instance.data.YardActions == null || instance.data.YardActions.Count <= 0) {
			return returnableList;
		}

		for (int i = 0; i < instance.data.YardActions.Count; i++) {
			returnableList.Add (SaveToSimpleAction (instance.data.YardActions [i]));
		}

		return returnableList;
	}

	/// <summary>
	/// With no stored string, SetYardActions(null) fills the instance with defaults and raises the
	/// flag, and that same list is returned, so the next save writes it.
	/// </summary>
	private static List<MemoryCard.Data.ActionSave> LoadYardActions ()
	{
		List<MemoryCard.Data.ActionSave> savedList = new List<MemoryCard.Data.ActionSave> ();

		if (!PlayerPrefs.HasKey ("YardActions") || string.IsNullOrEmpty (PlayerPrefs.GetString ("YardActions"))) {
			SetYardActions (null);
			return instance.data.YardActions;
		}

		string loadedActions = PlayerPrefs.GetString ("YardActions");
		string[] loadedList = loadedActions.Split ('|');

		for (int i = 0; i < loadedList.Length; i++) {
			savedList.Add (StringToActionSave (loadedList [i]));
		}

		return savedList;
	}

	private static void SaveYardActions (List<MemoryCard.Data.ActionSave> savedYard)
	{
		string yardActionsList = string.Empty;

		// An empty list is replaced by the result of LoadYardActions, so defaults or the stored
		// list are written instead of nothing.
		if (savedYard == null || savedYard.Count <= 0) {
			savedYard = LoadYardActions ();
		}

		if (savedYard != null && savedYard.Count > 0) {
			for (int i = 0; i < savedYard.Count; i++) {
				yardActionsList += ActionSaveToString (savedYard [i]);
				if (i + 1 < savedYard.Count) {
					yardActionsList += "|";
				}
			}
		}

		PlayerPrefs.SetString ("YardActions", yardActionsList);
		instance.data.yardActionSave = false;
	}

	/// <summary>
	/// Follows the same rules as SetYardActions, with defaults from Data/Actions/Room.
	/// </summary>
	private static void SetRoomActions (List<TamagotchiSimpleAction> room)
	{
		instance.data.roomActionSave = true;

		if (room == null || room.Count <= 0) {
			//do this is quick load fails
			if (instance.data.RoomActions != null) {
				instance.data.RoomActions.Clear ();
			} else {
				instance.data.RoomActions = new List<MemoryCard.Data.ActionSave> ();
			}

			ActionData[] allRoomActions = Resources.LoadAll<ActionData> ("Data/Actions/Room");
			for (int i = 0; i < allRoomActions.Length; i++) {
				instance.data.RoomActions.Add (SimpleActionToSave (allRoomActions [i].action));
			}

			return;
		}

		if (instance.data.RoomActions == null) {
			instance.data.RoomActions = new List<MemoryCard.Data.ActionSave> ();
		}

		for (int i = 0; i < room.Count; i++) {
			MemoryCard.Data.ActionSave actionSave = instance.data.RoomActions.Find (x => x.action == room [i].action);
			if (actionSave == null) {
				instance.data.RoomActions.Add (SimpleActionToSave (room [i]));
			} else {
				actionSave.currentCooldown = room [i].currentCooldown;
			}
		}
	}

	/// <summary>
	/// Works like GetYardActions, but logs a warning when the room list is empty.
	/// </summary>
	public static List<TamagotchiSimpleAction> GetRoomActions ()
	{
		List<TamagotchiSimpleAction> returnableList = new List<TamagotchiSimpleAction> ();

		if (instance.data.RoomActions == null) {
			instance.data.RoomActions = LoadRoomActions ();
		}

		if (instance.data.RoomActions == null || instance.data.RoomActions.Count <= 0) {
			Debug.LogWarning ("<MemoryCard Warning: Empty Room Actions.>");
			return returnableList;
		}

		for (int i = 0; i < instance.data.RoomActions.Count; i++) {
			returnableList.Add (SaveToSimpleAction (instance.data.RoomActions [i]));
		}

		return returnableList;
	}

	/// <summary>
	/// Works like LoadYardActions, for the room key.
	/// </summary>
	private static List<MemoryCard.Data.ActionSave> LoadRoomActions ()
	{
		List<MemoryCard.Data.ActionSave> savedList = new List<MemoryCard.Data.ActionSave> ();

		if (!PlayerPrefs.HasKey ("RoomActions") || string.IsNullOrEmpty (PlayerPrefs.GetString ("RoomActions"))) {
			SetRoomActions (null);
			return instance.data.RoomActions;
		}

		string loadedActions = PlayerPrefs.GetString ("RoomActions");

		// A string without '|' is parsed as one record; Split would give the same single-element
		// result.
		if (!loadedActions.Contains ("|")) {
			savedList.Add (StringToActionSave (loadedActions));
		} else {
			string[] loadedList = loadedActions.Split ('|');
			for (int i = 0; i < loadedList.Length; i++) {
				savedList.Add (StringToActionSave (loadedList [i]));
			}
		}

		return savedList;
	}

	/// <summary>
	/// Works like SaveYardActions, falling back to LoadRoomActions for an empty list.
	/// </summary>
	private static void SaveRoomActions (List<MemoryCard.Data.ActionSave> savedRoom)
	{
		string roomActionsList = string.Empty;

		if (savedRoom == null || savedRoom.Count <= 0) {
			savedRoom = LoadRoomActions ();
		}

		if (savedRoom != null && savedRoom.Count > 0) {
			for (int i = 0; i < savedRoom.Count; i++) {
				roomActionsList += ActionSaveToString (savedRoom [i]);
				if (i + 1 < savedRoom.Count) {
					roomActionsList += "|";
				}
			}
		}

		PlayerPrefs.SetString ("RoomActions", roomActionsList);
		instance.data.roomActionSave = false;
	}

	/// <summary>
	/// Follows the same rules as SetYardActions, with defaults from Data/Actions/Bathroom.
	/// </summary>
	private static void SetBathroomActions (List<TamagotchiSimpleAction> bathroom)
	{
		instance.data.bathroomActionSave = true;

		if (bathroom == null || bathroom.Count <= 0) {
			//do this is quick load fails
			if (instance.data.BathroomActions != null) {
				instance.data.BathroomActions.Clear ();
			} else {
				instance.data.BathroomActions = new List<MemoryCard.Data.ActionSave> ();
			}

			ActionData[] allBathroomActions = Resources.LoadAll<ActionData> ("Data/Actions/Bathroom");
			for (int i = 0; i < allBathroomActions.Length; i++) {
				instance.data.BathroomActions.Add (SimpleActionToSave (allBathroomActions [i].action));
			}

			return;
		}

		if (instance.data.BathroomActions == null) {
			instance.data.BathroomActions = new List<MemoryCard.Data.ActionSave> ();
		}

		for (int i = 0; i < bathroom.Count; i++) {
			MemoryCard.Data.ActionSave actionSave = instance.data.BathroomActions.Find (x => x.action == bathroom [i].action);
			if (actionSave == null) {
				instance.data.BathroomActions.Add (SimpleActionToSave (bathroom [i]));
			} else {
				actionSave.currentCooldown = bathroom [i].currentCooldown;
			}
		}
	}

	/// <summary>
	/// Works like GetYardActions, for the bathroom list.
	/// </summary>
	public static List<TamagotchiSimpleAction> GetBathroomActions ()
	{
		List<TamagotchiSimpleAction> returnableList = new List<TamagotchiSimpleAction> ();

		if (instance.data.BathroomActions == null) {
			instance.data.BathroomActions = LoadBathroomActions ();
		}

		if (instance.data.BathroomActions == null || instance.data.BathroomActions.Count <= 0) {
			return returnableList;
		}

		for (int i = 0; i < instance.data.BathroomActions.Count; i++) {
			returnableList.Add (SaveToSimpleAction (instance.data.BathroomActions [i]));
		}

		return returnableList;
	}

	/// <summary>
	/// Works like LoadRoomActions, for the bathroom key.
	/// </summary>
	private static List<MemoryCard.Data.ActionSave> LoadBathroomActions ()
	{
		List<MemoryCard.Data.ActionSave> savedList = new List<MemoryCard.Data.ActionSave> ();

		if (!PlayerPrefs.HasKey ("BathroomActions") || string.IsNullOrEmpty (PlayerPrefs.GetString ("BathroomActions"))) {
			SetBathroomActions (null);
			return instance.data.BathroomActions;
		}

		string loadedActions = PlayerPrefs.GetString ("BathroomActions");

		if (!loadedActions.Contains ("|")) {
			savedList.Add (StringToActionSave (loadedActions));
		} else {
			string[] loadedList = loadedActions.Split ('|');
			for (int i = 0; i < loadedList.Length; i++) {
				savedList.Add (StringToActionSave (loadedList [i]));
			}
		}

		return savedList;
	}

	/// <summary>
	/// Works like SaveYardActions, falling back to LoadBathroomActions for an empty list.
	/// </summary>
	private static void SaveBathroomActions (List<MemoryCard.Data.ActionSave> savedBathroom)
	{
		string bathroomActionsList = string.Empty;

		if (savedBathroom == null || savedBathroom.Count <= 0) {
			savedBathroom = LoadBathroomActions ();
		}

		if (savedBathroom != null && savedBathroom.Count > 0) {
			for (int i = 0; i < savedBathroom.Count; i++) {
				bathroomActionsList += ActionSaveToString (savedBathroom [i]);
				if (i + 1 < savedBathroom.Count) {
					bathroomActionsList += "|";
				}
			}
		}

		PlayerPrefs.SetString ("BathroomActions", bathroomActionsList);
		instance.data.bathroomActionSave = false;
	}

	/// <summary>
	/// Follows the same rules as SetYardActions, with defaults from Data/Actions/Kitchen.
	/// </summary>
	private static void SetKitchenActions (List<TamagotchiSimpleAction> kitchen)
	{
		instance.data.kitchenActionsSave = true;

		if (kitchen == null || kitchen.Count <= 0) {
			//do this is quick load fails
			if (instance.data.KitchenActions != null) {
				instance.data.KitchenActions.Clear ();
			} else {
				instance.data.KitchenActions = new List<MemoryCard.Data.ActionSave> ();
			}

			ActionData[] allKitchenActions = Resources.LoadAll<ActionData> ("Data/Actions/Kitchen");
			for (int i = 0; i < allKitchenActions.Length; i++) {
				instance.data.KitchenActions.Add (SimpleActionToSave (allKitchenActions [i].action));
			}

			return;
		}

		if (instance.data.KitchenActions == null) {
			instance.data.KitchenActions = new List<MemoryCard.Data.ActionSave> ();
		}

		for (int i = 0; i < kitchen.Count; i++) {
			MemoryCard.Data.ActionSave actionSave = instance.data.KitchenActions.Find (x => x.action == kitchen [i].action);
			if (actionSave == null) {
				instance.data.KitchenActions.Add (SimpleActionToSave (kitchen [i]));
			} else {
				actionSave.currentCooldown = kitchen [i].currentCooldown;
			}
		}
	}

	/// <summary>
	/// Works like GetYardActions, for the kitchen list.
	/// </summary>
	public static List<TamagotchiSimpleAction> GetKitchenActions ()
	{
		List<TamagotchiSimpleAction> returnableList = new List<TamagotchiSimpleAction> ();

		if (instance.data.KitchenActions == null) {
			instance.data.KitchenActions = LoadKitchenActions ();
		}

		if (instance.data.KitchenActions == null || instance.data.KitchenActions.Count <= 0) {
			return returnableList;
		}

		for (int i = 0; i < instance.data.KitchenActions.Count; i++) {
			returnableList.Add (SaveToSimpleAction (instance.data.KitchenActions [i]));
		}

		return returnableList;
	}

	/// <summary>
	/// Works like LoadYardActions, for the kitchen key.
	/// </summary>
	private static List<MemoryCard.Data.ActionSave> LoadKitchenActions ()
	{
		List<MemoryCard.Data.ActionSave> savedList = new List<MemoryCard.Data.ActionSave> ();

		if (!PlayerPrefs.HasKey ("KitchenActions") || string.IsNullOrEmpty (PlayerPrefs.GetString ("KitchenActions"))) {
			SetKitchenActions (null);
			return instance.data.KitchenActions;
		}

		string loadedActions = PlayerPrefs.GetString ("KitchenActions");
		string[] loadedList = loadedActions.Split ('|');

		for (int i = 0; i < loadedList.Length; i++) {
			savedList.Add (StringToActionSave (loadedList [i]));
		}

		return savedList;
	}

	/// <summary>
	/// Unlike the other room savers, an empty list is written as an empty string rather than
	/// replaced by loaded or default actions; the next LoadKitchenActions then rebuilds the
	/// defaults from that empty key.
	/// </summary>
	private static void SaveKitchenActions (List<MemoryCard.Data.ActionSave> savedKitchen)
	{
		string kitchenActionsList = string.Empty;

		if (savedKitchen == null || savedKitchen.Count <= 0) {
			PlayerPrefs.SetString ("KitchenActions", kitchenActionsList);
			return;
		}

		if (savedKitchen != null && savedKitchen.Count > 0) {
			for (int i = 0; i < savedKitchen.Count; i++) {
				kitchenActionsList += ActionSaveToString (savedKitchen [i]);
				if (i + 1 < savedKitchen.Count) {
					kitchenActionsList += "|";
				}
			}
		}

		PlayerPrefs.SetString ("KitchenActions", kitchenActionsList);
		instance.data.kitchenActionsSave = false;
	}
	#endregion

	#region Secondary Functions
	#region Actions
	/// <summary>
	/// Parses "actionCode,cooldown": "4,2.5" gives (ExecutableActions)4 with cooldown 2.5. An empty
	/// string gives null, and a record without a comma throws when the second field is read.
	/// </summary>
	private static MemoryCard.Data.ActionSave StringToActionSave (string actionInfo)
	{
		if (string.IsNullOrEmpty (actionInfo)) {
			return null;
		}

		string[] actionTable = actionInfo.Split (',');

		MemoryCard.Data.ActionSave actionSave = new MemoryCard.Data.ActionSave ();
		int actionCode = 0;
		if (int.TryParse (actionTable [0], out actionCode)) {
			actionSave.action = (ExecutableActions)actionCode;
		} else {
			// A code that is not a number is read as the SPELL action.
			actionSave.action = ExecutableActions.SPELL;
		}
		if (!float.TryParse (actionTable [1], NumberStyles.Float, CultureInfo.InvariantCulture, out actionSave.currentCooldown)) {
			actionSave.currentCooldown = 0;
		}

		return actionSave;
	}

	/// <summary>
	/// A null record becomes an empty string, which StringToActionSave turns back into null.
	/// </summary>
	private static string ActionSaveToString (MemoryCard.Data.ActionSave actionData)
	{
		if (actionData == null) {
			return string.Empty;
		}

		string actionSave = ((int)actionData.action).ToString () + "," + actionData.currentCooldown.ToString (CultureInfo.InvariantCulture);
		return actionSave;
	}

	private static MemoryCard.Data.ActionSave SimpleActionToSave (TamagotchiSimpleAction simpleAction)
	{
		MemoryCard.Data.ActionSave actionSave = new MemoryCard.Data.ActionSave {
			action = simpleAction.action,
			currentCooldown = simpleAction.currentCooldown
		};

		return actionSave;
	}

	/// <summary>
	/// Takes the action's template from GameActionsController and overwrites only the saved
	/// cooldown. The controller must exist, and a null template is returned as it is.
	/// </summary>
	private static TamagotchiSimpleAction SaveToSimpleAction (MemoryCard.Data.ActionSave savedAction)
	{
		TamagotchiSimpleAction simpleAction = GameActionsController.instance.GetAnyActionParameters (savedAction.action);
		if (simpleAction != null) {
			simpleAction.currentCooldown = savedAction.currentCooldown;
		}

		return simpleAction;
	}
	#endregion

	#region Spells
	/// <summary>
	/// Parses the seven fields written by SpellSaveToString. For example,
	/// "2,True,0,False,True,False,30.5" gives spell (Spell)2, enabled, cooldown 0, not recently
	/// enabled, bar effect on, button effect off and 30.5 studied. Unlike actions, a non-numeric
	/// spell code yields null.
	/// </summary>
	private static MemoryCard.Data.SpellSave StringToSpellSave (string spellInfo)
	{
		if (string.IsNullOrEmpty (spellInfo)) {
			return null;
		}

		string[] spellTable = spellInfo.Split (',');

		MemoryCard.Data.SpellSave spellSave = new MemoryCard.Data.SpellSave ();
		int spellCode = 0;
		if (int.TryParse (spellTable [0], out spellCode)) {
			spellSave.spell = (Spell)spellCode;
		} else {
			return null;
		}

		spellSave.enabled = spellTable [1] == "True";
		if (!float.TryParse (spellTable [2], NumberStyles.Float, CultureInfo.InvariantCulture, out spellSave.cooldown)) {
			spellSave.cooldown = 0;
		}
		spellSave.recentlyEnabled = spellTable [3] == "True";
		spellSave.showNewSpellBarEffect = spellTable [4] == "True";
		spellSave.showNewSpellButtonEffect = spellTable [5] == "True";

		if (!float.TryParse (spellTable [6], NumberStyles.Float, CultureInfo.InvariantCulture, out spellSave.timeStudied)) {
			spellSave.timeStudied = 0;
		}

		return spellSave;
	}

	private static string SpellSaveToString (MemoryCard.Data.SpellSave spellData)
	{
		if (spellData == null) {
			return string.Empty;
		}

		// The order must match StringToSpellSave: code, enabled, cooldown, recentlyEnabled, bar
		// effect, button effect, timeStudied.
		string spellSave = ((int)spellData.spell).ToString () + "," + spellData.enabled.ToString () + "," + spellData.cooldown.ToString (CultureInfo.InvariantCulture) + "," + spellData.recentlyEnabled.ToString () + "," + spellData.showNewSpellBarEffect.ToString () + "," + spellData.showNewSpellButtonEffect.ToString () + "," + spellData.timeStudied.ToString (CultureInfo.InvariantCulture);
		return spellSave;
	}

	/// <summary>
	/// The cooldown comes from the spell's action, the same source that SetSpells and
	/// SetLearningSpell compare against.
	/// </summary>
	private static MemoryCard.Data.SpellSave SpellDetailsToSave (SpellDetails spellDetails)
	{
		MemoryCard.Data.SpellSave spellSave = new MemoryCard.Data.SpellSave {
			spell = spellDetails.spellIndentifier,
			enabled = spellDetails.enabled,
			cooldown = spellDetails.action.currentCooldown,
			timeStudied = spellDetails.currentTimeStudied,
			showNewSpellBarEffect = spellDetails.showNewSpellBarEffect,
			showNewSpellButtonEffect = spellDetails.showNewSpellButtonEffect,
			recentlyEnabled = spellDetails.recentEnabled
		};

		return spellSave;
	}

	/// <summary>
	/// Returns null without SpellManager or without a saved record; otherwise writes the six saved
	/// values onto the details that SpellManager returns for that spell.
	/// </summary>
	private static SpellDetails SaveToSpellDetails (MemoryCard.Data.SpellSave savedSpell)
	{
		if (SpellManager.instance == null || savedSpell == null) {
			return null;
		}

		SpellDetails details = SpellManager.instance.GetSpellAttributes (savedSpell.spell);

		details.enabled = savedSpell.enabled;
		details.action.currentCooldown = savedSpell.cooldown;
		details.currentTimeStudied = savedSpell.timeStudied;
		details.recentEnabled = savedSpell.recentlyEnabled;
		details.showNewSpellBarEffect = savedSpell.showNewSpellBarEffect;
		details.showNewSpellButtonEffect = savedSpell.showNewSpellButtonEffect;

		return details;
	}
	#endregion

	#region Food
	/// <summary>
	/// Parses "foodCode,cooldown"; a code that fails to parse becomes food 0, and a bad cooldown
	/// becomes 0.
	/// </summary>
	private static MemoryCard.Data.FoodSave StringToFoodSave (string foodInfo)
	{
		if (string.IsNullOrEmpty (foodInfo)) {
			return null;
		}

		string[] foodTable = foodInfo.Split (',');

		MemoryCard.Data.FoodSave foodSave = new MemoryCard.Data.FoodSave ();

		int foodCode = 0;
		if (!int.TryParse (foodTable [0], out foodCode)) {
			foodCode = 0;
		}
		foodSave.food = (FoodIdentifier)foodCode;

		if (!float.TryParse (foodTable [1], NumberStyles.Float, CultureInfo.InvariantCulture, out foodSave.cooldown)) {
			foodSave.cooldown = 0;
		}

		return foodSave;
	}

	private static string FoodSaveToString (MemoryCard.Data.FoodSave foodSave)
	{
		if (foodSave == null) {
			return string.Empty;
		}

		string recipeSave = ((int)foodSave.food).ToString () + "," + foodSave.cooldown.ToString (CultureInfo.InvariantCulture);
		return recipeSave;
	}

	private static MemoryCard.Data.FoodSave FoodDetailsToSave (FoodDetails foodDetails)
	{
		MemoryCard.Data.FoodSave recipeSave = new MemoryCard.Data.FoodSave {
			food = foodDetails.foodIdentifier,
			cooldown = foodDetails.currentReplenishTime
		};

		return recipeSave;
	}

	/// <summary>
	/// Returns null without KitchenFoodManager; otherwise looks up the food's details and sets
	/// their replenish time from the saved cooldown.
	/// </summary>
	private static FoodDetails SaveToFoodDetails (MemoryCard.Data.FoodSave savedFood)
	{
		if (KitchenFoodManager.instance == null || savedFood == null) {
			return null;
		}

		FoodDetails details = KitchenFoodManager.instance.GetFoodParametersFromAllFood (savedFood.food);
		details.currentReplenishTime = savedFood.cooldown;

		return details;
	}
	#endregion

	#region Items
	/// <summary>
	/// Parses "itemCode,quantity,inUse". A bad code becomes item 0 and a bad quantity becomes 0,
	/// while a record with fewer than three fields throws.
	/// </summary>
	private static MemoryCard.Data.ItemSave StringToItemSave (string itemInfo)
	{
		if (itemInfo == null || string.IsNullOrEmpty (itemInfo)) {
			return null;
		}

		string[] itemTable = itemInfo.Split (',');

		MemoryCard.Data.ItemSave itemSave = new MemoryCard.Data.ItemSave ();

		int itemCode = 0;
		if (!int.TryParse (itemTable [0], out itemCode)) {
			itemCode = 0;
		}
		itemSave.item = (TamagotchiItem.ItemType)itemCode;

		if (!int.TryParse (itemTable [1], out itemSave.quantity)) {
			itemSave.quantity = 0;
		}

		itemSave.isBeingUsed = itemTable [2] == "True";

		return itemSave;
	}

	private static string ItemSaveToString (MemoryCard.Data.ItemSave itemSave)
	{
		if (itemSave == null) {
			return string.Empty;
		}

		// The field order matches StringToItemSave.
		string savedItem = ((int)itemSave.item).ToString () + "," + itemSave.quantity.ToString () + "," + itemSave.isBeingUsed.ToString ();
		return savedItem;
	}

	/// <summary>
	/// Builds a new item from the three saved values, without any manager lookup.
	/// </summary>
	private static TamagotchiItem SaveToTamagotchiItem (MemoryCard.Data.ItemSave itemSave)
	{
		if (itemSave == null) {
			return null;
		}

		TamagotchiItem item = new TamagotchiItem {
			myType = itemSave.item,
			isUsing = itemSave.isBeingUsed,
			quantity = itemSave.quantity
		};

		return item;
	}

	/// <summary>
	/// Makes the same copy as the ItemSave constructor, but returns null for a null item.
	/// </summary>
	private static MemoryCard.Data.ItemSave TamagotchiItemToSave (TamagotchiItem item)
	{
		if (item == null) {
			return null;
		}

		MemoryCard.Data.ItemSave itemSave = new MemoryCard.Data.ItemSave {
			item = item.myType,
			quantity = item.quantity,
			isBeingUsed = item.isUsing
		};

		return itemSave;
	}
	#endregion

	#region FridgeFood
	/// <summary>
	/// Parses "foodCode,quantity": "5,3" gives food (FoodIdentifier)5 with quantity 3, and bad
	/// numbers become 0.
	/// </summary>
	private static MemoryCard.Data.FridgeSave StringToFridgeSave (string foodInfo)
	{
		if (string.IsNullOrEmpty (foodInfo)) {
			return null;
		}

		string[] foodTable = foodInfo.Split (',');

		MemoryCard.Data.FridgeSave foodSave = new MemoryCard.Data.FridgeSave ();

		int foodCode = 0;
		if (!int.TryParse (foodTable [0], out foodCode)) {
			foodCode = 0;
		}
		foodSave.food = (FoodIdentifier)foodCode;

		if (!int.TryParse (foodTable [1], out foodSave.quantity)) {
			foodSave.quantity = 0;
		}

		return foodSave;
	}

	/// <summary>
	/// A null record becomes an empty string, which StringToFridgeSave reads back as null.
	/// </summary>
	private static string FridgeSaveToString (MemoryCard.Data.FridgeSave foodSave)
	{
		if (foodSave == null) {
			return string.Empty;
		}

		string recipeSave = ((int)foodSave.food).ToString () + "," + foodSave.quantity.ToString ();
		return recipeSave;
	}

	private static MemoryCard.Data.FridgeSave FridgeFoodToSave (FridgeFood fridge)
	{
		MemoryCard.Data.FridgeSave foodSave = new MemoryCard.Data.FridgeSave {
			food = fridge.identifier,
			quantity = fridge.quantity
		};

		return foodSave;
	}

	/// <summary>
	/// Returns null for a null record; otherwise a new FridgeFood with the saved code and quantity.
	/// </summary>
	private static FridgeFood SaveToFridgeFood (MemoryCard.Data.FridgeSave savedFood)
	{
		if (savedFood == null) {
			return null;
		}

		FridgeFood foodDetails = new FridgeFood {
			identifier = savedFood.food,
			quantity = savedFood.quantity
		};

		return foodDetails;
	}
	#endregion


	#region Pets
	/// <summary>
	/// Reads PlayerPrefs on each call. Each '|' record holds type, name, health, happiness and
	/// hunger, with commas in the name rejoined: "1,Rex, the Cat,100,80,20" gives name "Rex, the
	/// Cat", health 100, happiness 80 and hunger 20. int.Parse and float.Parse throw on malformed
	/// numbers.
	/// </summary>
	public static List<PetEntity.PetEntityData> GetPets ()
	{
		List<PetEntity.PetEntityData> pets = new List<PetEntity.PetEntityData> ();
		string savedPets = PlayerPrefs.GetString ("Pets");
		if (string.IsNullOrEmpty (savedPets)) {
			return pets;
		}

		string[] petsTable = savedPets.Split ('|');
		for (int i = 0; i < petsTable.Length; i++) {
			List<string> petTable = SplitWithName (petsTable [i], 1, 5);
			PetEntity.PetEntityData pet = new PetEntity.PetEntityData ();
			pet.type = (PetEntity.PetType)int.Parse (petTable [0]);
			pet.name = petTable [1];
			pet.attributes.health = float.Parse (petTable [2], CultureInfo.InvariantCulture);
			pet.attributes.happiness = float.Parse (petTable [3], CultureInfo.InvariantCulture);
			pet.attributes.hunger = float.Parse (petTable [4], CultureInfo.InvariantCulture);
			pets.Add (pet);
		}

		return pets;
	}

	private static void SavePets (List<PetEntity.PetEntityData> pets)
	{
		string savedPets = string.Empty;
		for (int i = 0; i < pets.Count; i++) {
			// Writes each pet in the order GetPets reads it, with the name second and the floats
			// in the invariant culture.
			savedPets += ((int)pets [i].type).ToString () + "," + pets [i].name + "," + pets [i].attributes.health.ToString (CultureInfo.InvariantCulture) + "," + pets [i].attributes.happiness.ToString (CultureInfo.InvariantCulture) + "," + pets [i].attributes.hunger.ToString (CultureInfo.InvariantCulture);
			if (i + 1 < pets.Count) {
				savedPets += "|";
			}
		}

		PlayerPrefs.SetString ("Pets", savedPets);
	}
	#endregion

	/// <summary>
	/// Memory keeps local time, while the stored text is UTC in the round-trip "o" format.
	/// </summary>
	private static void SaveCurrentTime ()
	{
		instance.data.lastLogin = DateTime.Now;
		PlayerPrefs.SetString ("LastLogin", instance.data.lastLogin.ToUniversalTime ().ToString ("o"));
	}

	/// <summary>
	/// With no stored time this returns now, so any interval measured from it starts at zero.
	/// </summary>
	private static DateTime LoadLastLoggedTime ()
	{
		DateTime lastTime;

		if (!PlayerPrefs.HasKey ("LastLogin") || string.IsNullOrEmpty (PlayerPrefs.GetString ("LastLogin"))) {
			lastTime = DateTime.Now;
		} else {
			// Convert.ToDateTime reads the UTC marker of the "o" format and converts the value to
			// local time, so loaded and in-memory values are both local.
			lastTime = Convert.ToDateTime (PlayerPrefs.GetString ("LastLogin"));
		}

		return lastTime;
	}

	/// <summary>
	/// Without an instance, reads the stored time directly. With one, returns the in-memory value,
	/// which stays the default DateTime until LoadData or a save sets it.
	/// </summary>
	public static DateTime GetLastLoggedTime ()
	{
		if (instance == null) {
			return LoadLastLoggedTime ();
		}

		if (instance.data == null)
		{
			return DateTime.Now;
		}

		return instance.data.lastLogin;
	}
	#endregion

	/// <summary>
	/// Component created by StartAutosave that saves on a repeating timer and survives scene loads.
	/// </summary>
	[Serializable]
	public class Autosaver : MonoBehaviour
	{		 
		/// <summary>
		/// Points to the card's data object, captured in Start.
		/// </summary>
		[SerializeField] private Data save;
		/// <summary>
		/// Seconds between autosaves.
		/// </summary>
		[SerializeField] private float timeToSave = 5f; // seg

		public void Start ()
		{
			save = MemoryCard.Get ().data;
			// Started by name so that ResetSavingRoutine can stop it by the same name.
			StartCoroutine ("Saving");
			// Keeps the timer alive across scene changes.
			DontDestroyOnLoad (this.gameObject);
		}

		/// <summary>
		/// Waits timeToSave seconds, saves unless the loaded scene is one of the names listed
		/// below, then starts itself again by name, so one wait is pending at a time.
		/// </summary>
		public IEnumerator Saving ()
		{
			yield return new WaitForSeconds (timeToSave);

			// In these scenes the save is skipped, but the timer keeps running.
			if (Application.loadedLevelName != "Customization" &&
				Application.loadedLevelName != "Intro" &&
				Application.loadedLevelName != "BroomFly" &&
				Application.loadedLevelName != "SpellReflection" && 
				Application.loadedLevelName != "HoppingRabbit" &&
				Application.loadedLevelName != "SpellMemory" && 
				Application.loadedLevelName != "JoKenSpell" && 
				Application.loadedLevelName != "Whackamouse" && 
				Application.loadedLevelName != "Adventure" && 
				Application.loadedLevelName != "PhotoAlbum") {
				MemoryCard.Save ();
			}
			StartCoroutine ("Saving");
		}

		/// <summary>
		/// Stops the pending wait and starts a new one, so the next save comes a full interval
		/// after this call.
		/// </summary>
		public void ResetSavingRoutine ()
		{
			StopCoroutine ("Saving");
			StartCoroutine ("Saving");
		}
	}
}
