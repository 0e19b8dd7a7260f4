/*
 * Runs the pet's clock-driven game rules as one persistent object. It keeps per-scene lists of
 * simple actions, automatic actions that fire every fixed interval, and forced actions tied to a
 * daily time window, one of which marks sleep. On start and when the app resumes from pause, it
 * measures the real time that passed and catches up in one pass: stat changes, food restocking,
 * cooldowns and any action or study in progress. Each frame, Update advances the same timers and
 * shows sleep and wake warnings. Scene and minigame entry points check that the pet is free, awake
 * and meets the action's requirements before starting a scene transition.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameActionsController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake that runs; any later copy destroys itself, so other scripts reach
    /// this object only through this field.
    /// </summary>
    public static GameActionsController instance;
    /// <summary>
    /// Each entry adds up seconds in currentTime and applies its modifiers once per timeInterval.
    /// This happens frame by frame in Update and in bulk after an absence.
    /// </summary>
    public List<TamagotchiAutomaticAction> automaticActions = null;
    /// <summary>
    /// Each entry has a daily start/end window that may wrap past midnight. The first entry whose
    /// animationToExecute is SLEEP defines sleep time for every sleep helper below.
    /// </summary>
    public List<ForcedAction> forcedActions = null;
    /// <summary>
    /// Refers to one of the per-scene lists itself, not a copy, chosen by OnLevelWasLoaded.
    /// GetTamagotchiAction and GetActionParameters search only this list, so it must be set before
    /// they are called.
    /// </summary>
    public List<TamagotchiSimpleAction> tamagotchiSceneActions = null;
    public List<TamagotchiSimpleAction> tamagotchiKitchenActions = null;
    public List<TamagotchiSimpleAction> tamagotchiBathroomActions = null;
    public List<TamagotchiSimpleAction> tamagotchiRoomActions = null;
    public List<TamagotchiSimpleAction> tamagotchiYardActions = null;
    public List<TamagotchiSimpleAction> tamagotchiGardenActions = null;    
    [SerializeField]
    private List<TamagotchiSimpleAction> tamagotchiAllActions = new List<TamagotchiSimpleAction>();
    public List<TamagotchiSimpleAction> tamagotchiCommonActions = null;    

    /// <summary>
    /// The action most recently found by SimpleAction; it stays set even when SimpleAction then
    /// refuses it because of a cooldown.
    /// </summary>
    public TamagotchiSimpleAction currentActionToBeExecuted;
    
    /// <summary>
    /// Wall-clock time of the latest pause; the resume branch measures elapsed time from here, not
    /// from the saved last-logged time.
    /// </summary>
    private DateTime lastTimePaused;
    public DateTime currentTime;

	/// <summary>
	/// Turned on only at the end of Start, so a pause or resume event that arrives during startup
	/// does not run the catch-up.
	/// </summary>
	private bool gameStarted;

	/// <summary>
	/// Snapshot taken in Start of whether the app opened inside the sleep window; Update uses it to
	/// decide whether a wake warning is due.
	/// </summary>
	private bool startedSleeping;
	/// <summary>
	/// One-shot flags so each warning appears once per sleep or wake change; showing one warning
	/// clears the other's flag.
	/// </summary>
	private bool sleepWarn;
	private bool wakeWarn;

	/// <summary>
	/// Enforces the single instance, then merges saved room and bathroom actions into the lists set
	/// in the inspector. A saved entry that matches an existing action copies only its cooldown. An
	/// unknown entry is appended whole.
	/// </summary>
	private void Awake() {	       	    		
        // A duplicate from a reloaded scene returns at once, before it touches saved data or is
        // marked to survive scene loads.
        if (instance != null && instance != this) {
            Destroy(gameObject);
			return;
        } else {
            instance = this;
        }

		// Loads saved data on demand, because Awake can run before any other script has loaded it.
		if (!MemoryCard.IsLoaded) {		    		    
			MemoryCard.Load();			
		}

		var savedActions = MemoryCard.GetRoomActions();		
		for (int i = 0; i < savedActions.Count; i++) {
		    // Matching is by action value only: if the inspector lists BATH with cooldown 0 and
		    // the save has BATH at 90, the existing entry keeps its settings and gets
		    // currentCooldown 90.
		    var a = tamagotchiRoomActions.Find( x => x.action == savedActions[i].action);
		    if (a == null) {
		        tamagotchiRoomActions.Add(savedActions[i]);
		    } else {
                a.currentCooldown = savedActions[i].currentCooldown;
		    }
		}

		savedActions = MemoryCard.GetBathroomActions();
		for (int i = 0; i < savedActions.Count; i++) {
		    var a = tamagotchiBathroomActions.Find( x => x.action == savedActions[i].action);
		    if (a == null) {
		        tamagotchiBathroomActions.Add(savedActions[i]);
		    } else {
                a.currentCooldown = savedActions[i].currentCooldown;
		    }
		}
		
	    // Keeps the lists and timers alive across scene loads; this is why OnLevelWasLoaded must
	    // point tamagotchiSceneActions at the new scene's list.
	    DontDestroyOnLoad(this.gameObject); 
	}

    /// <summary>
    /// Fills tamagotchiAllActions once, in this order: kitchen, bathroom, room, yard, garden,
    /// common lists, then each spell's action. A null list or a list that already has entries
    /// returns at once, so actions or spells added after the first fill are never picked up.
    /// </summary>
    public void SetAllAction() {
        if (tamagotchiAllActions == null || tamagotchiAllActions.Count > 0)
            return;
                
        tamagotchiAllActions.AddRange(tamagotchiKitchenActions);
        tamagotchiAllActions.AddRange(tamagotchiBathroomActions);
        tamagotchiAllActions.AddRange(tamagotchiRoomActions);
        tamagotchiAllActions.AddRange(tamagotchiYardActions);
        tamagotchiAllActions.AddRange(tamagotchiGardenActions);
        tamagotchiAllActions.AddRange(tamagotchiCommonActions);

        // Spells are included only if a SpellManager exists when the first fill happens.
        if (SpellManager.instance) {
            for (int i = 0; i < SpellManager.instance.spells.Count; i++) {
                tamagotchiAllActions.Add(SpellManager.instance.spells[i].action);
            }
        }
    }

    /// <summary>
    /// Calls OnLevelWasLoaded by hand so the first scene gets its music and action list. Then, once
    /// the tutorial is over, it catches up on time since the saved last-logged moment. For example,
    /// a save two hours old gives 7200 seconds to the stat, food and cooldown catch-up.
    /// </summary>
    private void Start() {                
		OnLevelWasLoaded();
		
		if (TutorialMasterManager.IsEnded) {
		    var lastLogged = MemoryCard.GetLastLoggedTime();
		    currentTime = System.DateTime.Now;

		    float totalSecondsSinceLastPlay = (float) (currentTime - lastLogged).TotalSeconds;

		    // A zero or negative gap, for instance after the device clock was moved back, skips
		    // the catch-up entirely.
		    if (totalSecondsSinceLastPlay > 0) {
		        ExecuteAllAutomaticActionSinceLastPlay(totalSecondsSinceLastPlay);
    		    UpdateAllCooldownsSinceLastPlay(totalSecondsSinceLastPlay);            
		    }
		}
		// Taken after the catch-up so the wake and sleep warnings in Update start from the real
		// current state.
		startedSleeping = IsInSleepTime();
      	gameStarted = true;
 	}

    /// <summary>
    /// Sets the scene music, then chooses the action list lookups will use. MainRoom and Store
    /// share the yard list. Library and unknown scenes keep whichever list was active before.
    /// </summary>
    public void  OnLevelWasLoaded() {
		SetCorrectBgTheme();
		
		var levelName = Application.loadedLevelName;		
		switch (levelName) {
			case "MainRoom":
				tamagotchiSceneActions = tamagotchiYardActions;
				break;
			case "Room":
					// The popup shows only when the resume path has set ShowSleepWarning to 1 and
					// no warning has been shown yet. Clearing the pref makes it a one-time popup.
					if (IsInSleepTime() && !sleepWarn && PlayerPrefs.GetInt("ShowSleepWarning") == 1) {
						sleepWarn = true;
						PlayerPrefs.SetInt("ShowSleepWarning", 0);
						InterfaceController.instance.CreateSleepTimePopup();
					}
					tamagotchiSceneActions = tamagotchiRoomActions;
								break;
			case "Bathroom":
				tamagotchiSceneActions = tamagotchiBathroomActions;
				break;
			case "Kitchen":
				tamagotchiSceneActions = tamagotchiKitchenActions;
				break;
			case "Yard":
				tamagotchiSceneActions = tamagotchiYardActions;
				break;
			case "Garden":
				tamagotchiSceneActions = tamagotchiGardenActions;
				break;
			case "Library":
				break;
			case "Store" :
				tamagotchiSceneActions = tamagotchiYardActions;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// On pause, it only stores the time. On resume after the tutorial, it runs the same catch-up
	/// as Start plus progress on the current action, measured from the pause. It then forces a move
	/// to Room when it is now sleep time, the pet was last logged sleeping, or the calendar date
	/// changed.
	/// </summary>
	public void OnApplicationPause(bool paused) {
		if(gameStarted) {
			if(paused == true) {
				lastTimePaused = System.DateTime.Now;			
			} 
			else {
				// Resume does nothing until saved data has been loaded.
				if (MemoryCard.IsLoaded) {					
					currentTime = System.DateTime.Now;

					float totalSecondsSinceLastPlay = (float) (currentTime - lastTimePaused).TotalSeconds;
					if (TutorialMasterManager.IsEnded) {
						ExecuteAllAutomaticActionSinceLastPlay(totalSecondsSinceLastPlay);
						UpdateAllCooldownsSinceLastPlay(totalSecondsSinceLastPlay);
			            ExecuteCurrentActionSinceLastPlay(totalSecondsSinceLastPlay);
			            
			            bool midnightBreached = false;
			            // Compares dates, not durations: a pause at 23:50 and a resume at 00:10
			            // counts as a date change after only twenty minutes.
			            if (DateTime.Now.Date != lastTimePaused.Date) {
			                midnightBreached = true;   
			            }
			            
			            if (IsInSleepTime() || PlayerPrefs.GetInt("LastTimeLoggedInWasSleeping") == 1 || midnightBreached) {
			                // Sets a flag that the Room branch of OnLevelWasLoaded and the wake
			                // branch of Update read after the transition.
			                PlayerPrefs.SetInt("ShowSleepWarning", 1);
	
							TransitionManager.instance.TransitionIn ("Room");								                
			            }
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Outside the sleep window, it picks a theme by scene: Adventure keeps whatever is playing,
	/// and unknown scenes get THEME1. Inside the window, it always plays the sleep theme with
	/// adjustTime false, whatever the caller passed.
	/// </summary>
	public void SetCorrectBgTheme(bool adjustTime = true) {
    	if ( !IsInSleepTime()) {
    	    var levelName = Application.loadedLevelName;

    		switch (levelName) {     		    
    			case "Garden":
				   SoundController.Static_PlayBGMusic (ClipID.THEME1, adjustTime);
    				break;
    			case "Bathroom":
				   SoundController.Static_PlayBGMusic (ClipID.THEME2, adjustTime);					
    				break;
    			case "Yard":
				   SoundController.Static_PlayBGMusic (ClipID.THEME1, adjustTime);
    				break;
    			case "Room":
				   SoundController.Static_PlayBGMusic (ClipID.THEME2, adjustTime);
    				break;
    			case "MainRoom":
				   SoundController.Static_PlayBGMusic (ClipID.THEME1, adjustTime);
    				break;
    			case "Kitchen":
				   SoundController.Static_PlayBGMusic (ClipID.THEME2, adjustTime);
    				break;
    			case "Library":
				   SoundController.Static_PlayBGMusic (ClipID.THEME4, adjustTime);
    				break;
    			case "Adventure":
    				break;
    			default:
    				SoundController.Static_PlayBGMusic (ClipID.THEME1, adjustTime);
    				break;
    		}
    	}
    	else {
            if (IsInSleepTime())
                SoundController.Static_PlayBGMusic(ClipID.SLEEPTHEME, false);
    	}
	}

	/// <summary>
	/// Moves an activity that was running at pause time forward by the time away, capped at its
	/// total. For example, actionTime 60, currentActionTime 50 and 30 seconds away caps at 60
	/// instead of reaching 80. It then applies the activity's animation again. A pet that is busy
	/// with neither a simple action nor study is left as it is.
	/// </summary>
	private void ExecuteCurrentActionSinceLastPlay(float totalSecondsSinceLastPlay) {
	    var tamagotchiController = TamagotchiController.instance;

        if (tamagotchiController == null || tamagotchiController.tamagotchiBehaviour == null) {
            return;
	    }
	    if (tamagotchiController.tamagotchiBehaviour.isBusy) {
            if (tamagotchiController.tamagotchiBehaviour.isExecutingSimpleAction) {
                if (tamagotchiController.tamagotchiBehaviour.currentActionTime + totalSecondsSinceLastPlay < tamagotchiController.myCurrentAction.actionTime) {
                    tamagotchiController.tamagotchiBehaviour.currentActionTime += 
                        totalSecondsSinceLastPlay;
                } else {
                    tamagotchiController.tamagotchiBehaviour.currentActionTime = 
                        tamagotchiController.myCurrentAction.actionTime;
                }
                tamagotchiController.SetAnimationState(tamagotchiController.myCurrentAction.animationToExecute);
            } else if (tamagotchiController.tamagotchiBehaviour.isStudying) {
                if (tamagotchiController.myCurrentStudy.currentTimeStudied + totalSecondsSinceLastPlay < 
                    tamagotchiController.myCurrentStudy.timeToLearn) {
                    tamagotchiController.myCurrentStudy.currentTimeStudied += 
                        totalSecondsSinceLastPlay;
                } else {
                    tamagotchiController.myCurrentStudy.currentTimeStudied =
                        tamagotchiController.myCurrentStudy.timeToLearn;
                }
                tamagotchiController.SetAnimationState(TamagotchiController.TamagotchiAnimationState.STUDY);
            } 
	    }
	}
	
	/// <summary>
	/// Totals the forced-action modifiers owed for an absence. For each forced action, one full
	/// modifier is added when its window end was passed since the saved last-logged time and the
	/// saved status says a forced action was active. Separately, modifier × (days − 1) is added for
	/// every day beyond the first, with fractional days counted.
	/// </summary>
	public AttributesModifier TotalForcedActionsModifiers(float totalSecondsSinceLastPlay) {
	    var lastLogged = MemoryCard.GetLastLoggedTime();
        // A TimeSpan despite its name; TotalDays is fractional, so 2.5 days of absence gives a
        // multiplier of 1.5 in the day terms below.
        var daysPassed = TimeSpan.FromSeconds(totalSecondsSinceLastPlay);                
        
        var totalModifiers = new AttributesModifier();
        for (int i = 0; i < forcedActions.Count; i++) {
            var forc = forcedActions[i];

            var start = new TimeSpan(forc.startTime.hour, forc.startTime.minutes, forc.startTime.seconds);
            var end = new TimeSpan(forc.endTime.hour, forc.endTime.minutes, forc.endTime.seconds);

            // Window 22:00–06:00, last logged 23:00, now 07:00: the first test gives !(06<23 &&
            // 23<22), which is true; the second gives 06<07 && 22>07, also true. So the end of the
            // window counts as passed. This test always uses the saved last-logged time, even when
            // the seconds come from a pause.
            if (IsBeforeEndOfTimeInterval(lastLogged.TimeOfDay, start, end) &&
                IsAfterEndOfTimeInterval(DateTime.Now.TimeOfDay, start, end)) {                
                
                // Needs the saved status to learn whether the pet was in a forced action when it
                // was last logged.
                if (!MemoryCard.IsLoaded) {
                    MemoryCard.Load();
                }
                var status = MemoryCard.GetStatus();
                if (status.isForcedAction) {
                    totalModifiers.energyModifier += forc.attributesModifier.energyModifier;
                    totalModifiers.hygieneModifier += forc.attributesModifier.hygieneModifier;
                    totalModifiers.happinessModifier += forc.attributesModifier.happinessModifier;
                    totalModifiers.manaModifier += forc.attributesModifier.manaModifier;
                    totalModifiers.experienceModifier += forc.attributesModifier.experienceModifier;
                }
                // Same day term as the else branch, so it is applied whether or not the window end
                // was passed.
                if (daysPassed.TotalDays > 1) {
                    totalModifiers.energyModifier += 
                        forc.attributesModifier.energyModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.hygieneModifier +=
                        forc.attributesModifier.hygieneModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.happinessModifier += 
                        forc.attributesModifier.happinessModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.manaModifier +=
                        forc.attributesModifier.manaModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.experienceModifier +=
                        forc.attributesModifier.experienceModifier * (float) (daysPassed.TotalDays - 1);
                }
                 
            } else {
                if (daysPassed.TotalDays > 1) {
                    totalModifiers.energyModifier +=
                        forc.attributesModifier.energyModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.hygieneModifier +=
                        forc.attributesModifier.hygieneModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.happinessModifier +=
                        forc.attributesModifier.happinessModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.manaModifier +=
                        forc.attributesModifier.manaModifier * (float) (daysPassed.TotalDays - 1);
                    totalModifiers.experienceModifier +=
                        forc.attributesModifier.experienceModifier * (float) (daysPassed.TotalDays - 1);
                }
            }
        }
	    return totalModifiers;
	}
	
    /// <summary>
    /// Applies stat changes first, then restocks fridge food for the time away. Example:
    /// autoReplenishTime 600, currentReplenishTime 100 and 1250 seconds away give 1350/600 = 2
    /// batches and a 150-second remainder. With autoReplenishQuantity 3 the total is 6, clamped to
    /// maxReplenishQuantity 10 minus quantity 7 = 3.
    /// </summary>
    private void ExecuteAllAutomaticActionSinceLastPlay(float totalSecondsSinceLastPlay) {
	    AgregatedAttributesSumSinceLastPlay(totalSecondsSinceLastPlay);	    
        // Without a food manager only the food step is skipped; the stat update above has already
        // been applied.
        if ( ! KitchenFoodManager.instance || KitchenFoodManager.instance.tamagotchiAllFoodList == null) {
            return;
        }
        for (int i = 0; i < KitchenFoodManager.instance.tamagotchiAllFoodList.Count; i++) {
            var foodDetail = KitchenFoodManager.instance.tamagotchiAllFoodList[i];
            var fridgeFood = KitchenFoodManager.instance.GetFridgeFood(foodDetail.foodIdentifier);
            if (fridgeFood == null)
                continue;
            
            // Items with no interval, or already at their cap, gain no time while away.
            if (foodDetail.autoReplenishTime > 0 && fridgeFood.quantity < foodDetail.maxReplenishQuantity) {            
                var replenishCount = (int) ((totalSecondsSinceLastPlay + foodDetail.currentReplenishTime) / foodDetail.autoReplenishTime);
                if (replenishCount > 0) {
                    var calculatedTotal = foodDetail.autoReplenishQuantity * replenishCount;
                    var maxReplenishable = foodDetail.maxReplenishQuantity - fridgeFood.quantity;
                    // The clamp keeps a restock from pushing quantity past maxReplenishQuantity.
                    calculatedTotal = Mathf.Clamp(calculatedTotal, 0, maxReplenishable);
                    KitchenFoodManager.instance.UpdateMyFoodList(foodDetail.foodIdentifier, calculatedTotal);
                    // Keeps the part of an interval that was not yet used so the live timer in
                    // Update continues from it.
                    foodDetail.currentReplenishTime = (totalSecondsSinceLastPlay + foodDetail.currentReplenishTime) %
                                                     foodDetail.autoReplenishTime;
                }
                else {
                    foodDetail.currentReplenishTime += totalSecondsSinceLastPlay;                    
                }
            }
        }        
	}
	
	/// <summary>
	/// Adds up, for each automatic action, whole intervals elapsed times its modifiers, adds the
	/// forced-action totals, and applies everything in a single UpdateTamagotchiStats call. Only
	/// the pet's own stats change here; petAttributesModifier is not used in this bulk path.
	/// </summary>
	private void AgregatedAttributesSumSinceLastPlay(float secondsSinceLastPlay) {
	    var agregatedMood = new AttributesModifier();
	    // With no automatic list it returns before the forced-action totals, so no stats change at
	    // all.
	    if (automaticActions == null)
	        return;
	    
	    for (int i = 0;i < automaticActions.Count; i++) {
            var auto = automaticActions[i];
            // The count uses only the time away, not time already stored. Interval 300, stored 200
            // and 250 away give a count of 0 and leave currentTime at 450, so the next Update
            // fires the action.
            var agregNumber = (int) (secondsSinceLastPlay/auto.timeInterval);

            if (agregNumber > 0) {
                agregatedMood.energyModifier += auto.attributesModifier.energyModifier*agregNumber;
                agregatedMood.happinessModifier += auto.attributesModifier.happinessModifier*agregNumber;
                agregatedMood.hygieneModifier += auto.attributesModifier.hygieneModifier*agregNumber;
                agregatedMood.manaModifier += auto.attributesModifier.manaModifier*agregNumber;
                agregatedMood.experienceModifier += auto.attributesModifier.experienceModifier*agregNumber;
                
                // With a count above zero, the stored time is folded into the remainder: interval
                // 300, stored 200, 700 away give a count of 2 and currentTime (700+200)%300 = 0.
                auto.currentTime = (secondsSinceLastPlay + auto.currentTime) % auto.timeInterval;
            } else {
                auto.currentTime += secondsSinceLastPlay;
            }

	    }

	    var totalForced = TotalForcedActionsModifiers(secondsSinceLastPlay);
	    agregatedMood.energyModifier += totalForced.energyModifier;
        agregatedMood.happinessModifier += totalForced.happinessModifier;
        agregatedMood.hygieneModifier += totalForced.hygieneModifier;
        agregatedMood.manaModifier += totalForced.manaModifier;
        agregatedMood.experienceModifier += totalForced.experienceModifier;
        
        TamagotchiController.instance.UpdateTamagotchiStats(agregatedMood);
	}

    /// <summary>
    /// Subtracts the time away from every cooldown, stopping at 0: a 120-second cooldown after 300
    /// seconds away becomes 0, not −180.
    /// </summary>
    private void UpdateAllCooldownsSinceLastPlay(float totalSecondsSinceLastPlay) {
		SetAllAction();
		if (tamagotchiAllActions == null) 
			return;
		
		for (int i = 0; i < tamagotchiAllActions.Count; i++) {
			if (tamagotchiAllActions[i].currentCooldown - totalSecondsSinceLastPlay <= 0 ) {
				tamagotchiAllActions[i].currentCooldown = 0;
			}
			else {
			    tamagotchiAllActions[i].currentCooldown = tamagotchiAllActions[i].currentCooldown - totalSecondsSinceLastPlay;
			}
		}
	}

	/// <summary>
	/// Per-frame tick. A cooldown can drop just below zero on one frame and is set to 0 on the
	/// next. SimpleAction accepts only exactly 0, so the action becomes available one frame later.
	/// </summary>
	private void UpdateAllCooldowns() {
		SetAllAction();
		if (tamagotchiAllActions == null) 
			return;
		
		for (int i = 0; i < tamagotchiAllActions.Count; i++) {
			if (tamagotchiAllActions[i].currentCooldown > 0) {
			    tamagotchiAllActions[i].currentCooldown -= Time.deltaTime;
			}
			else {
				tamagotchiAllActions[i].currentCooldown = 0;
			}
		}
	}

    /// <summary>
    /// The scene moves all follow this order: refuse while the pet is busy with a normal action,
    /// close the open interface, then start the transition. Each manager is used only if it exists.
    /// </summary>
    public void MoveToBathroom() {
        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Bathroom");
        }
    }
	
    /// <summary>
    /// Same checks and order as MoveToBathroom, targeting Library.
    /// </summary>
    public void MoveToLibrary() {
        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Library");
        }
    }

    public void MoveToKitchen() {            
        // Logs the three conditions that decide whether the move to Kitchen happens.
        Debug.Log("CanLeaveScene: " + CanLeaveScene().ToString() + "|InterfaceController: " + (InterfaceController.instance != null).ToString() + 
                "|TransitionManager: " + (TransitionManager.instance != null).ToString());
        if ( ! CanLeaveScene())
            return;
        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Kitchen");

        }
    }

    /// <summary>
    /// Same checks and order as MoveToBathroom, targeting Room; the resume path's forced move to
    /// Room skips these checks.
    /// </summary>
    public void MoveToRoom() {
        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Room");

        }
    }

    /// <summary>
    /// Same checks and order as MoveToBathroom, targeting Yard.
    /// </summary>
    public void MoveToYard() {
        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Yard");

        }
    }
	
    /// <summary>
    /// Same checks and order as MoveToBathroom, targeting MainRoom.
    /// </summary>
    public void MoveToMainRoom() {
        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("MainRoom");

        }
    }

    public void MoveToGarden() {
        // Logs the three conditions that decide whether the move to Garden happens.
        Debug.Log("CanLeaveScene: " + CanLeaveScene().ToString() + "|InterfaceController: " + (InterfaceController.instance != null).ToString() + 
                "|TransitionManager: " + (TransitionManager.instance != null).ToString());

        if ( ! CanLeaveScene())
            return;

        if (InterfaceController.instance) {
            InterfaceController.instance.Close();
        }
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Garden");
        }
    }
    /// <summary>
    /// On a first visit it goes to AdventureIntro with no requirement check and no stat cost.
    /// Otherwise it looks up the action in any list, checks requirements, charges the modifiers
    /// only when the cooldown is 0, and goes to Adventure. This method never starts the cooldown.
    /// Both paths record the current scene in lastLevel before leaving.
    /// </summary>
    public void MoveToAdventure(ExecutableActions action, bool firstTime = false) {                
		if (TamagotchiController.instance == null) {
		    return;
		}
        if( ! firstTime) {			
            // Searched across all lists rather than the scene list, so the adventure can start
            // from any scene that offers it.
            TamagotchiSimpleAction act = GetAnyActionParameters(action);
			if ( ! HasRequiredAttributes(act.attributesRequired))
                return;
            
            if (act.currentCooldown == 0)
                TamagotchiController.instance.UpdateTamagotchiStats(act.attributesModifier, isForcedUpdate: true);
            
            AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/inventario/aventura",
                "game");
			TamagotchiController.instance.lastLevel = Application.loadedLevelName;
			if (TransitionManager.instance) {
				TransitionManager.instance.TransitionInAdventure ("Adventure", false);
			}
        } else {
            AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/inventario/aventura",
                "game");
			TamagotchiController.instance.lastLevel = Application.loadedLevelName;
            if (TransitionManager.instance) {
                TransitionManager.instance.TransitionInAdventure("AdventureIntro", false);
            }
        }
    }

    /// <summary>
    /// Leaving is blocked only while the pet is busy with something other than studying or a forced
    /// action such as sleep. If the pet controller or its behaviour is missing, leaving is allowed.
    /// </summary>
    public bool CanLeaveScene() {
        if (TamagotchiController.instance == null || TamagotchiController.instance.tamagotchiBehaviour == null) {
            return true;
        }
        if (TamagotchiController.instance.tamagotchiBehaviour.isBusy && 
            !TamagotchiController.instance.tamagotchiBehaviour.isStudying &&
            !TamagotchiController.instance.tamagotchiBehaviour.isForcedAction)
            return false;

        return true;
    }

    /// <summary>
    /// Scales the pet's and the companion pet's modifiers by timesToExecute and applies them.
    /// experienceModifier is left at its default here. Setting currentTime back to 0 drops any
    /// extra time past the interval, unlike the bulk path, which keeps the remainder.
    /// </summary>
    private void ExecuteAutomaticAction(TamagotchiAutomaticAction automaticAction, int timesToExecute = 1) {
        AttributesModifier attr = new AttributesModifier();
        attr.energyModifier = automaticAction.attributesModifier.energyModifier * timesToExecute;
        attr.happinessModifier = automaticAction.attributesModifier.happinessModifier * timesToExecute;
        attr.hygieneModifier = automaticAction.attributesModifier.hygieneModifier * timesToExecute;
        attr.manaModifier = automaticAction.attributesModifier.manaModifier * timesToExecute;
        
        AttributesModifier petAttr = new AttributesModifier();
        petAttr.energyModifier = automaticAction.petAttributesModifier.energyModifier * timesToExecute;
        petAttr.happinessModifier = automaticAction.petAttributesModifier.happinessModifier * timesToExecute;
        petAttr.hygieneModifier = automaticAction.petAttributesModifier.hygieneModifier * timesToExecute;
        petAttr.manaModifier = automaticAction.petAttributesModifier.manaModifier * timesToExecute;
        
        TamagotchiController.instance.UpdateTamagotchiStats(attr);
        PetManager.UpdatePetAttributes(petAttr);
        automaticAction.currentTime = 0f;
    }

    /// <summary>
    /// Before the tutorial ends the pet counts as always awake. After it, the sleep window makes
    /// this false and, when asked, shows the sleep popup.
    /// </summary>
    public bool IsAwake(bool createPopUp = true) {
        if ( ! TutorialMasterManager.IsEnded)
            return true;

        if (IsInSleepTime()) {
            if (createPopUp && InterfaceController.instance) {
                InterfaceController.instance.CreateSleepTimePopup();
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks every requirement and collects a message line for each one that fails, so the player
    /// sees all missing items in one warning. For level it passes when attributes.level + 1 ≥
    /// required: a level-2 pet meets a level-3 requirement.
    /// </summary>
    public bool HasRequiredAttributes(AttributesRequired attReq) {
        if (TamagotchiController.instance == null || TamagotchiController.instance.myTamagotchiAttributes == null) {
            return false;
        }

        var attributes = TamagotchiController.instance.myTamagotchiAttributes;
        string msg = String.Empty;
        bool attributeCheck = true;
        if (attReq.mana > attributes.mana) {
            attributeCheck = false;
            msg += "Você deve ter pelo menos " + attReq.mana + " de mana. \n";
        }
        if (attReq.energy > attributes.energy) {
            attributeCheck = false;
            msg += "Você deve ter pelo menos " + attReq.energy + " de energia. \n";
        }
        if (attReq.happiness > attributes.happiness) {
            attributeCheck = false;
            msg += "Você deve ter pelo menos " + attReq.happiness + " de felicidade. \n";
        }
        if (attReq.hygiene > attributes.hygiene) {
            attributeCheck = false;
            msg += "Você deve ter pelo menos " + attReq.hygiene + " de higiene. \n";
        }
        if (attReq.level > attributes.level + 1) {
            attributeCheck = false;
            msg += "Você deve estar pelo menos no level " + attReq.level + ". \n";
        }
        if (attReq.rank > attributes.rank) {
            attributeCheck = false;
            if (TamagotchiController.instance != null) {

                string rankReq = String.Empty;
                if (TamagotchiController.instance.myCustomization.isMale) {
                    // Uses the male or female rank name that matches the customization.
                    rankReq = TamagotchiController.instance.rankUpValues.Find(x => x.rank == attReq.rank).maleName;
                } else {
                    rankReq = TamagotchiController.instance.rankUpValues.Find(x => x.rank == attReq.rank).femaleName;
                }
                msg += "Você deve ter pelo menos o rank de " + rankReq + ". \n";
            }
        }
        if (attReq.coins > attributes.totalCoins) {
            attributeCheck = false;
            msg += "Você deve ter pelo menos " + attReq.coins + " moedas. \n";
        }
        if (attReq.form != Forms.ANY || attReq.form2 != Forms.ANY) {
            // Passes only when the current form equals form, or equals form2 when form2 is not
            // ANY. With form ANY and form2 MOUSE, only a current form of MOUSE (or ANY) passes.
            if (attReq.form != TamagotchiController.instance.tamagotchiBehaviour.currentForm && attReq.form2 == Forms.ANY ||
                attReq.form != TamagotchiController.instance.tamagotchiBehaviour.currentForm && attReq.form2 !=
                TamagotchiController.instance.tamagotchiBehaviour.currentForm) {
                attributeCheck = false;
                string formName = String.Empty, formName2 = String.Empty;
                switch (attReq.form) {
                    case Forms.HUMAN:
                        formName = "Humana";
                        break;
                    case Forms.MOUSE:
                        formName = "de Rato";
                        break;
                    case Forms.BAT:
                        formName = "de Morcego";
                        break;
                    case Forms.BUNNY:
                        formName = "de Coelho";
                        break;
                }
                switch (attReq.form2) {
                    case Forms.HUMAN:
                        formName2 = "Humana";
                        break;
                    case Forms.MOUSE:
                        formName2 = "de Rato";
                        break;
                    case Forms.BAT:
                        formName2 = "de Morcego";
                        break;
                    case Forms.BUNNY:
                        formName2 = "de Coelho";
                        break;
                }
                // A form of ANY maps to an empty name, so the message names only the forms that
                // were set.
                if (formName != string.Empty && formName2 != string.Empty) {
                    msg += "Você deve estar na forma " + formName + " ou " + formName2 + ".";
                } else if (formName != string.Empty && formName2 == string.Empty) {
                    msg += "Você deve estar na forma " + formName + ".";
                } else if (formName == string.Empty && formName2 != string.Empty) {
                    msg += "Você deve estar na forma " + formName2 + ".";
                }
            }
        }

        if ( ! attributeCheck) {
            // Failure always shows the warning and plays the unavailable sound before returning
            // false.
            InterfaceController.instance.CreateWarningScreen(msg, null, "Close", true);
            SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a simple action from the current scene's list. It is refused when the pet is busy,
    /// asleep or missing requirements. If the cooldown is 0 it starts the cooldown and hands the
    /// action to the pet; otherwise it shows the wait time. For example, 3725 seconds reads as 1
    /// hour and 2 minutes, and 45 seconds reads in seconds.
    /// </summary>
    public void SimpleAction(ExecutableActions action) {
        if (TamagotchiController.instance == null || TamagotchiController.instance.tamagotchiBehaviour.isBusy || !IsAwake(true)) {
            return;
        }
        // Looks the action up twice and uses only the scene list, so an action missing from that
        // list yields null here.
        if ( ! HasRequiredAttributes(GetTamagotchiAction(action).attributesRequired))
            return;
        currentActionToBeExecuted = GetTamagotchiAction(action);
        if (currentActionToBeExecuted.currentCooldown == 0) {
            // The cooldown starts as soon as the action is accepted, before the pet begins it.
            currentActionToBeExecuted.currentCooldown = currentActionToBeExecuted.cooldown;
        } else {
            var calc = TimeSpan.FromSeconds( currentActionToBeExecuted.currentCooldown );
            SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE);
            var txt = "Você deve esperar \n\n";
            if (calc.Hours > 0) {
                txt += calc.Hours + " horas " + (calc.Minutes > 0? " e " + calc.Minutes + " minutos" : String.Empty);
            } else if (calc.Minutes >= 1) {
                txt += calc.Minutes + " minutos";
            } else {
                txt += calc.Seconds + " segundos";
            }
            txt += "\n\npara fazer isso.";
            if (InterfaceController.instance) {
                InterfaceController.instance.CreateWarningScreen(txt, null, "Close", false);
            }
            return;
        }

        // CALL is the only action that plays no click sound.
        if (action != ExecutableActions.CALL)
            SoundController.Static_PlaySound(ClipID.SFX_CLICK);
            
        TamagotchiController.instance.SetSimpleAction(currentActionToBeExecuted);
        // Closes the action bar if it is open so it does not cover the pet while it acts.
        if (TamagotchiHUDController.instance && TamagotchiHUDController.instance.toggleActionBar) {
            TamagotchiHUDController.instance.ToggleActionBar();
        }
    }

    /// <summary>
    /// Returns the first scene-list entry with this action, or null when no list has been chosen
    /// yet or nothing matches.
    /// </summary>
    private TamagotchiSimpleAction GetTamagotchiAction(ExecutableActions action) {
        if (tamagotchiSceneActions == null) {
            return null;
        }
        for (int i = 0; i < tamagotchiSceneActions.Count; i++) {
            var act = tamagotchiSceneActions[i];
            if (act.action == action)
                return act;
        }
        return null;
    }

    public void CheckForAchievement(ExecutableActions action) {
        switch (action) {
            default:
                break;
        }
    }

    /// <summary>
    /// The minigame launchers all work the same way: log the visit, require the pet to be awake and
    /// to meet the requirements, charge the action's modifiers only when its cooldown is 0, click,
    /// then load the minigame scene. The log runs before the checks, so refused attempts are
    /// recorded too. None of them starts the cooldown.
    /// </summary>
    public void BroomGame(ExecutableActions action) {
        AnalyticsController.static_LogEvent("/sala/voo-de-vassoura/", "game");

        if (!IsAwake(true))
            return;

        var actParameter = GetActionParameters(action);
        if ( ! HasRequiredAttributes(actParameter.attributesRequired))
            return;

        if (actParameter.currentCooldown == 0 && TamagotchiController.instance) {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("BroomFly");
        }
    }

    /// <summary>
    /// Same steps as BroomGame; loads JoKenSpell.
    /// </summary>
    public void JoKenPoGame(ExecutableActions action) {
        AnalyticsController.static_LogEvent("/sala/pedra-fogo-e-terra/", "game");
        if (!IsAwake(true))
            return;

        var actParameter = GetActionParameters(action);
        if ( ! HasRequiredAttributes(actParameter.attributesRequired))
            return;

        if (actParameter.currentCooldown == 0 && TamagotchiController.instance) {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("JoKenSpell");
        }
    }

    /// <summary>
    /// Same steps as BroomGame; loads SpellMemory.
    /// </summary>
    public void SpellMemoryGame(ExecutableActions action)
    {
        AnalyticsController.static_LogEvent("/sala/siga-o-mestre/", "game");
        if (!IsAwake(true))
            return;

        var actParameter = GetActionParameters(action);
        if (!HasRequiredAttributes(actParameter.attributesRequired))
            return;

        if (actParameter.currentCooldown == 0 && TamagotchiController.instance)
        {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance)
        {
            TransitionManager.instance.TransitionIn("SpellMemory");
        }
    }

    /// <summary>
    /// Same steps as BroomGame; loads SpellReflection.
    /// </summary>
    public void SpellReflectionGame(ExecutableActions action)
    {
        AnalyticsController.static_LogEvent("/sala/duelo-de-bruxos/", "game");
        if (!IsAwake(true))
            return;

        var actParameter = GetActionParameters(action);
        if (!HasRequiredAttributes(actParameter.attributesRequired))
            return;

        if (actParameter.currentCooldown == 0 && TamagotchiController.instance)
        {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance)
        {
            TransitionManager.instance.TransitionIn("SpellReflection");        
        }
    }

    /// <summary>
    /// Same steps as BroomGame; loads Whackamouse.
    /// </summary>
    public void WhackamouseGame(ExecutableActions action) {
        AnalyticsController.static_LogEvent("/sala/encontre-o-morcego/", "game");
        if (!IsAwake(true))
            return;

        var actParameter = GetActionParameters(action);
        if ( ! HasRequiredAttributes(actParameter.attributesRequired))
            return;

        if (actParameter.currentCooldown == 0 && TamagotchiController.instance) {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("Whackamouse");        
        }
    }

    /// <summary>
    /// Same steps as BroomGame; loads HoppingRabbit.
    /// </summary>
    public void HoppingGame(ExecutableActions action) {
        AnalyticsController.static_LogEvent("/sala/coelho-saltitante/", "game");
        if (!IsAwake(true)) {
            return;
        }
        var actParameter = GetActionParameters(action);
        if ( ! HasRequiredAttributes(actParameter.attributesRequired)) {
            return;
        }
        if (actParameter.currentCooldown == 0 && TamagotchiController.instance) {
            TamagotchiController.instance.UpdateTamagotchiStats(actParameter.attributesModifier, isForcedUpdate: true);
        }
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        if (TransitionManager.instance) {
            TransitionManager.instance.TransitionIn("HoppingRabbit");        
        }
    }

    /// <summary>
    /// First match in the current scene list, or null. The minigame launchers read
    /// attributesRequired from the result right away, so the action must be in the active scene's
    /// list.
    /// </summary>
    public TamagotchiSimpleAction GetActionParameters(ExecutableActions action) {
        for (int i = 0; i < tamagotchiSceneActions.Count; i++) {
            var act = tamagotchiSceneActions[i];
            if (act.action == action)
                return act;
        }
        return null;
    }

    /// <summary>
    /// Search order is common, room, bathroom, yard, kitchen, garden. An action listed in several
    /// lists resolves to the earliest one. Spell actions are not searched.
    /// </summary>
    public TamagotchiSimpleAction GetAnyActionParameters(ExecutableActions action) {
        for (int i = 0; i < tamagotchiCommonActions.Count; i++) {
            if (tamagotchiCommonActions[i].action == action)
                return tamagotchiCommonActions[i];
        }
        for (int i = 0; i < tamagotchiRoomActions.Count; i++) {
            if (tamagotchiRoomActions[i].action == action)
                return tamagotchiRoomActions[i];
        }
        for (int i = 0; i < tamagotchiBathroomActions.Count; i++) {
            if (tamagotchiBathroomActions[i].action == action)
                return tamagotchiBathroomActions[i];
        }
        for (int i = 0; i < tamagotchiYardActions.Count; i++) {
            if (tamagotchiYardActions[i].action == action)
                return tamagotchiYardActions[i];
        }
        for (int i = 0; i < tamagotchiKitchenActions.Count; i++) {
            if (tamagotchiKitchenActions[i].action == action)
                return tamagotchiKitchenActions[i];
        }
        for (int i = 0; i < tamagotchiGardenActions.Count; i++) {
            if (tamagotchiGardenActions[i].action == action)
                return tamagotchiGardenActions[i];
        }
        
        return null;
    }
    /// <summary>
    /// Does nothing at all in Adventure and PhotoAlbum, so cooldowns, automatic actions, food
    /// timers and warnings stop while those scenes are open. Cooldowns tick even during the
    /// tutorial; automatic and forced actions start only after it.
    /// </summary>
    private void Update() {
        if (Application.loadedLevelName == "Adventure" || Application.loadedLevelName == "PhotoAlbum") {
            return;
        }
        UpdateAllCooldowns();
        if (TutorialMasterManager.IsEnded) {
            for (int i = 0; i < automaticActions.Count; i++) {
                var auto = automaticActions[i];
                auto.currentTime += Time.deltaTime;

                // Fires once when the interval is reached; ExecuteAutomaticAction then sets the
                // timer back to 0.
                if (auto.currentTime >= auto.timeInterval) {
                    ExecuteAutomaticAction(auto);
                }
            }

            // Forced Actions
            if (TamagotchiController.instance != null) {
                for (int i = 0; i < forcedActions.Count; i++) {
                    var forc = forcedActions[i];

                    // Called for every forced action on every frame, even outside its window,
                    // because it also writes the window length into actionTime.
                    float timeRemaining = TimeRemainingInAction(forc);
                    if (IsInForcedActionTime(forc)) {
                        if ( ! forc.enable)
                            continue;
                        // One-shot entries run as a simple action and are then disabled. This
                        // class never turns them back on.
                        if (forc.executeAndDie) {
                            TamagotchiController.instance.SetSimpleAction(forc);
                            forc.enable = false;
                        } else {
                            // Sent every frame while inside the window, with the seconds already
                            // passed since the window started.
                            TamagotchiController.instance.SetForcedAction(forc, timeRemaining);
                        }
                    }
                }
            }
        }

        // Live restock: when an item's timer reaches its interval, one batch is added (clamped to
        // the cap) and the timer goes back to 0. Items at the cap do not advance their timer.
        if (KitchenFoodManager.instance) {
            for (int i = 0; i < KitchenFoodManager.instance.tamagotchiAllFoodList.Count; i++) {
                var foodDetail = KitchenFoodManager.instance.tamagotchiAllFoodList[i];
                var fridgeFood = KitchenFoodManager.instance.GetFridgeFood(foodDetail.foodIdentifier);
                if (fridgeFood == null)
                    continue;

                if (foodDetail.autoReplenishTime > 0 && fridgeFood.quantity < foodDetail.maxReplenishQuantity) {
                    foodDetail.currentReplenishTime += Time.deltaTime;
                    if (foodDetail.currentReplenishTime >= foodDetail.autoReplenishTime) {
                        int calculatedTotal = foodDetail.autoReplenishQuantity;
                        int maxReplenishable = foodDetail.maxReplenishQuantity - fridgeFood.quantity;
                        calculatedTotal = Mathf.Clamp(calculatedTotal, 0, maxReplenishable);
                        KitchenFoodManager.instance.UpdateMyFoodList(foodDetail.foodIdentifier, calculatedTotal);
                        foodDetail.currentReplenishTime = 0;
                    }
                }
            }
        }

		// The sleep warning needs an enabled pet controller, the sleep window, no earlier warning,
		// an app that did not open already asleep, and any scene except Room.
		if(TamagotchiController.instance && TamagotchiController.instance.enabled && IsInSleepTime() && !sleepWarn && ! startedSleeping && Application.loadedLevelName != "Room") {
			sleepWarn = true;
			wakeWarn = false;
			if (InterfaceController.instance) {
				InterfaceController.instance.CreateWarningScreen("Está na hora de dormir...", null, "SleepWarningOk", true);
			}
		} else if(!IsInSleepTime() && (!wakeWarn && startedSleeping && Application.loadedLevelName != "Room" || PlayerPrefs.GetInt("ShowSleepWarning") == 1)) {
			PlayerPrefs.SetInt("ShowSleepWarning",0);
			wakeWarn = true;
			sleepWarn = false;
			if (InterfaceController.instance) {
				InterfaceController.instance.CreateWarningScreen("Está na hora de acordar.", null, "WakeUpWarningOk", true);
			}
		}
    }
    /// <summary>
    /// Inclusive window test that handles windows passing midnight. With 22:00–06:00, 23:00 gives
    /// !(06&lt;23 &amp;&amp; 23&lt;22), which is true, and 12:00 gives !(06&lt;12 &amp;&amp;
    /// 12&lt;22), which is false.
    /// </summary>
    private bool IsInForcedActionTime(ForcedAction forcedAction) {
        var time = DateTime.Now.TimeOfDay;

        var start = new TimeSpan(forcedAction.startTime.hour, forcedAction.startTime.minutes, forcedAction.startTime.seconds);
        var end = new TimeSpan(forcedAction.endTime.hour, forcedAction.endTime.minutes, forcedAction.endTime.seconds);
        if (start < end) {
            return start <= time && time <= end;
        }
        return !(end < time && time < start);
    }

    /// <summary>
    /// For a window within one day, true for any time before the end, including before the start.
    /// For a window that passes midnight, true only inside the window.
    /// </summary>
    public bool IsBeforeEndOfTimeInterval(TimeSpan timeToCheck, TimeSpan start, TimeSpan end) {
        if (start < end) {            
            return timeToCheck < end;
        } else {
            return !(end < timeToCheck && timeToCheck < start);
        }
    }
    /// <summary>
    /// For a window within one day, true at or after the end. For a window that passes midnight,
    /// true only in the gap strictly between end and start.
    /// </summary>
    public bool IsAfterEndOfTimeInterval(TimeSpan timeToCheck, TimeSpan start, TimeSpan end) {
        if (start < end) {
            return timeToCheck >= end;
        } else {
            return (end < timeToCheck) && (start > timeToCheck);
        }
    }

    /// <summary>
    /// Same inclusive test as IsInForcedActionTime, applied to a given time instead of the clock.
    /// </summary>
    public bool IsBetweenTimeInterval(TimeSpan timeToCheck, TimeSpan start, TimeSpan end) {
        if (start < end) {
            return start <= timeToCheck && timeToCheck <= end;
        } 
        return !(end < timeToCheck && timeToCheck < start);
    }

    /// <summary>
    /// Same inclusive test, applied to the current time of day.
    /// </summary>
    public bool CurrentTimeIsBetweenTimeInterval(TimeSpan start, TimeSpan end) {
        var time = DateTime.Now.TimeOfDay;
	    
        if (start < end) {
            return start <= time && time <= end;
        } 

        return !(end < time && time < start);
    }

    /// <summary>
    /// Always false during the tutorial; otherwise tests the clock against the first SLEEP forced
    /// action's window.
    /// </summary>
    internal bool IsInSleepTime() {
        if ( ! TutorialMasterManager.IsEnded) 
            return false;
        
        ForcedAction sleepAction = null;
        for (int i = 0; i < forcedActions.Count; i++) {
            var act = forcedActions[i];
            if (act.animationToExecute == TamagotchiController.TamagotchiAnimationState.SLEEP) {
                sleepAction = act;
                break;
            }
        }

        var time = DateTime.Now.TimeOfDay;
        var start = new TimeSpan(sleepAction.startTime.hour, sleepAction.startTime.minutes, sleepAction.startTime.seconds);
        var end = new TimeSpan(sleepAction.endTime.hour, sleepAction.endTime.minutes, sleepAction.endTime.seconds);
        if (start < end) {
            return start <= time && time <= end;
        } 

        return !(end < time && time < start);
    }

	/// <summary>
	/// True only when today's sleep start is still ahead and at most the given number of minutes
	/// away. With start 21:00, now 20:45 and 30 minutes, the gap of 15 gives true. Once the start
	/// has passed the gap is negative and the result is false.
	/// </summary>
	public bool IsLessThanToSleepTime(int minutes) {
       	ForcedAction sleepAction = null;
		for (int i = 0; i < forcedActions.Count; i++) {
		    var act = forcedActions[i];
            if (act.animationToExecute == TamagotchiController.TamagotchiAnimationState.SLEEP) {
                sleepAction = act;
                break;
            }
		}

		TimeSpan time = DateTime.Now.TimeOfDay;
		var start = new TimeSpan(sleepAction.startTime.hour, sleepAction.startTime.minutes, sleepAction.startTime.seconds);
		var calc = start - time;
		if (calc.TotalMinutes > 0) {
	    	if ((start - time).TotalMinutes <= minutes) {
	    	    return true;
	    	}   
		}
		return false;
	}
	/// <summary>
	/// Signed result with no wrap to the next day: at 22:30 with a 22:00 start it returns −1800.
	/// </summary>
	public int SecondsUntilSleepTime() {
	    
        ForcedAction sleepAction = null;
        for (int i = 0; i < forcedActions.Count; i++) {
            var act = forcedActions[i];
            if (act.animationToExecute == TamagotchiController.TamagotchiAnimationState.SLEEP) {
                sleepAction = act;
                break;
            }
	    }
		//calculando quantos segundos faltam para a hora de dormir
		TimeSpan time = DateTime.Now.TimeOfDay;
		var start = new TimeSpan(sleepAction.startTime.hour, sleepAction.startTime.minutes, sleepAction.startTime.seconds);
		var calc = start - time;
		return (int)calc.TotalSeconds;
	}
    /// <summary>
    /// An end time already passed today is pushed to tomorrow: end 07:00 at 22:00 becomes 31:00,
    /// giving 32400 seconds.
    /// </summary>
    public int SecondsUntilWakeTime() {
        ForcedAction sleepAction = null;
        for (int i = 0; i < forcedActions.Count; i++) {
            var act = forcedActions[i];
            if (act.animationToExecute == TamagotchiController.TamagotchiAnimationState.SLEEP) {
                sleepAction = act;
                break;
            }
	    }
		//calculando quantos segundos faltam para a hora de acordar
		TimeSpan time = DateTime.Now.TimeOfDay;		
		var end = new TimeSpan(sleepAction.endTime.hour, sleepAction.endTime.minutes, sleepAction.endTime.seconds);
		if (end < time) {
		    end = end.Add( new TimeSpan(24, 0, 0) );
		}
		var calc = end - time;
		return (int)calc.TotalSeconds;
    }

	/// <summary>
	/// Stores the window length in actionTime and returns the seconds since the window started,
	/// despite the name. For 22:00–06:00 at 01:00, actionTime becomes 7200 + 21600 = 28800 and the
	/// return is 7200 + 3600 = 10800. For a window within one day, a time before the start gives a
	/// negative value.
	/// </summary>
	private float TimeRemainingInAction(ForcedAction forcedAction) {
        var time = DateTime.Now.TimeOfDay;
        var start = new TimeSpan(forcedAction.startTime.hour, forcedAction.startTime.minutes, forcedAction.startTime.seconds);
        var end = new TimeSpan(forcedAction.endTime.hour, forcedAction.endTime.minutes, forcedAction.endTime.seconds);

        float totalTimeOfTheAction = 0f;
        float timeRemaining = 0f;

        if (start < end) {
            var totalTime = end - start; 
            totalTimeOfTheAction = (float) totalTime.TotalSeconds;

            var remainingTime = time - start;
            timeRemaining = (float)remainingTime.TotalSeconds;
        } else {
            var totalTime = new TimeSpan(24, 0, 0) - start;
            totalTimeOfTheAction = (float)totalTime.TotalSeconds + (float)end.TotalSeconds;

            if (time > start) {
                var remainingTime = time - start;
                timeRemaining = (float)remainingTime.TotalSeconds;
            } else {
                timeRemaining = (float)(new TimeSpan(24, 0, 0) - start).TotalSeconds + (float)time.TotalSeconds;
            }
        }

        forcedAction.actionTime = totalTimeOfTheAction;
        return timeRemaining;
	}

    /// <summary>
    /// True for any time of day before the sleep end plus five minutes; the start is not checked,
    /// so with end 07:00 anything from 00:00 to 07:04 counts.
    /// </summary>
    private bool IsInWakeTime() {
        ForcedAction sleepAction = null;
        for (int i = 0; i < forcedActions.Count; i++) {
            var act = forcedActions[i];
            if (act.animationToExecute == TamagotchiController.TamagotchiAnimationState.SLEEP) {
                sleepAction = act;
                break;
            }
        }

        TimeSpan time = DateTime.Now.TimeOfDay;
        TimeSpan wake = new TimeSpan(sleepAction.endTime.hour, sleepAction.endTime.minutes, sleepAction.endTime.seconds);
        TimeSpan margin = new TimeSpan(0, 5, 0);
        wake = wake.Add(margin);
        return time < wake;
    }

}
