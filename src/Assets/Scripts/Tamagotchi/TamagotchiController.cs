/*
 * Keeps the pet's state in one scene-wide MonoBehaviour. Awake pulls attributes, status, current
 * action, studied spell, customization and backpack from MemoryCard; Start spawns the gendered
 * character prefab and settles pending rewards; Update advances whichever timed action or spell
 * study is running. Every stat change goes through UpdateTamagotchiStats, which clamps values,
 * levels the pet up and can set the callLevelUp flag that the next state-changing
 * SetAnimationState call turns into a LEVELUP animation. SetAnimationState drives the Animator
 * through the integer AnimState and the AnimationChanged flag. Its AnimationStateSet coroutine
 * chains timed follow-ups back to an idle variant chosen from low attributes and the time left
 * before sleep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class TamagotchiController : MonoBehaviour {

	/// <summary>
	/// The values are cast to int and written to the Animator's AnimState parameter, so inserting
	/// or reordering entries changes the numbers the animator controller compares against. NONE is
	/// never sent, because SetAnimationState returns on it.
	/// </summary>
	[Serializable]
	public enum TamagotchiAnimationState
	{
		IDLE,
		SLEEP,
		FEED,
		SHOWER,
		HAPPY,
		STUDY,
		NONE,
		DRINK,
		IDLESLEEPY,
		SPELLFAIL,
		SPELLRIGHT,
		IDLEDIRTY,
		BRUSHINGTEETH,
		IDLESAD,
		IDLEWAND,
		BATSHOWER,
		SPELLEXPLODE,
		TRANSFORMSPELL,
		WAVE,
		REVERTFORM,
		LEVELUP,
		MAGICSHOWER,
		MAGICBRUSH,
		WAVEDIRTY
	}

	public enum Gender
	{
		MALE,
		FEMALE
	}

	public enum Form {
		HUMAN,
		MOUSE,
		BUNNY,
		BAT
	}

	/// <summary>
	/// Set to the latest instance in Awake; SetSimpleAction reads the busy flag through this
	/// reference.
	/// </summary>
	public static TamagotchiController instance = null;

	public TamagotchiCustomization myCustomization;

	/// <summary>
	/// The context menu entry calls UpdateHUD from the Inspector, to reload the HUD after these
	/// values are edited by hand.
	/// </summary>
	[ContextMenuItem ("Update Attributes", "UpdateHUD")]
	public TamagotchiAttributes myTamagotchiAttributes;
	public TamagotchiBehaviour tamagotchiBehaviour;
	public TamagotchiSimpleAction myCurrentAction;
	public SpellDetails myCurrentStudy;
	public List<TamagotchiItem> myItems;

	public Animator anim;
	public TamagotchiAnimationState animState;
	public List<LevelUpValues> levelUpInfo;
	public List<RankUpValues> rankUpValues;

	/// <summary>
	/// Level-ups stop once level reaches maxLevel - 1, so with 35 the highest level value reached
	/// is 34; experience then stays clamped at maxExperience.
	/// </summary>
	[SerializeField]
	private int maxLevel = 35;
	/// <summary>
	/// Passed to IsLessThanToSleepTime; when that reports true, idle becomes IDLESLEEPY whatever
	/// the attributes are.
	/// </summary>
	public int idleSleep = 30;

	//Attribute max percent to be in sad state
	private float attributesPercentToBeInLowState = 0.2f;

	/// <summary>
	/// Set by UpdateTamagotchiStats on a non-forced level-up. The next SetAnimationState call that
	/// actually changes state consumes it, shows LEVELUP instead of the requested state and refills
	/// the attributes.
	/// </summary>
	private bool callLevelUp;

	public tk2dUIProgressBar actionBar;

	public GameObject malePrefab;
	public GameObject femalePrefab;

	/// <summary>
	/// Left at zero, the spawned prefab keeps its own scale.
	/// </summary>
	public Vector3 stageSize;

	private string _lastLevel;

	public GameObject tamagotchiObject;
	public Transform sleepPosition;
	/// <summary>
	/// Captured after stageSize is applied; night mode shrinks the character relative to it and
	/// daytime restores it.
	/// </summary>
	public Vector3 initialScale;
	public GameObject nightFade;

	public int screenshotCounter;

	public string lastLevel {
		get {
			return _lastLevel;
		}
		set {
			_lastLevel = value;
		}
	}

	public GameObject attributeWarning;


	/// <summary>
	/// Loads the save only when MemoryCard is not yet loaded, then copies each saved part into the
	/// fields. maxExperience is recomputed from the level rather than taken from the save, and so
	/// is rank, so editing levelUpInfo or rankUpValues changes both for existing saves.
	/// </summary>
	void Awake () {

		instance = this;

		if(!MemoryCard.IsLoaded)
			MemoryCard.Load ();
		
		myTamagotchiAttributes = MemoryCard.GetAttributes ();
		tamagotchiBehaviour = MemoryCard.GetStatus ();
		myCurrentAction = MemoryCard.GetCurrentAction ();
		myCurrentStudy = MemoryCard.GetLearningSpell ();
		myCustomization = MemoryCard.GetCustomization ();



		myItems = MemoryCard.LoadBackpack ();

		// Levels covered by levelUpInfo use their table entry; beyond it the threshold comes from
		// the formula. E.g. level 2 past the table gives LevelToXp(3) - 1 = 177 - 1 = 176.
		LevelUpValues currentLevelUpgrade;
		if (myTamagotchiAttributes.level < levelUpInfo.Count) {
			currentLevelUpgrade = levelUpInfo [myTamagotchiAttributes.level];
		} else {
			currentLevelUpgrade = new LevelUpValues ();
			currentLevelUpgrade.maxExperience = LevelToXp (myTamagotchiAttributes.level + 1) - 1;
		}
		myTamagotchiAttributes.maxExperience = currentLevelUpgrade.maxExperience;

		// Qualifying entries overwrite earlier ones, so rank ends as the last examined entry whose
		// minLevel is at most level + 1. E.g. minLevels 1, 5, 10, 20 with level 4: 5 ≥ 1 and 5 ≥
		// 5, so the rank of the second entry is kept.
		for (int r = 0; r < rankUpValues.Count - 1; r++) {
			if (myTamagotchiAttributes.level + 1 >= rankUpValues [r].minLevel) {
				myTamagotchiAttributes.rank = rankUpValues [r].rank;
			}
		}

	
	}

	/// <summary>
	/// Does nothing when no HUD controller exists, so scenes without a HUD can still call it.
	/// </summary>
	public void UpdateHUD() {
		if(TamagotchiHUDController.instance != null)
			TamagotchiHUDController.instance.LoadHUD ();
	}

	/// <summary>
	/// Makes sure the wand chosen in customization also exists in the backpack. For the two known
	/// wand keys, it adds one matching item when absent and marks it as in use. Other keys leave
	/// the backpack unchanged, and a wand already present keeps its current isUsing state.
	/// </summary>
	void CheckForWand() {
		string wandKeyName = myCustomization.wand;

		switch (wandKeyName) {
		case "varinha_estrela":
			if (myItems.Find (x => x.myType == TamagotchiItem.ItemType.WAND_STAR_SILVER) == null) {
				if(myItems == null)
					myItems = new List<TamagotchiItem> ();
				
				AddItem (TamagotchiItem.ItemType.WAND_STAR_SILVER, 1);

				TamagotchiItem starWand = myItems.Find (x => x.myType == TamagotchiItem.ItemType.WAND_STAR_SILVER);
				starWand.isUsing = true;

			}
			break;
		case "varinha_sol":
			if (myItems.Find (x => x.myType == TamagotchiItem.ItemType.WAND_SUN_GOLD) == null) {
				if(myItems == null)
					myItems = new List<TamagotchiItem> ();
				
				AddItem (TamagotchiItem.ItemType.WAND_SUN_GOLD, 1);

				TamagotchiItem sunWand = myItems.Find (x => x.myType == TamagotchiItem.ItemType.WAND_SUN_GOLD);
				sunWand.isUsing = true;

			}
			break;

		default:
			break;
		}
	}

	// Use this for initialization
	void Start () {

		// Order matters: the HUD receives the attributes object before it is loaded, and the
		// character must exist before SetCorrectIdleAnimation, which reads the Animator that
		// InstantiateCharacterAsset assigns.
		if(TamagotchiHUDController.instance != null)
			TamagotchiHUDController.instance.myTamagotchi = myTamagotchiAttributes;

		InstantiateCharacterAsset ();

		CheckForWand ();

		SetCorrectIdleAnimation ();

		// Coins queued through CoinsToAdd are granted once, the key is deleted, and the status is
		// saved.
		if(PlayerPrefs.GetInt("CoinsToAdd") > 0) {
			UpdateCoins(PlayerPrefs.GetInt("CoinsToAdd"));
			PlayerPrefs.DeleteKey("CoinsToAdd");
			MemoryCard.SetStatus(tamagotchiBehaviour);
		}

		// Queued XP is granted two seconds later through ReceiveXP, invoked by name, rather than
		// during Start.
		if(PlayerPrefs.GetInt("XPToGet") > 0) {
			Invoke("ReceiveXP", 2f);
		}

		UpdateHUD ();

		CheckForAdventureItems ();

		// Outside the Room scene, the snore loop starts at load when it is already sleep time.
		if(GameActionsController.instance != null && GameActionsController.instance.IsInSleepTime() && 
			Application.loadedLevelName != "Room") {
			SoundController.Static_PlaySound (ClipID.SFX_SNORE, true, 0f);
		}

		if (TamagotchiHUDController.instance != null) {
			TamagotchiHUDController.instance.UpdateNameHUD ();
		}
		// Autosave starts only after loading and all pending rewards have been applied.
		MemoryCard.StartAutosave ();

	}

	/// <summary>
	/// Applies queued XP as a forced update, so a resulting level-up plays LEVELUP and refills
	/// attributes at once instead of waiting for the next animation change. The key is deleted
	/// before the stats change, so the reward is consumed once.
	/// </summary>
	public void ReceiveXP() {
		AttributesModifier att = new AttributesModifier ();
		att.experienceModifier = PlayerPrefs.GetInt("XPToGet");
		PlayerPrefs.DeleteKey ("XPToGet");
		UpdateTamagotchiStats (att, true, true);
	}

	/// <summary>
	/// The magnifier key works as a lasting flag and only adds the item when it is missing. The two
	/// XP keys hold counts that are added and then reset to 0, so each count is granted once. E.g.
	/// XP_HALF_UP = 3 adds three XP_HALF_UP items and stores 0.
	/// </summary>
	public void CheckForAdventureItems() {
		if (PlayerPrefs.HasKey ("WAND_MAGNIFIER") && PlayerPrefs.GetInt ("WAND_MAGNIFIER") == 1) {
			TamagotchiItem magnifier = myItems.Find (x => x.myType == TamagotchiItem.ItemType.WAND_MAGNIFIER);
			if (magnifier == null)
				AddItem (TamagotchiItem.ItemType.WAND_MAGNIFIER);
		}
		if (PlayerPrefs.HasKey ("XP_HALF_UP")) {
			int halfUp = PlayerPrefs.GetInt("XP_HALF_UP");
			if (halfUp != 0)
				AddItem (TamagotchiItem.ItemType.XP_HALF_UP, halfUp);
			PlayerPrefs.SetInt ("XP_HALF_UP", 0);
		}
		if (PlayerPrefs.HasKey ("XP_LEVEL_UP")) {
			int levelUp = PlayerPrefs.GetInt("XP_LEVEL_UP");
			if (levelUp != 0)
				AddItem (TamagotchiItem.ItemType.XP_LEVEL_UP, levelUp);
			PlayerPrefs.SetInt ("XP_LEVEL_UP", 0);
		}
	}

	/// <summary>
	/// Spawns the male or female prefab at this transform and parents it here so it moves with it.
	/// The Animator must be assigned before SetAnimationState and ChangeCurrentFormAnimation, which
	/// both use it. ResetCurrentAction at the end clears any busy, study or forced flags loaded
	/// from the save and stores the cleared status, so an action in progress at save time is not
	/// resumed.
	/// </summary>
	public void InstantiateCharacterAsset() {
		tamagotchiObject = Instantiate (myCustomization.isMale ? malePrefab : femalePrefab, this.transform.position, Quaternion.identity) as GameObject;

		tamagotchiObject.transform.SetParent (this.transform);

		if(stageSize != Vector3.zero)
			tamagotchiObject.transform.localScale = stageSize;
		
		anim = tamagotchiObject.GetComponent<Animator> ();
		SetAnimationState (TamagotchiAnimationState.IDLE);
		ChangeCurrentFormAnimation ();

		initialScale = tamagotchiObject.transform.localScale;
		ResetCurrentAction ();
	}

	/// <summary>
	/// Stores the new form in the behaviour that MemoryCard saves, and switches the Animator form
	/// flags to match.
	/// </summary>
	public void OnTransmorph(Forms f) {
		tamagotchiBehaviour.currentForm = f;
		ChangeCurrentFormAnimation ();
	}

	/// <summary>
	/// Sets exactly one of three Animator flags; MOUSE and BUNNY share IsMouseBunny. Returns early
	/// when no Animator has been assigned yet.
	/// </summary>
	public void ChangeCurrentFormAnimation() {
		if (anim == null)
			return;

		if (tamagotchiBehaviour.currentForm == Forms.HUMAN) {
			anim.SetBool ("IsHuman", true);
			anim.SetBool ("IsMouseBunny", false);
			anim.SetBool ("IsBat", false);
		} else if (tamagotchiBehaviour.currentForm == Forms.BUNNY || tamagotchiBehaviour.currentForm == Forms.MOUSE) {
			anim.SetBool ("IsHuman", false);
			anim.SetBool ("IsMouseBunny", true);
			anim.SetBool ("IsBat", false);
		} else if (tamagotchiBehaviour.currentForm == Forms.BAT) {
			anim.SetBool ("IsHuman", false);
			anim.SetBool ("IsMouseBunny", false);
			anim.SetBool ("IsBat", true);
		}
	}

	/// <summary>
	/// Central way to change animations. A request equal to the current AnimState integer is
	/// ignored entirely, including the pending level-up and the sound. Repeated calls, such as
	/// UpdateNightCheck requesting SLEEP every frame, therefore restart nothing.
	/// </summary>
	public void SetAnimationState(TamagotchiAnimationState stateToSet) {
		if (stateToSet == TamagotchiAnimationState.NONE)
			return;

		if (anim.GetInteger ("AnimState") != (int)stateToSet) {

			// A pending level-up replaces whatever state was asked for. E.g. a finishing simple
			// action calls UpdateTamagotchiStats, which sets callLevelUp, and then requests HAPPY;
			// this branch turns that request into LEVELUP and refills the four attributes.
			if (callLevelUp) {
				stateToSet = TamagotchiAnimationState.LEVELUP;
				callLevelUp = false;
				FillAllAttributes ();
			}

			// Casting the transform spell while already transformed plays the revert animation
			// instead.
			if (stateToSet == TamagotchiAnimationState.TRANSFORMSPELL && tamagotchiBehaviour.currentForm != Forms.HUMAN)
				stateToSet = TamagotchiAnimationState.REVERTFORM;

			animState = stateToSet;
			anim.SetInteger ("AnimState", (int)animState);
			anim.SetBool ("AnimationChanged", true);
			ChangeCurrentFormAnimation ();
			// Delayed transitions from a previous state are cancelled so they cannot override this
			// one; they are stopped by name because they were started by name. AnimationStateSet
			// then clears AnimationChanged one frame later and may schedule a new follow-up.
			StopCoroutine ("SetLevelUpAfterSeconds");
			StopCoroutine ("SetHappyAfterSeconds");
			StopCoroutine ("SetIdleAfterSeconds");
			StartCoroutine ("AnimationStateSet");
			// Any looping sound from the previous state stops before the new state's sound starts.
			SoundController.StopSFX ();
			switch (stateToSet) {

			case TamagotchiAnimationState.DRINK:
				SoundController.Static_PlaySound (ClipID.SFX_DRINK1, true, 0f);
				break;

			case TamagotchiAnimationState.FEED:
				SoundController.Static_PlaySound (ClipID.SFX_EAT, true, 0f);
				break;

			case TamagotchiAnimationState.SLEEP:
				SoundController.Static_PlaySound (ClipID.SFX_SNORE, true, 0f);
				// Outside the Room scene, the sleeping character is moved to (5000, 5000, 5000),
				// away from the view; in Room it goes to sleepPosition.
				tamagotchiObject.transform.position = 
					animState == TamagotchiAnimationState.SLEEP && SceneManager.GetActiveScene ().name != "Room" ?
					Vector3.one * 5000 : sleepPosition.position;
				break;
			
			case TamagotchiAnimationState.SHOWER:
				SoundController.Static_PlaySound (ClipID.SFX_BATH, true, 0f);
				break;

			case TamagotchiAnimationState.BRUSHINGTEETH:
				SoundController.Static_PlaySound (ClipID.SFX_BRUSHTEETH, true, 0f);
				break;

			case TamagotchiAnimationState.SPELLEXPLODE:
				SoundController.Static_PlaySound (ClipID.SFX_EXPLOSION1, false, 0f);
				break;

			case TamagotchiAnimationState.SPELLRIGHT:
				break;

			case TamagotchiAnimationState.LEVELUP:
				SoundController.Static_PlaySound (ClipID.SFX_LVL_UP, false, 0f);
				break;

			case TamagotchiAnimationState.WAVE:
				if (myCustomization.isMale) {
					SoundController.Static_PlaySound (ClipID.SFX_POKEMALEHAPPY, false, 0f);
				} else {
					SoundController.Static_PlaySound (ClipID.SFX_POKEFEMALEHAPPY, false, 0f);
				}
				break;

			case TamagotchiAnimationState.WAVEDIRTY:
				if (myCustomization.isMale) {
					SoundController.Static_PlaySound (ClipID.SFX_POKEMALESAD, false, 0f);
				} else {
					SoundController.Static_PlaySound (ClipID.SFX_POKEFEMALESAD, false, 0f);
				}
				break;

			case TamagotchiAnimationState.TRANSFORMSPELL:
				break;
			case TamagotchiAnimationState.REVERTFORM:
				break;
			
			case TamagotchiAnimationState.MAGICSHOWER:
				break;
			
			case TamagotchiAnimationState.MAGICBRUSH:
				break;
				
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Writes the Animator directly: there is no same-state check, no level-up substitution, no
	/// sound and no coroutine, so AnimationChanged stays true until something else clears it.
	/// </summary>
	public void SetAnimationIngame(TamagotchiAnimationState animation) {
		animState = animation;
		anim.SetInteger ("AnimState", (int)animState);
		anim.SetBool ("AnimationChanged", true);
	}

	/// <summary>
	/// Refills through UpdateTamagotchiStats rather than by assignment, so the pet manager is
	/// updated too, and no floating text is shown. E.g. maxEnergy 100 and energy 35 give an
	/// energyModifier of 65. Experience is untouched, so this cannot trigger another level-up.
	/// </summary>
	void FillAllAttributes(){

		AttributesModifier allAttributesToFillThemUp = new AttributesModifier ();
		allAttributesToFillThemUp.energyModifier = myTamagotchiAttributes.maxEnergy - myTamagotchiAttributes.energy;
		allAttributesToFillThemUp.manaModifier = myTamagotchiAttributes.maxMana - myTamagotchiAttributes.mana;
		allAttributesToFillThemUp.hygieneModifier = myTamagotchiAttributes.maxHygiene - myTamagotchiAttributes.hygiene;
		allAttributesToFillThemUp.happinessModifier = myTamagotchiAttributes.maxHappiness - myTamagotchiAttributes.happiness;
		UpdateTamagotchiStats (allAttributesToFillThemUp, false, false);

	}

	/// <summary>
	/// Waits one frame so the Animator sees AnimationChanged for at least one update, then clears
	/// it. The state is read back from the Animator, so whatever state is current by then decides
	/// the follow-up: LEVELUP returns to idle after 1.8 s, WAVE after 1 s, and WAVEDIRTY after 1 s
	/// in human form or 1.5 s otherwise.
	/// </summary>
	IEnumerator AnimationStateSet() {
		yield return null;

		anim.SetBool ("AnimationChanged", false);

		if (anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.HAPPY) {
			StartCoroutine ("SetIdleAfterSeconds", 3);
		} else if (anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.LEVELUP) {
			StartCoroutine ("SetIdleAfterSeconds", 1.8f);
		} else if (anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.WAVE) {
			StartCoroutine ("SetIdleAfterSeconds", 1f);
		} else if (anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.WAVEDIRTY) {
			if(tamagotchiBehaviour.currentForm == Forms.HUMAN)
				StartCoroutine ("SetIdleAfterSeconds", 1f);
			else 
				StartCoroutine ("SetIdleAfterSeconds", 1.5f);
		} else if(anim.GetInteger("AnimState") == (int)TamagotchiAnimationState.SPELLRIGHT) {
			// After a successful spell, a pending level-up plays next, otherwise HAPPY. Non-human
			// forms wait 3 s instead of 1.9 s. Each of these later states returns to idle through
			// the branches above.
			if (callLevelUp) {
				if(tamagotchiBehaviour.currentForm == Forms.HUMAN)
					StartCoroutine ("SetLevelUpAfterSeconds", 1.9f);
				else
					StartCoroutine ("SetLevelUpAfterSeconds", 3f);
			}
			else {
				if(tamagotchiBehaviour.currentForm == Forms.HUMAN)
					StartCoroutine ("SetHappyAfterSeconds", 1.9f);
				else
					StartCoroutine ("SetHappyAfterSeconds", 3f);
			}
		}
	}

	IEnumerator SetLevelUpAfterSeconds(float seconds) {
		yield return new WaitForSeconds (seconds);
		SetAnimationState (TamagotchiAnimationState.LEVELUP);
	}

	IEnumerator SetHappyAfterSeconds(float seconds) {
		yield return new WaitForSeconds (seconds);
		SetAnimationState (TamagotchiAnimationState.HAPPY);
	}

	/// <summary>
	/// The idle variant is chosen when the timer fires, so attribute changes made during the delay
	/// are taken into account.
	/// </summary>
	IEnumerator SetIdleAfterSeconds(float seconds) {
		yield return new WaitForSeconds (seconds);
		SetAnimationState (GetCorrectIdleAnimation ());
	}

	/// <summary>
	/// Assigns the maxima directly, with no clamping, pet-manager update, HUD text or level check,
	/// unlike FillAllAttributes.
	/// </summary>
	public void FillAttributes() {
		myTamagotchiAttributes.energy = myTamagotchiAttributes.maxEnergy;
		myTamagotchiAttributes.mana = myTamagotchiAttributes.maxMana;
		myTamagotchiAttributes.hygiene = myTamagotchiAttributes.maxHygiene;
		myTamagotchiAttributes.happiness = myTamagotchiAttributes.maxHappiness;
	}

	void AttributeHack() {
		if (Input.GetKeyDown (KeyCode.Keypad1)) {
			AttributesModifier att = new AttributesModifier ();
			att.energyModifier = -10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad2)) {
			AttributesModifier att = new AttributesModifier ();
			att.manaModifier = -10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad3)) {
			AttributesModifier att = new AttributesModifier ();
			att.hygieneModifier = -10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad0)) {
			AttributesModifier att = new AttributesModifier ();
			att.happinessModifier = -10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad4)) {
			AttributesModifier att = new AttributesModifier ();
			att.energyModifier = 10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad5)) {
			AttributesModifier att = new AttributesModifier ();
			att.manaModifier = 10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad6)) {
			AttributesModifier att = new AttributesModifier ();
			att.hygieneModifier = 10f;
			UpdateTamagotchiStats (att);
		}
		if (Input.GetKeyDown (KeyCode.Keypad8)) {
			AttributesModifier att = new AttributesModifier ();
			att.happinessModifier = 10f;
			UpdateTamagotchiStats (att);
		}
	}

	// Update is called once per frame
	void Update () {


		// Night handling runs every frame, before and separately from any action.
		UpdateNightCheck ();

		//Action busy
		if (tamagotchiBehaviour.isBusy) {
			// While a bathroom or curtain scroll is moving, the rest of Update is skipped, so
			// action and study timers pause. SetBathroomAction relies on this: the pet is already
			// marked busy while it waits, and no timer advances until the scroll arrives.
			if (
				(BathroomScroll.instance && BathroomScroll.instance.moving) ||
				(CurtainScroll.instance && CurtainScroll.instance.Moving)
			) {
				return;
			}
			// The progress bar stays hidden for actions that end in a spell cast.
			if (!tamagotchiBehaviour.callSpellOnActionEnd) {
				actionBar.gameObject.SetActive (true);
			}
		} else {
			actionBar.gameObject.SetActive (false);
		}


		if (tamagotchiBehaviour.isBusy) {
			//if is executing, give the attributes and check if it is finished
			if (tamagotchiBehaviour.isExecutingSimpleAction) {
				float actionDuration = 0f;
				// A non-zero transformedTime replaces actionTime while the pet is in a non-human
				// form.
				if (myCurrentAction.transformedTime != 0f && tamagotchiBehaviour.currentForm != Forms.HUMAN) {
					actionDuration = myCurrentAction.transformedTime;
				} else {
					actionDuration = myCurrentAction.actionTime;
				}
				if (tamagotchiBehaviour.currentActionTime < actionDuration) {
					tamagotchiBehaviour.currentActionTime += Time.deltaTime;
					// The bar counts down from 1 to 0. E.g. an action duration of 4 s shows 0.75
					// after 1 s.
					actionBar.Value = 1 - tamagotchiBehaviour.currentActionTime / actionDuration;
				} else {
					tamagotchiBehaviour.currentActionTime = actionDuration;
					// The action's full modifier is applied once, at the end, with floating text.
					// isForcedUpdate is false, so a level-up here only sets callLevelUp, and the
					// next state change, such as the HAPPY request below, plays it.
					UpdateTamagotchiStats (myCurrentAction.attributesModifier, true, false);
					actionBar.Value = 0;
					tamagotchiBehaviour.currentActionTime = 0f;
					tamagotchiBehaviour.isBusy = false;
					tamagotchiBehaviour.isExecutingSimpleAction = false;
					if (myCurrentAction.action == ExecutableActions.BRUSHTEETH)
						ToothbrushChanger.instance.ChangeSprite (false);
					// A forced action, such as sleep started through SetForcedAction, restores the
					// normal background theme when it ends.
					if (tamagotchiBehaviour.isForcedAction) {
						tamagotchiBehaviour.isForcedAction = false;
					
						GameActionsController.instance.SetCorrectBgTheme (false);

					}
					// The queued spell method is called by name on SpellManager through
					// SendMessage, and the action's cooldown restarts; plain actions play the
					// completion sound instead.
					if (tamagotchiBehaviour.callSpellOnActionEnd) {
						SpellManager.instance.SendMessage (tamagotchiBehaviour.spellMethodName);
						tamagotchiBehaviour.callSpellOnActionEnd = false;
						myCurrentAction.currentCooldown = myCurrentAction.cooldown;



					} else {
						SoundController.Static_PlaySound (ClipID.SFX_TASKCOMLPETED, false, 0f);
					}

					SetAnimationState (TamagotchiAnimationState.HAPPY);
					// After a shower, the curtain animates to the sink through
					// FinishBathroomShower.
					if (myCurrentAction.action == ExecutableActions.SHOWER) {
						StartCoroutine("FinishBathroomShower");
					}
				}

			//if is studying, give it the correct amount of attributes every frame until it's finished
			} else if (tamagotchiBehaviour.isStudying) {
				// Study pays its attributes a little each frame while the bar fills upward. E.g. 3
				// s into a 12 s study, the bar shows 0.25.
				if (myCurrentStudy.currentTimeStudied < myCurrentStudy.timeToLearn) {
					myCurrentStudy.currentTimeStudied += Time.deltaTime;
					actionBar.Value = myCurrentStudy.currentTimeStudied / myCurrentStudy.timeToLearn;

					GiveStudyAttributes ();

				} else {
					// On completion the spell is unlocked and flagged for the new-spell effects;
					// SPELLRIGHT then chains to LEVELUP or HAPPY in AnimationStateSet.
					SetAnimationState (TamagotchiAnimationState.SPELLRIGHT);
					actionBar.Value = 1f;
					tamagotchiBehaviour.currentActionTime = 0f;
					tamagotchiBehaviour.isBusy = false;
					tamagotchiBehaviour.isStudying = false;

					myCurrentStudy.enabled = true;
					myCurrentStudy.recentEnabled = true;
					myCurrentStudy.showNewSpellBarEffect = true;
					myCurrentStudy.showNewSpellButtonEffect = true;

					// Until the tutorial ends, experience is set to 90 when a study finishes,
					// replacing whatever experience the study gave.
					if(!TutorialMasterManager.IsEnded)
						myTamagotchiAttributes.experience = 90f;
				}
			}
		} 
	}

	/// <summary>
	/// Runs every frame with three cases. During sleep time, it hides child renderers outside Room,
	/// places and shrinks the character, shows the night overlay and requests SLEEP. When sleep
	/// time has ended but SLEEP is still the state, it only keeps that placement and scale until
	/// another animation takes over. Otherwise it restores scale and position, and only when the
	/// night overlay object exists.
	/// </summary>
	void UpdateNightCheck() {
		if(GameActionsController.instance != null && GameActionsController.instance.IsInSleepTime()) {
			if(Application.loadedLevelName != "Room") {
				// The child lookup covers the spawned character because it is parented to this
				// transform.
				MeshRenderer[] renderers = this.GetComponentsInChildren<MeshRenderer> ();
				foreach (MeshRenderer r in renderers) {
					r.enabled = false;
				}
				SpriteRenderer[] childSprites = this.GetComponentsInChildren<SpriteRenderer> ();
				foreach (SpriteRenderer s in childSprites) {
					s.enabled = false;
				}
			}
			// animState is read before this frame's SLEEP request. SetAnimationState's SLEEP case
			// repeats the same placement once the state changes, so the first night frame still
			// ends at the right spot.
			tamagotchiObject.transform.position = 
				animState == TamagotchiAnimationState.SLEEP && SceneManager.GetActiveScene ().name != "Room" ?
				Vector3.one * 5000 : sleepPosition.position;
			// Width and height become 75% of initialScale and z is forced to 1, e.g. (2, 2, 2)
			// becomes (1.5, 1.5, 1).
			tamagotchiObject.transform.localScale = new Vector3 (initialScale.x - initialScale.x * 0.25f, initialScale.y - initialScale.y * 0.25f, 1f);

			if(IAmTheNight.instance != null) {
				IAmTheNight.instance.gameObject.SetActive (true);
				IAmTheNight.instance.nightRenderer.enabled = true;
			}

			SetAnimationState (TamagotchiAnimationState.SLEEP);

		} else if(animState == TamagotchiAnimationState.SLEEP) {
			tamagotchiObject.transform.position = 
				animState == TamagotchiAnimationState.SLEEP && SceneManager.GetActiveScene ().name != "Room" ?
				Vector3.one * 5000 : sleepPosition.position;
			tamagotchiObject.transform.localScale = new Vector3 (initialScale.x - initialScale.x * 0.25f, initialScale.y - initialScale.y * 0.25f, 1f);
		} else {
			if(IAmTheNight.instance != null) {
				IAmTheNight.instance.gameObject.SetActive (false);

				tamagotchiObject.transform.localScale = initialScale;
				tamagotchiObject.transform.position = this.transform.position;
			}
		}
	}

	/// <summary>
	/// Checks in priority order: closeness to sleep time, then energy, happiness and hygiene at or
	/// below 20% of their maximum. E.g. with maxEnergy 100, energy 20 gives IDLESLEEPY, while 21
	/// passes on to the next check. Mana never affects the idle choice.
	/// </summary>
	public TamagotchiAnimationState GetCorrectIdleAnimation() {
		if(GameActionsController.instance != null && GameActionsController.instance.IsLessThanToSleepTime(idleSleep))
			return TamagotchiAnimationState.IDLESLEEPY;
		if(attributesPercentToBeInLowState * myTamagotchiAttributes.maxEnergy >= myTamagotchiAttributes.energy)
			return TamagotchiAnimationState.IDLESLEEPY;
		if(attributesPercentToBeInLowState * myTamagotchiAttributes.maxHappiness >= myTamagotchiAttributes.happiness)
			return TamagotchiAnimationState.IDLESAD;
		if(attributesPercentToBeInLowState * myTamagotchiAttributes.maxHygiene >= myTamagotchiAttributes.hygiene)
			return TamagotchiAnimationState.IDLEDIRTY;

		return TamagotchiAnimationState.IDLE;
	}

	/// <summary>
	/// Requires BodyPartsManager; in scenes without it, nothing here runs, including the warning
	/// update.
	/// </summary>
	public void SetCorrectIdleAnimation() {


		if (BodyPartsManager.instance == null) {
			return;
		}
		if (attributesPercentToBeInLowState * myTamagotchiAttributes.maxHygiene >= myTamagotchiAttributes.hygiene) {
			BodyPartsManager.instance.SetDirty(true);
		} else {
			BodyPartsManager.instance.SetDirty(false);
		}

		// The idle is refreshed only when an idle variant is already playing, so an action or a
		// short animation is never interrupted here.
		if (anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.IDLE || anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.IDLEDIRTY || 
			anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.IDLESAD || anim.GetInteger ("AnimState") == (int)TamagotchiAnimationState.IDLESLEEPY)
			SetAnimationState (GetCorrectIdleAnimation ());
		
		// Each attribute at or below 20% of its maximum adds one warning; mana counts here even
		// though it does not affect the idle.
		List<Warnings> details = new List<Warnings> ();
		if (attributesPercentToBeInLowState * myTamagotchiAttributes.maxEnergy >= myTamagotchiAttributes.energy)
			details.Add (Warnings.ENERGY);
		if (attributesPercentToBeInLowState * myTamagotchiAttributes.maxHappiness >= myTamagotchiAttributes.happiness)
			details.Add (Warnings.HAPPINESS);
		if (attributesPercentToBeInLowState * myTamagotchiAttributes.maxHygiene >= myTamagotchiAttributes.hygiene)
			details.Add (Warnings.HIGYENE);
		if (attributesPercentToBeInLowState * myTamagotchiAttributes.maxMana >= myTamagotchiAttributes.mana)
			details.Add (Warnings.MANA);

		// During sleep time the warning panel is hidden even when attributes are low.
		if (details.Count == 0 || GameActionsController.instance.IsInSleepTime()) {
			attributeWarning.SetActive (false);
		} else {
			attributeWarning.SetActive (true);
			attributeWarning.GetComponent<AttributeWarningDisplay> ().CreateWarnings (details);
		}
	}

	/// <summary>
	/// Clears every busy, study, forced and pending-spell flag and saves the status at once;
	/// myCurrentAction and myCurrentStudy are left as they are.
	/// </summary>
	public void ResetCurrentAction() {
		tamagotchiBehaviour.isBusy = false;
		tamagotchiBehaviour.isExecutingSimpleAction = false;
		tamagotchiBehaviour.isStudying = false;
		tamagotchiBehaviour.isForcedAction = false;
		tamagotchiBehaviour.currentActionTime = 0f;
		tamagotchiBehaviour.callSpellOnActionEnd = false;
		MemoryCard.SetStatus (tamagotchiBehaviour);
	}

	/// <summary>
	/// Pays only the difference between the share due at the current progress and what has already
	/// been paid, so totals follow progress regardless of frame rate. E.g. experience 50 over a
	/// timeToLearn of 10: at 4 s the due share is 20, and with 15 already paid this frame gives 5
	/// and records 20. No floating text is shown for these small steps.
	/// </summary>
	void GiveStudyAttributes() {
		float timeRatio = myCurrentStudy.currentTimeStudied / myCurrentStudy.timeToLearn;

		AttributesModifier currentStudyModifier = new AttributesModifier ();
		currentStudyModifier.energyModifier = myCurrentStudy.attributes.energyModifier * timeRatio - myCurrentStudy.attributesAlreadyGiven.energyModifier;
		currentStudyModifier.happinessModifier = myCurrentStudy.attributes.happinessModifier * timeRatio - myCurrentStudy.attributesAlreadyGiven.happinessModifier;
		currentStudyModifier.hygieneModifier = myCurrentStudy.attributes.hygieneModifier * timeRatio - myCurrentStudy.attributesAlreadyGiven.hygieneModifier;
		currentStudyModifier.manaModifier = myCurrentStudy.attributes.manaModifier * timeRatio - myCurrentStudy.attributesAlreadyGiven.manaModifier;
		currentStudyModifier.experienceModifier = myCurrentStudy.attributes.experienceModifier * timeRatio - myCurrentStudy.attributesAlreadyGiven.experienceModifier;
		UpdateTamagotchiStats (currentStudyModifier, false);

		myCurrentStudy.attributesAlreadyGiven.energyModifier = myCurrentStudy.attributes.energyModifier * timeRatio;
		myCurrentStudy.attributesAlreadyGiven.happinessModifier = myCurrentStudy.attributes.happinessModifier * timeRatio;
		myCurrentStudy.attributesAlreadyGiven.hygieneModifier = myCurrentStudy.attributes.hygieneModifier * timeRatio;
		myCurrentStudy.attributesAlreadyGiven.manaModifier = myCurrentStudy.attributes.manaModifier * timeRatio;
		myCurrentStudy.attributesAlreadyGiven.experienceModifier = myCurrentStudy.attributes.experienceModifier * timeRatio;
	}

	/// <summary>
	/// Modifiers are added first, floating text uses the raw modifiers, and then each value is
	/// clamped to the range from 0 to its maximum. Because experience is clamped to maxExperience,
	/// the level check fires when it reaches that maximum exactly, and any excess is dropped when
	/// experience resets to 0. E.g. maxExperience 114 with experience 100 + 30 clamps to 114 and
	/// levels up carrying 0.
	/// </summary>
	public void UpdateTamagotchiStats (AttributesModifier myCurrentAttributesModifier, bool createModifierEffect = true, bool isForcedUpdate = false) {

		myTamagotchiAttributes.energy += myCurrentAttributesModifier.energyModifier;
		myTamagotchiAttributes.hygiene += myCurrentAttributesModifier.hygieneModifier;
		myTamagotchiAttributes.mana += myCurrentAttributesModifier.manaModifier;
		myTamagotchiAttributes.happiness += myCurrentAttributesModifier.happinessModifier;
		myTamagotchiAttributes.experience += myCurrentAttributesModifier.experienceModifier;

		if (PetManager.instance != null)
			PetManager.instance.UpdatePetStats ();
		
		if (createModifierEffect) {
			if(myCurrentAttributesModifier.energyModifier != 0)
				TamagotchiHUDController.instance.CreateTextEffectInBottle (Bottle.ENERGY, myCurrentAttributesModifier.energyModifier.ToString());
			if(myCurrentAttributesModifier.hygieneModifier != 0)
				TamagotchiHUDController.instance.CreateTextEffectInBottle (Bottle.HYGIENE, myCurrentAttributesModifier.hygieneModifier.ToString());
			if(myCurrentAttributesModifier.manaModifier != 0)
				TamagotchiHUDController.instance.CreateTextEffectInBottle (Bottle.MANA, myCurrentAttributesModifier.manaModifier.ToString());
			if(myCurrentAttributesModifier.happinessModifier != 0)
				TamagotchiHUDController.instance.CreateTextEffectInBottle (Bottle.HAPPINESS, myCurrentAttributesModifier.happinessModifier.ToString());
		}

		myTamagotchiAttributes.energy = Mathf.Clamp (myTamagotchiAttributes.energy, 0f, myTamagotchiAttributes.maxEnergy);
		myTamagotchiAttributes.hygiene = Mathf.Clamp (myTamagotchiAttributes.hygiene, 0f, myTamagotchiAttributes.maxHygiene);
		myTamagotchiAttributes.mana = Mathf.Clamp (myTamagotchiAttributes.mana, 0f, myTamagotchiAttributes.maxMana);
		myTamagotchiAttributes.happiness = Mathf.Clamp (myTamagotchiAttributes.happiness, 0f, myTamagotchiAttributes.maxHappiness);
		myTamagotchiAttributes.experience = Mathf.Clamp (myTamagotchiAttributes.experience, 0f, myTamagotchiAttributes.maxExperience);

		//Level verification
		if (myTamagotchiAttributes.experience >= myTamagotchiAttributes.maxExperience) {
			// At the level cap the method returns with experience held at maxExperience, so every
			// later gain reaches this branch and returns again.
			if (myTamagotchiAttributes.level >= maxLevel - 1)
				return;
			
			// An open inventory is closed on level-up.
			myTamagotchiAttributes.experience = 0f;
			if(InterfaceController.instance.inventoryEnabled)
				InterfaceController.instance.ToggleInventory();
			myTamagotchiAttributes.level += 1;
			AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/subiu-nivel/" + myTamagotchiAttributes.level, "niveis");

			LevelUpValues currentLevelUpgrade;
			if (myTamagotchiAttributes.level < levelUpInfo.Count) {
				currentLevelUpgrade = levelUpInfo [myTamagotchiAttributes.level];
			} else {
				currentLevelUpgrade = new LevelUpValues ();
				currentLevelUpgrade.maxExperience = LevelToXp(myTamagotchiAttributes.level + 1) - 1;
				currentLevelUpgrade.attributes = new AttributesModifier ();
				currentLevelUpgrade.itens = new List<TamagotchiItem> ();
			}

			// A non-forced update defers the LEVELUP animation and the refill to the next state
			// change through callLevelUp. A forced update plays the animation now and refills with
			// a nested non-forced call; experience is already 0, so the nested call cannot level
			// up again.
			if (!isForcedUpdate)
				callLevelUp = true;
			else {
				SetAnimationState (TamagotchiAnimationState.LEVELUP);
				AttributesModifier allAttributesToFillThemUp = new AttributesModifier ();
				allAttributesToFillThemUp.energyModifier = myTamagotchiAttributes.maxEnergy - myTamagotchiAttributes.energy;
				allAttributesToFillThemUp.manaModifier = myTamagotchiAttributes.maxMana - myTamagotchiAttributes.mana;
				allAttributesToFillThemUp.hygieneModifier = myTamagotchiAttributes.maxHygiene - myTamagotchiAttributes.hygiene;
				allAttributesToFillThemUp.happinessModifier = myTamagotchiAttributes.maxHappiness - myTamagotchiAttributes.happiness;
				UpdateTamagotchiStats (allAttributesToFillThemUp, false, false);
			}

			// The new threshold comes from levelUpInfo or from the formula. E.g. reaching level 3
			// past the table sets LevelToXp(4) - 1 = 242 - 1 = 241.
			myTamagotchiAttributes.maxExperience = currentLevelUpgrade.maxExperience;

			if (TamagotchiHUDController.instance.experienceBarEffect != null && !TamagotchiHUDController.instance.experienceBarEffect.isPlaying)
				TamagotchiHUDController.instance.experienceBarEffect.Play ();

			//Verifica se o level up é também rankup
			for(int r = 0; r < rankUpValues.Count -1; r++) {
				// Same rank rule as in Awake: the last qualifying entry examined wins.
				if (myTamagotchiAttributes.level + 1 >= rankUpValues [r].minLevel) {
					myTamagotchiAttributes.rank = rankUpValues [r].rank;
				}
			}

			if(TamagotchiHUDController.instance != null)
				TamagotchiHUDController.instance.UpdateLevelHUD ();

			// Items attached to the level table entry are granted; formula-generated levels carry
			// an empty list.
			if (currentLevelUpgrade.itens.Count > 0) {
				for (int i = 0; i < currentLevelUpgrade.itens.Count; i++) {
					AddItem (currentLevelUpgrade.itens [i].myType, currentLevelUpgrade.itens [i].quantity);
				}
			}

		} else {
			// Without a level-up, the experience bar effect plays only when experience actually
			// changed.
			if (myCurrentAttributesModifier.experienceModifier != 0 && TamagotchiHUDController.instance.experienceBarEffect != null && !TamagotchiHUDController.instance.experienceBarEffect.isPlaying)
				TamagotchiHUDController.instance.experienceBarEffect.Play ();
		}
	}

	/// <summary>
	/// Refuses any change that would make the total negative, leaving it untouched and returning
	/// false. E.g. with 10 coins, -15 fails, while -10 succeeds and leaves 0.
	/// </summary>
	public bool UpdateCoins(int coins) {
		if (myTamagotchiAttributes.totalCoins + coins < 0)
			return false;
		
		myTamagotchiAttributes.totalCoins += coins;
		return true;
	}

	/// <summary>
	/// Starts an action imposed by the game, such as sleep, possibly partway through:
	/// currentActionTime starts at timeElapsed, so Update finishes it after the remaining time.
	/// Outside Room only IDLESLEEPY is shown. No costs are charged, and the busy and forced flags
	/// make SetSimpleAction and StudySpell ignore requests until it ends.
	/// </summary>
	internal void SetForcedAction (ForcedAction currentForcedActionToExecute, float timeElapsed)
	{
		if (currentForcedActionToExecute.animationToExecute == TamagotchiAnimationState.SLEEP)
			SoundController.Static_PlayBGMusic (ClipID.SLEEPTHEME, false);
		myCurrentAction = new TamagotchiSimpleAction ();
		myCurrentAction.animationToExecute = currentForcedActionToExecute.animationToExecute;
		myCurrentAction.action = currentForcedActionToExecute.action;
		myCurrentAction.attributesModifier = currentForcedActionToExecute.attributesModifier;
		myCurrentAction.actionTime = currentForcedActionToExecute.actionTime;

		if (Application.loadedLevelName == "Room")
			SetAnimationState (myCurrentAction.animationToExecute);
		else {
			SetAnimationState (TamagotchiAnimationState.IDLESLEEPY);
		}

		tamagotchiBehaviour.isBusy = true;
		tamagotchiBehaviour.isExecutingSimpleAction = true;
		tamagotchiBehaviour.isStudying = false;
		tamagotchiBehaviour.isForcedAction = true;
		tamagotchiBehaviour.currentActionTime = timeElapsed;
	}

	/// <summary>
	/// Marks a simple action as running from zero; the animation is requested before the flags
	/// change.
	/// </summary>
	void SetActionFlags (TamagotchiSimpleAction currentActionToBeExecuted) {
		myCurrentAction = currentActionToBeExecuted;
		SetAnimationState (myCurrentAction.animationToExecute);
		tamagotchiBehaviour.isBusy = true;
		tamagotchiBehaviour.isExecutingSimpleAction = true;
		tamagotchiBehaviour.isStudying = false;
		tamagotchiBehaviour.currentActionTime = 0f;		
	}

	/// <summary>
	/// Charges the action's cost as negative modifiers with floating text, then deducts the coin
	/// cost through UpdateCoins, then refreshes the idle visuals and warnings.
	/// </summary>
	public void SpendRequiredStatsForAction(TamagotchiSimpleAction currentActionToBeExecuted) {
		AttributesModifier att = new AttributesModifier ();
		att.energyModifier = -currentActionToBeExecuted.attributesCost.energy;
		att.happinessModifier = -currentActionToBeExecuted.attributesCost.happiness;
		att.hygieneModifier = -currentActionToBeExecuted.attributesCost.hygiene;
		att.manaModifier = -currentActionToBeExecuted.attributesCost.mana;
		UpdateTamagotchiStats (att);
		UpdateCoins (-currentActionToBeExecuted.attributesCost.coins);
		SetCorrectIdleAnimation ();
	}

	void CheckForAnalytics(ExecutableActions action) {
		switch (action) {
		case ExecutableActions.SLEEP:
			AnalyticsController.static_LogEvent ("/quarto/dormir", "acao");
			break;

		case ExecutableActions.BRUSHTEETH:
			AnalyticsController.static_LogEvent ("/banheiro/escovar-dentes", "acao");
			break;

		case ExecutableActions.SHOWER:
			AnalyticsController.static_LogEvent ("/banheiro/tomar-banho", "acao");
			break;

		default:
			break;
		}


	}

	/// <summary>
	/// Entry point for player actions. Analytics are logged before the busy check, so requests that
	/// are then ignored are still logged. Claiming isBusy before anything else blocks a second
	/// request while the bathroom coroutine is still waiting. In the Bathroom scene, flags and
	/// costs are applied after the scroll arrives; in other scenes they are applied immediately.
	/// </summary>
	internal void SetSimpleAction (TamagotchiSimpleAction currentActionToBeExecuted) {

		CheckForAnalytics (currentActionToBeExecuted.action);

		if (instance.tamagotchiBehaviour.isBusy)
			return;
		tamagotchiBehaviour.isBusy = true;
		myCurrentAction = currentActionToBeExecuted;


		// A pending bathroom move from an earlier request is cancelled before a new one may start.
		StopCoroutine ("SetBathroomAction");	
		if (tamagotchiBehaviour.isForcedAction)
		{
			
			return;
		}
			
		if (Application.loadedLevelName == "Bathroom")	
			StartCoroutine ("SetBathroomAction", currentActionToBeExecuted);
		else {
			
			SetActionFlags (currentActionToBeExecuted);
			SpendRequiredStatsForAction (currentActionToBeExecuted);
		}

	}

	/// <summary>
	/// Single-step coroutine that Update starts by name after a shower completes.
	/// </summary>
	public IEnumerator FinishBathroomShower() {
		CurtainScroll.instance.AnimateToSink ();
		yield return null;
	}

	/// <summary>
	/// Scrolls the bathroom to the spot the action needs and waits frame by frame until movement
	/// stops; if the bathroom is already there, no frame passes. Only then are flags set and costs
	/// charged, so nothing is paid during the move. The toothbrush sprite set here is switched back
	/// in Update when BRUSHTEETH completes.
	/// </summary>
	public IEnumerator SetBathroomAction(TamagotchiSimpleAction currentActionToBeExecuted) {

		if (currentActionToBeExecuted.animationToExecute == TamagotchiAnimationState.SHOWER) {
			if(BathroomScroll.instance.currentBathroomPlace != BathroomScroll.CurrentBathroomPlace.SHOWER) {
				BathroomScroll.instance.Next ();
				while (BathroomScroll.instance.moving || CurtainScroll.instance.Moving) {
					yield return null;
				}
			}
		} else if (currentActionToBeExecuted.animationToExecute == TamagotchiAnimationState.BRUSHINGTEETH) {
			ToothbrushChanger.instance.ChangeSprite (true);
			if(BathroomScroll.instance.currentBathroomPlace != BathroomScroll.CurrentBathroomPlace.TOOTHPASTE) {
				BathroomScroll.instance.Previous ();
				while (BathroomScroll.instance.moving) {
					yield return null;
				}
			}
		}
		SetActionFlags (currentActionToBeExecuted);
		SpendRequiredStatsForAction (currentActionToBeExecuted);
	}

	/// <summary>
	/// Ignored during a forced action. The spell's own time and progress fields are used as given,
	/// so a partly studied spell resumes from its currentTimeStudied.
	/// </summary>
	internal void StudySpell (SpellDetails spellStudyAttributes)
	{
		if (!tamagotchiBehaviour.isForcedAction) {
			SetAnimationState (TamagotchiAnimationState.STUDY);
			myCurrentStudy = spellStudyAttributes;
			tamagotchiBehaviour.currentActionTime = 0f;
			tamagotchiBehaviour.isExecutingSimpleAction = false;
			tamagotchiBehaviour.isBusy = true;
			tamagotchiBehaviour.isStudying = true;
			tamagotchiBehaviour.callSpellOnActionEnd = false;
		}
	}

	/// <summary>
	/// Tapping the pet is ignored during sleep time, without an InterfaceController, or while the
	/// pet is busy. Otherwise it waves, using the dirty variant at 20% hygiene or below, and gains
	/// 1 happiness with floating text; AnimationStateSet returns the wave to idle.
	/// </summary>
	public void Poke() {
		if(GameActionsController.instance.IsInSleepTime()) {
			return;
		}
		if(InterfaceController.instance == null) {
			return;
		}

		if (tamagotchiBehaviour.isBusy)
			return;
		SetAnimationState (attributesPercentToBeInLowState * myTamagotchiAttributes.maxHygiene >= myTamagotchiAttributes.hygiene ? 
			TamagotchiAnimationState.WAVEDIRTY : TamagotchiAnimationState.WAVE);
		AttributesModifier att = new AttributesModifier ();
		att.happinessModifier = 1;
		this.UpdateTamagotchiStats (att);
		AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene () + "/aprendiz", "interacao");

	}

	/// <summary>
	/// Only queues the spell. Update casts it by name when the current simple action completes, and
	/// keeps the progress bar hidden until then.
	/// </summary>
	internal void SetSpellToCast (string spellName)
	{
		tamagotchiBehaviour.callSpellOnActionEnd = true;
		tamagotchiBehaviour.spellMethodName = spellName;
	}

	/// <summary>
	/// Adiciona um item no inventário, caso já tenha o incrementa.
	/// </summary>
	/// <param name="type">Tipo do item.</param>
	/// <param name="quantity">Quantidade.</param>
	public bool TryAddItem(TamagotchiItem.ItemType type, int quantity = 1) {

		// Merges like AddItem and returns true. The quantity is not checked, so a negative amount
		// lowers an existing count.
		TamagotchiItem itemToAdd = FindItem(type);

		if (itemToAdd != null) {
			itemToAdd.quantity += quantity;
		}
		else {
			itemToAdd = new TamagotchiItem ();
			itemToAdd.myType = type;
			itemToAdd.quantity = quantity;
			myItems.Add (itemToAdd);
		}
		if(Inventory.instance && Inventory.instance.gameObject.activeSelf)
			Inventory.instance.UpdateInventory ();
		return true;
	}

	/// <summary>
	/// Adiciona um item no inventário, caso já tenha o incrementa.
	/// </summary>
	/// <param name="type">Tipo do item.</param>
	/// <param name="quantity">Quantidade.</param>
	public void AddItem(TamagotchiItem.ItemType type, int quantity = 1) {

		// FindItem keeps one entry per type, so repeats add to the same entry's quantity. The
		// inventory view is refreshed only while it is open.
		TamagotchiItem itemToAdd = FindItem(type);

		if (itemToAdd != null) {
			itemToAdd.quantity += quantity;
		}
		else {
			itemToAdd = new TamagotchiItem ();
			itemToAdd.myType = type;
			itemToAdd.quantity = quantity;
			myItems.Add (itemToAdd);
		}
		if(Inventory.instance && Inventory.instance.gameObject.activeSelf)
			Inventory.instance.UpdateInventory ();
	}

	/// <summary>
	/// Devolve a referência do item no inventário.
	/// </summary>
	/// <returns>The item.</returns>
	public TamagotchiItem FindItem(TamagotchiItem.ItemType type) {
		// Linear search that returns the first entry of the type, or null.
		foreach (TamagotchiItem i in myItems) {
			if (i.myType == type)
				return i;
		}
		return null;
	}

	/// <summary>
	/// Changes only the first entry of the type and does nothing when the type is absent.
	/// </summary>
	public void SwitchEquipItem(TamagotchiItem.ItemType type, bool isUsing) {
		foreach (TamagotchiItem i in myItems) {
			if (i.myType == type) {
				i.isUsing = isUsing;
				break;
			}
		}
	}

	/// <summary>
	/// Usa um item e diminui sua quantidade no inventário.
	/// </summary>
	/// <param name="type">Tipo do item usado.</param>
	/// <param name="quantity">Quantidade.</param>
	public void UseItem(TamagotchiItem.ItemType type, int quantity = 1) {

		TamagotchiItem itemToUse = FindItem(type);

		if (itemToUse == null) {
			Debug.Log ("The item to be used wasn't found");
			return;
		}

		// Items marked unique in the inventory catalogue are never consumed; only the view is
		// refreshed. For other items, asking for more than is held returns with no change and no
		// refresh, and reaching zero removes the entry, so FindItem then returns null. E.g.
		// holding 2 and using 2 removes the entry.
		if (!Inventory.instance.GetItemRef (type).isUnique) {
			if (itemToUse.quantity < quantity)
				return;

			itemToUse.quantity -= quantity;

			if (itemToUse.quantity <= 0) {
				myItems.Remove (itemToUse);
			}
		}
		if(Inventory.instance != null)
			Inventory.instance.UpdateInventory ();
	}

	/// <summary>
	/// Verifica se um determinado item está no inventário.
	/// </summary>
	/// <returns><c>true</c>, caso possuma o item desejado, <c>false</c> caso o inventário não possua o item desejado.</returns>
	public bool HasItem(TamagotchiItem.ItemType type, int quantity = 1) {
		// E.g. when holding 3 of a type, quantity 3 gives true and 4 gives false; a missing type
		// gives false.
		TamagotchiItem itemToCheck = FindItem (type);
		if (itemToCheck == null || itemToCheck.quantity < quantity)
			return false;
		return true;
	}

	/// <summary>
	/// Matches equipped entries only, by case-insensitive substring of the enum name, and returns
	/// the first hit in list order, or ItemType.NULL when none match. E.g. "wand" matches an
	/// equipped WAND_STAR_SILVER.
	/// </summary>
	public TamagotchiItem.ItemType GetUsingItemOf(string itemType) {
		foreach (TamagotchiItem i in myItems) {
			if (i.isUsing && i.myType.ToString().ToLower().Contains(itemType.ToLower()))
				return i.myType;
		}
		return TamagotchiItem.ItemType.NULL;
	}

	/// <summary>
	/// Queues coins in PlayerPrefs for the next Start to grant, adding to any amount already
	/// queued. E.g. 30 queued plus 20 stores 50.
	/// </summary>
	public static void CoinsToAdd(int coins) {
		if (PlayerPrefs.GetInt ("CoinsToAdd") != 0) {
			int coinsToAdd = PlayerPrefs.GetInt ("CoinsToAdd") + coins;
			PlayerPrefs.SetInt ("CoinsToAdd", coinsToAdd);
		} else {
			PlayerPrefs.SetInt ("CoinsToAdd", coins);
		}
	}

	/// <summary>
	/// Computes 55·level + (level − 1)·(3 + 1.5·(level − 1)), floored. E.g. level 1 gives 55, level
	/// 2 gives 114 (114.5 floored), and level 3 gives 177.
	/// </summary>
	public static int LevelToXp(int level) {
		return Mathf.FloorToInt (55 * level + (level - 1) * (3 + 1.5f * (level - 1)));
	}

	public static int XpToLevel(int xp) {
		return XpToLevel (xp, 1);
	}

	/// <summary>
	/// Counts up from the given level until LevelToXp is at least xp, and returns the first such
	/// level. E.g. for xp 100, LevelToXp(1) = 55 &lt; 100 and LevelToXp(2) = 114 ≥ 100, so the
	/// result is 2; xp 0 or 55 gives 1. Recursion depth grows with the level reached.
	/// </summary>
	private static int XpToLevel(int xp, int level) {
		if (LevelToXp (level) < xp)
			return XpToLevel (xp, level = level + 1);
		else
			return level;
	}

	/// <summary>
	/// True when the bonus raises the level that XpToLevel returns. E.g. 100 XP with a bonus of 20:
	/// 100 gives level 2 and 120 gives level 3, so the result is true.
	/// </summary>
	public static bool CanPassToNextLevel(int currentXp, int bonuxXp) {
		return (XpToLevel (currentXp) < XpToLevel (currentXp + bonuxXp));
	}

	/// <summary>
	/// Uses a strict less-than, so hygiene at exactly 20% of the maximum counts as low in the idle
	/// and warning checks but not here.
	/// </summary>
	public bool IsDirty() {
		return myTamagotchiAttributes.hygiene < attributesPercentToBeInLowState  * myTamagotchiAttributes.maxHygiene;
	}
}
