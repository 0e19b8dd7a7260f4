/*
 * Runs a tutorial as a single manager that survives scene loads, working through groups of steps
 * where each group is bound to one scene, and saves its progress in PlayerPrefs. Trigger objects
 * call the static TryRunCurrStep and TryCompleteCurrStep with a code ID. A run that matches spawns
 * the step's helper objects, and ShowStepBalloon then places a speaking character and a text
 * balloon. A completion that matches advances the step, may hide the balloon, moves to the next
 * group when the current one is done, and can chain into the next step either at once or after a
 * delay. The running flag keeps the order: a step can only start while none is running, and can
 * only complete while one is. After each scene load, OnLevelWasLoaded can start a group's first
 * step automatically and resets that scene's game state through ClearRoomActionDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMasterManager : MonoBehaviour
{
    /// <summary>
    /// Index into tutorialGroups. Awake restores it from "TutorialPhaseTurn" and _TryComplete saves
    /// it after a group finishes. A value at or past the array length means every group is done,
    /// and the entry points then return early.
    /// </summary>
    public int currGroup = 0;
    /// <summary>
    /// True from the moment a step runs successfully until that step is completed.
    /// </summary>
    public bool running = false;
    /// <summary>
    /// Optional object that is shown only while WaitToTryRun waits before a delayed step.
    /// </summary>
    public GameObject objectToShowOnWaitTutorial;
    public TutorialGroupStep[] tutorialGroups;

    /// <summary>
    /// Lookup tables searched by ShowStepBalloon, where the first entry whose code matches the
    /// current step wins.
    /// </summary>
    [Header("Tutorial View Config")]
    public TutorialCharData[] ref_characters_talk;
    /// <summary>
    /// Character positions, matched on code_id against the step's CodePosition.
    /// </summary>
    public PositionCharData[] ref_positions;
    /// <summary>
    /// Balloon variants, chosen by type ID and by the longest message each one can hold.
    /// </summary>
    public BalloonData[] ref_balloons;
    /// <summary>
    /// Objects switched on while the step whose CodeID matches is shown, and switched off by
    /// HideBalloon.
    /// </summary>
    public BlockStepObjectData[] ref_blockObjects;

    [SerializeField]
    private GameObject tempTutorialCharacter;
    [SerializeField]
    private int tempBalloonIndex = -1;
    [SerializeField]
    private int tempCharIndex = -1;
    /// <summary>
    /// Index of the block object that is active, or -1 when there is none.
    /// </summary>
    private int tempBlockObjectIndex = -1;

    /// <summary>
    /// Instances made by CreateTutorialObject and kept here so that ClearTutorialObjects can
    /// destroy them when a step completes.
    /// </summary>
    private List<GameObject> tutorialStepObjects = new List<GameObject>();

    #region static data
    /// <summary>
    /// First manager to wake. The static entry points and TutorialStep.Run route through it.
    /// </summary>
    private static TutorialMasterManager instance = null;
    public delegate void OnTutorialEnded();
    /// <summary>
    /// Subscribers that OnTutorialOver calls once the last group finishes.
    /// </summary>
    public static OnTutorialEnded onTutorialEnded;
    /// <summary>
    /// GetInt returns 0 for a key that is missing, so the tutorial counts as not ended until
    /// OnTutorialOver stores 1.
    /// </summary>
    public static bool IsEnded
    {
        get
        {
            return PlayerPrefs.GetInt("TutorialPhaseCompleted") == 1;
        }
    }
    #endregion

    #region Methods and Coroutines
    /// <summary>
    /// The first instance keeps itself alive across scene loads. Any later copy, for example one
    /// that comes back when its scene reloads, is destroyed at once so the saved progress is held
    /// in one place.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            currGroup = PlayerPrefs.GetInt("TutorialPhaseTurn");

            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Sends the player to the scene of the current group. When that scene is already loaded, it
    /// calls OnLevelWasLoaded directly so the same setup still happens.
    /// </summary>
    public void Start()
    {
        if (!IsEnded)
        {
            string levelToLoad = string.Empty;

            // Once every group is done, levelToLoad stays empty and neither branch below runs.
            if (currGroup < tutorialGroups.Length)
            {
                levelToLoad = instance.tutorialGroups[instance.currGroup].GetMyScene();
            }

            if (!string.IsNullOrEmpty(levelToLoad) && Application.loadedLevelName != levelToLoad)
            {
                Application.LoadLevel(levelToLoad);
            }
            else if (!string.IsNullOrEmpty(levelToLoad) && Application.loadedLevelName == levelToLoad)
            {
                OnLevelWasLoaded(Application.loadedLevel);
            }
        }
    }

    /// <summary>
    /// Called by Unity after each scene load. It returns while a step is still running or when no
    /// group is left. Otherwise it tries to auto-start the group's first step, and only when that
    /// succeeds does it apply the scene setup and show the balloon.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (running || currGroup >= tutorialGroups.Length)
        {
            return;
        }

        running = tutorialGroups[currGroup].TryRunOnSceneWasLoaded();

        if (running)
        {
            ClearRoomActionDelay(Application.loadedLevelName, true);
            ShowStepBalloon();
        }
    }

    /// <summary>
    /// Builds the view for the current step of the current group. It switches on the matching block
    /// object, works out where the character goes, picks a balloon that fits the message, spawns or
    /// reuses the character, positions the balloon from that character and then sets the balloon's
    /// text.
    /// </summary>
    private void ShowStepBalloon()
    {
        TutorialCharData.Code currentCharCode = tutorialGroups[currGroup].CurrStep.CodeChar;
        string currentMessage = tutorialGroups[currGroup].CurrStep.Message;
        string currentStepCode = tutorialGroups[currGroup].CurrStep.CodeID;
        int currentStepCodePosition = tutorialGroups[currGroup].CurrStep.CodePosition;
        int currentStepCodeTypeBallonID = tutorialGroups[currGroup].CurrStep.CodeTypeBallonID;
        bool currentInvertScaleX = tutorialGroups[currGroup].CurrStep.InvertScaleX;
        int currentStepBalloonRelativePosition = tutorialGroups[currGroup].CurrStep.CodeBalloonRelativePosition;

        // Only the first block object whose codeID matches is switched on.
        for (int i = 0, count = ref_blockObjects.Length; i < count; i++)
        {
            if (ref_blockObjects[i].codeID == currentStepCode)
            {
                ref_blockObjects[i].blockObject.SetActive(true);

                tempBlockObjectIndex = i;
                break;
            }
        }

        // Stays at the origin when the character is hidden or when no position code matches.
        Vector3 newPosition = Vector3.zero;
        if (!tutorialGroups[currGroup].CurrStep.hideCharacter)
        {
            for (int i = 0, count = ref_positions.Length; i < count; i++)
            {
                if (ref_positions[i].code_id == currentStepCodePosition)
                {
                    newPosition = ref_positions[i].ref_position.position;
                    break;
                }
            }
        }

        // The balloon from the previous step is switched off before a new one is picked, so only
        // one is ever visible.
        if (tempBalloonIndex != -1)
        {
            ref_balloons[tempBalloonIndex].balloonObject.SetActive(false);
        }

        // Picks the first balloon of the step's type that can hold the whole message. For example,
        // with an 80-character message and balloons of that type limited to 60 and 120 characters,
        // the 60 one fails the length test and the 120 one is picked.
        for (int i = 0, count = ref_balloons.Length; i < count; i++)
        {
            if (currentStepCodeTypeBallonID == ref_balloons[i].typeBallonID && currentMessage.Length <= ref_balloons[i].maxTextLength)
            {
                tempBalloonIndex = i;
                break;
            }
        }

        // The character and balloon setup below runs only when some entry matches the step's
        // character code.
        for (int i = 0, count = ref_characters_talk.Length; i < count; i++)
        {
            if (ref_characters_talk[i].code_id == currentCharCode)
            {
                if (!tutorialGroups[currGroup].CurrStep.hideCharacter)
                {
                    // A new instance is made only when the character changes or none exists.
                    // Otherwise the same object is just moved.
                    if (i != tempCharIndex || tempTutorialCharacter == null)
                    {
                        if (tempTutorialCharacter != null)
                        {
                            Destroy(tempTutorialCharacter);
                            tempTutorialCharacter = null;
                        }

                        tempTutorialCharacter = Instantiate(ref_characters_talk[i].characterPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                        tempCharIndex = i;
                    }

                    tempTutorialCharacter.transform.position = newPosition;
                    // Setting the prefab's scale again clears any X flip left by an earlier step,
                    // so flips do not pile up.
                    tempTutorialCharacter.transform.localScale = ref_characters_talk[i].characterPrefab.transform.localScale;
                }
                else
                {
                    // The character is removed when this step hides it, so the balloon below is
                    // not attached to it.
                    Destroy(tempTutorialCharacter);
                    tempTutorialCharacter = null;
                }

                if (!tutorialGroups[currGroup].CurrStep.hideBaloon)
                {
                    ref_balloons[tempBalloonIndex].balloonObject.SetActive(true);
                    // Both scales are reset so that an inverted text from a previous step does not
                    // carry over.
                    ref_balloons[tempBalloonIndex].balloonObject.transform.localScale = Vector3.one;
                    ref_balloons[tempBalloonIndex].balloonObject.GetComponentInChildren<TextMesh>().gameObject.transform.localScale = Vector3.one;
                    if (tempTutorialCharacter != null)
                    {
                        // The balloon is attached to the character for a moment so it can be moved
                        // to the character's anchor child. For example, a relative position of 2
                        // looks up "REF_BALLOON_2".
                        ref_balloons[tempBalloonIndex].balloonObject.transform.parent = tempTutorialCharacter.transform;
                        ref_balloons[tempBalloonIndex].balloonObject.transform.position = tempTutorialCharacter.GetChildByName("REF_BALLOON_" + currentStepBalloonRelativePosition).transform.position;
                    }

                    // Flipping the character also mirrors the balloon attached to it. Flipping the
                    // text's own X as well cancels the mirror it inherits, so the message still
                    // reads the right way.
                    if (currentInvertScaleX && tempTutorialCharacter != null)
                    {
                        Vector3 scale = tempTutorialCharacter.transform.localScale;
                        scale.x = scale.x * -1;

                        tempTutorialCharacter.transform.localScale = scale;

                        scale = ref_balloons[tempBalloonIndex].balloonObject.GetComponentInChildren<TextMesh>().gameObject.transform.localScale;
                        scale.x = scale.x * -1;
                        ref_balloons[tempBalloonIndex].balloonObject.GetComponentInChildren<TextMesh>().gameObject.transform.localScale = scale;
                    }
                }

                break;
            }
        }

        if (!tutorialGroups[currGroup].CurrStep.hideBaloon)
        {
            // The balloon is attached back to the manager, so destroying the character later does
            // not also destroy the balloon, which is its child at this point.
            ref_balloons[tempBalloonIndex].balloonObject.transform.parent = transform;
            // The balloon's maxPerLine limit is passed along when the message is broken into
            // lines.
            ref_balloons[tempBalloonIndex].balloonObject.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(currentMessage, ref_balloons[tempBalloonIndex].maxPerLine);
        }
    }

    /// <summary>
    /// Removes the character, the balloon and the block object, and sets every index back to -1.
    /// The next ShowStepBalloon therefore starts fresh and spawns its character again.
    /// </summary>
    private void HideBalloon()
    {
        Destroy(tempTutorialCharacter);
        tempTutorialCharacter = null;

        ref_balloons[tempBalloonIndex].balloonObject.SetActive(false);

        if (tempBlockObjectIndex != -1)
        {
            ref_blockObjects[tempBlockObjectIndex].blockObject.SetActive(false);
        }

        tempCharIndex = -1;
        tempBalloonIndex = -1;
        tempBlockObjectIndex = -1;
    }

    /// <summary>
    /// Loads the prefab through the step's resource reference, makes an instance of it and records
    /// it so it can be cleared later. When the load gives null, the exception is thrown and Unload
    /// is not reached.
    /// </summary>
    public void CreateTutorialObject(TutorialObject objectToSpawn)
    {
        GameObject tutorialObj = objectToSpawn.tutorialObject.Get();

        if (tutorialObj != null)
        {
            GameObject tutorialComponent = Instantiate(tutorialObj) as GameObject;
            tutorialStepObjects.Add(tutorialComponent);
        }
        else
        {
            throw new UnassignedReferenceException("Tutorial Error: Trying to load a Null Object");
        }

        objectToSpawn.tutorialObject.Unload();
    }

    /// <summary>
    /// Destroys the tracked objects from the front until the list is empty.
    /// </summary>
    public void ClearTutorialObjects()
    {
        if (tutorialStepObjects.Count > 0)
        {
            while (tutorialStepObjects.Count > 0)
            {
                Destroy(tutorialStepObjects[0]);
                tutorialStepObjects.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Static entry used by triggers. It does nothing until a manager exists, and it always runs
    /// with no delay.
    /// </summary>
    public static void TryRunCurrStep(string codeID = "")
    {
        if (instance == null)
        {
            return;
        }

        instance._TryRunCurrStep(codeID);
    }

    /// <summary>
    /// Static entry for completing a step. It does nothing until a manager exists.
    /// </summary>
    public static void TryCompleteCurrStep(string codeID = "")
    {
        if (instance == null)
        {
            return;
        }

        instance._TryComplete(codeID);
    }

    /// <summary>
    /// Does nothing while a step is running or once all groups are done. Any delayed run still
    /// waiting is stopped first, so at most one delayed run is ever pending.
    /// </summary>
    private void _TryRunCurrStep(string codeID = "", float waitTime = 0)
    {
        if (running || currGroup >= tutorialGroups.Length)
        {
            return;
        }

        // Stopping by name only affects coroutines that were started by name, which is why the
        // string form is used below.
        StopCoroutine("WaitToTryRun");

        if (waitTime > 0)
        {
            // The string form of StartCoroutine passes a single argument, so the code ID and the
            // delay are packed into one array.
            StartCoroutine("WaitToTryRun", new object[]
            {
                codeID,
                waitTime
            });
        }
        else
        {
            // This succeeds only in the group's scene, with the step's code compared without
            // regard to case. For example, "Open_Bed" matches a step coded "open_bed".
            running = tutorialGroups[currGroup].TryRun(codeID);

            if (running)
            {
                ShowStepBalloon();
            }
        }
    }

    /// <summary>
    /// Shows the wait object for the delay, hides it again, then tries to run the current step with
    /// the stored code ID.
    /// </summary>
    IEnumerator WaitToTryRun(object[] param)
    {
        if (objectToShowOnWaitTutorial)
        {
            objectToShowOnWaitTutorial.SetActive(true);
        }

        // The delay was boxed as a float, so it is turned back into a float through its string
        // form.
        yield return new WaitForSeconds(float.Parse(param[1].ToString()));

        if (objectToShowOnWaitTutorial)
        {
            objectToShowOnWaitTutorial.SetActive(false);
        }

        // currGroup is read after the wait, so the delayed run applies to whichever group is
        // current at that time.
        running = tutorialGroups[currGroup].TryRun(param[0].ToString());

        if (running)
        {
            ShowStepBalloon();
        }
    }

    /// <summary>
    /// Does nothing unless a step is running. When the code matches, the group advances its step
    /// and records the chaining data, and running is cleared.
    /// </summary>
    private void _TryComplete(string codeID = "")
    {
        if (!running)
        {
            return;
        }

        running = !tutorialGroups[currGroup].TryComplete(codeID);

        if (!running)
        {
            // These values were copied from the step that just completed, inside TryComplete.
            bool runNext = tutorialGroups[currGroup].runNext;
            float waitTimeNext = tutorialGroups[currGroup].waitTimeNext;
            string codeIDOfNext = string.Empty;

            if (runNext)
            {
                codeIDOfNext = tutorialGroups[currGroup].next_completeID;
            }

            // The view stays up only when the next step follows with no delay. Then
            // ShowStepBalloon reuses the same character, while a delay of, say, 1.5 seconds hides
            // everything until the next step appears.
            if (!runNext || waitTimeNext > 0)
            {
                HideBalloon();
            }

            // finish turns true once the last step of the group completes. The group index is then
            // advanced and saved, so a restart resumes at the next group.
            if (tutorialGroups[currGroup].finish)
            {
                currGroup++;

                PlayerPrefs.SetInt("TutorialPhaseTurn", currGroup);

                if (currGroup >= tutorialGroups.Length)
                {
                    OnTutorialOver();
                }
            }

            // The next run is tried against currGroup after any advance, so the last step of one
            // group can start the next group's step. When no group is left, _TryRunCurrStep
            // returns without doing anything.
            if (runNext)
            {
                _TryRunCurrStep(codeIDOfNext, waitTimeNext);
            }
        }
    }

    /// <summary>
    /// Stores the flag that IsEnded reads, then notifies any subscribers.
    /// </summary>
    public static void OnTutorialOver()
    {
        PlayerPrefs.SetInt("TutorialPhaseCompleted", 1);

        if (onTutorialEnded != null)
        {
            onTutorialEnded();
        }
    }

    /// <summary>
    /// Prepares the game state of the named scene for the tutorial. It logs a screen to analytics
    /// when asked, sets the pet's experience to a fixed value, clears action cooldowns and, for
    /// some groups, moves the group's step pointer. Scene names without a case here do nothing.
    /// </summary>
    public void ClearRoomActionDelay(string myScene, bool callAnalytics = false)
    {
        switch (myScene)
        {
            case "MainRoom":
                {
                    if (callAnalytics)
                    {
                        if (currGroup == 0)
                        {
                            AnalyticsController.static_LogScreen("/tutorial/sala/inicio");
                        }

                        if (currGroup == 1)
                        {
                            AnalyticsController.static_LogScreen("/tutorial/sala/pos-game-vassoura");
                        }

                        if (currGroup == 9)
                        {
                            AnalyticsController.static_LogScreen("/tutorial/sala/pos-compra-almofada");
                            // In this scene, group 9 goes back to its first step.
                            tutorialGroups[currGroup].currStep = 0;
                        }
                    }

                    // The experience is set before FillAttributes is called.
                    TamagotchiController.instance.myTamagotchiAttributes.experience = 0f;
                    TamagotchiController.instance.FillAttributes();
                    break;
                }

            case "Room":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/quarto");
                    }

                    TamagotchiController.instance.myTamagotchiAttributes.experience = 5f;
                    // Expects a SLEEP entry in the room action list, because the cooldown is set
                    // on whatever Find returns.
                    GameActionsController.instance.tamagotchiRoomActions.Find(x => x.action == ExecutableActions.SLEEP).currentCooldown = 0f;
                    break;
                }
            case "Bathroom":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/banheiro");
                    }

                    TamagotchiController.instance.myTamagotchiAttributes.experience = 15f;
                    // Both bathroom actions are expected to be in the list so that their cooldowns
                    // can be cleared.
                    GameActionsController.instance.tamagotchiBathroomActions.Find(x => x.action == ExecutableActions.BRUSHTEETH).currentCooldown = 0f;
                    GameActionsController.instance.tamagotchiBathroomActions.Find(x => x.action == ExecutableActions.SHOWER).currentCooldown = 0f;
                    break;
                }
            case "Kitchen":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/cozinha");
                    }

                    TamagotchiController.instance.myTamagotchiAttributes.experience = 35f;
                    break;
                }
            case "Library":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/biblioteca");
                    }

                    // Group 7 starts over from its first step here, and the inventory is opened if
                    // it is closed.
                    if (currGroup == 7)
                    {
                        tutorialGroups[currGroup].currStep = 0;

                        if (InterfaceController.instance != null && !InterfaceController.instance.inventoryEnabled)
                        {
                            InterfaceController.instance.ToggleInventory();
                        }
                    }
                    else
                    {
                        // For other groups, the state of the mouse transform spell decides where
                        // the group resumes. A pet that is not in human form goes to step 7. A
                        // human form above level 0 goes to step 12 when "PhotoTaken" is 1 and to
                        // step 10 otherwise. At level 0, the spell and the experience are reset
                        // instead.
                        SpellDetails transmorphMouse = SpellManager.instance.spells.Find(x => x.spellIndentifier == Spell.TRANSMORPHMOUSE);

                        if (transmorphMouse.enabled)
                        {
                            if (TamagotchiController.instance.tamagotchiBehaviour.currentForm != Forms.HUMAN)
                            {
                                tutorialGroups[currGroup].currStep = 7;
                            }
                            else if (TamagotchiController.instance.myTamagotchiAttributes.level > 0)
                            {
                                // Both a stored key and the value 1 are needed to count the photo
                                // as taken.
                                if (PlayerPrefs.HasKey("PhotoTaken") && PlayerPrefs.GetInt("PhotoTaken") == 1)
                                {
                                    tutorialGroups[currGroup].currStep = 12;
                                }
                                else
                                {
                                    tutorialGroups[currGroup].currStep = 10;
                                }
                            }
                            else
                            {
                                TamagotchiController.instance.myTamagotchiAttributes.experience = 50f;

                                transmorphMouse.enabled = false;
                                transmorphMouse.recentEnabled = false;
                                transmorphMouse.showNewSpellBarEffect = false;
                                transmorphMouse.showNewSpellButtonEffect = false;
                                transmorphMouse.currentTimeStudied = 0f;
                            }
                        }
                        else
                        {
                            // When the spell is not enabled, the study progress and any queued pet
                            // actions are cleared.
                            TamagotchiController.instance.myTamagotchiAttributes.experience = 50f;
                            TamagotchiController.instance.myCurrentStudy = null;
                            transmorphMouse.currentTimeStudied = 0f;

                            TamagotchiController.instance.tamagotchiBehaviour.ClearActions();
                        }
                    }

                    TamagotchiController.instance.FillAttributes();
                    break;
                }
            case "PhotoAlbum":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/minhas-fotos");
                    }

                    // This case checks the controllers for null before using them.
                    if (TamagotchiController.instance != null)
                    {
                        TamagotchiController.instance.lastLevel = "Library";
                    }

                    if (InterfaceController.instance != null && !InterfaceController.instance.inventoryEnabled)
                    {
                        InterfaceController.instance.ToggleInventory();
                    }

                    break;
                }
            case "Store":
                {
                    if (callAnalytics)
                    {
                        AnalyticsController.static_LogScreen("/tutorial/loja");
                    }

                    // Removes a single blue pad from the items, if the pet has one.
                    if (TamagotchiController.instance.HasItem(TamagotchiItem.ItemType.PAD_BLUE, 1))
                    {
                        foreach (TamagotchiItem item in TamagotchiController.instance.myItems)
                        {
                            if (item.myType == TamagotchiItem.ItemType.PAD_BLUE)
                            {
                                TamagotchiController.instance.myItems.Remove(item);
                                // Leaving the loop right after Remove means the loop does not go
                                // on over the changed collection.
                                break;
                            }
                        }
                    }

                    // Every Store visit puts the current group back to its first step.
                    tutorialGroups[currGroup].currStep = 0;
                    break;
                }
        }
    }
    #endregion

    /// <summary>
    /// Inspector data for one group of steps bound to one scene. currStep moves forward through
    /// TryComplete, and the properties finish, runNext, next_completeID and waitTimeNext hold what
    /// the last completion recorded for the manager to read.
    /// </summary>
    [Serializable]
    public class TutorialGroupStep
    {
        public string name;
        [SerializeField]
        private string myScene;
        [SerializeField]
        private bool runOnSceneWasLoaded;

        [SerializeField]
        private string analyticsTag;
        [SerializeField]
        public int currStep;

        [SerializeField]
        private TutorialStep[] tutorialSteps;

        /// <summary>
        /// Once currStep passes the end, this returns the last step, so the view can still read
        /// step data after the group finishes. For example, with 5 steps and currStep 5 it returns
        /// index 4. It needs at least one step.
        /// </summary>
        public TutorialStep CurrStep
        {
            get
            {
                if (currStep >= tutorialSteps.Length)
                {
                    return tutorialSteps[tutorialSteps.Length - 1];
                }

                return tutorialSteps[currStep];
            }
        }

        public bool finish { get; private set; }
        public bool runNext { get; private set; }
        public string next_completeID { set; get; }

        public float waitTimeNext { get; private set; }

        public string GetMyScene()
        {
            return myScene;
        }

        /// <summary>
        /// Auto-starts only at step 0, only for groups flagged for it, and only in the group's own
        /// scene.
        /// </summary>
        public bool TryRunOnSceneWasLoaded()
        {
            if (currStep == 0 && runOnSceneWasLoaded && Application.loadedLevelName == myScene)
            {
                tutorialSteps[currStep].Run();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the current step when the scene matches and the codes are equal without regard to
        /// case. An empty codeID matches a step whose code is empty. Unlike CurrStep, it needs
        /// currStep to be inside the array.
        /// </summary>
        public bool TryRun(string codeID = "")
        {
            if (Application.loadedLevelName == myScene && tutorialSteps[currStep].CodeID.ToLower() == codeID.ToLower())
            {
                tutorialSteps[currStep].Run();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same match as TryRun. On success, it copies the completed step's chaining
        /// settings before advancing currStep, so the manager reads the settings of the step that
        /// just ended.
        /// </summary>
        public bool TryComplete(string codeID = "")
        {
            if (Application.loadedLevelName == myScene && tutorialSteps[currStep].CodeID.ToLower() == codeID.ToLower())
            {
                tutorialSteps[currStep].Complete();
                runNext = tutorialSteps[currStep].RunNext;
                next_completeID = tutorialSteps[currStep].CodeID_OfNext;
                waitTimeNext = tutorialSteps[currStep].WaitTime;
                currStep++;

                if (currStep >= tutorialSteps.Length)
                {
                    finish = true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Inspector data for one step. It covers what to show, what to spawn, the coins to award
        /// and how the next step is chained.
        /// </summary>
        [Serializable]
        public class TutorialStep
        {
            [SerializeField]
            private string _codeID;

            [Header("On run...")]
            [SerializeField]
            private TutorialCharData.Code _codeChar;
            [SerializeField]
            private int _codePosition;
            [SerializeField]
            private Transform _codeParent;
            [SerializeField]
            private int _codeBallonRelativePosition;
            [SerializeField]
            private int _codeTypeBallonID;
            [SerializeField]
            private bool _invertScaleX;

            [Multiline]
            [SerializeField]
            private string _message;

            /// <summary>
            /// hideBaloon leaves the balloon off for this step. hideCharacter removes the character
            /// and leaves it at the origin position.
            /// </summary>
            public bool hideBaloon = false;
            public bool hideCharacter = false;
            /// <summary>
            /// Coins added to the pet's total when the step runs. Zero or less gives nothing.
            /// </summary>
            public int coinsToGive = 0;

            [SerializeField]
            private TutorialObject[] stepObjects;
            /// <summary>
            /// Delay in seconds before the next step runs. Any value above 0 also hides the current
            /// view first.
            /// </summary>
            [SerializeField]
            private float _waitTime;

            /// <summary>
            /// The code passed to TryRun when chaining. It must equal the next step's CodeID,
            /// ignoring case, or the chained run does nothing.
            /// </summary>
            [SerializeField]
            private string _codeID_OfNext;

            [Header("On end...")]
            [SerializeField]
            private bool _runNext = true;

            public string CodeID
            {
                get { return _codeID; }
            }

            public TutorialCharData.Code CodeChar
            {
                get { return _codeChar; }
            }

            public int CodePosition
            {
                get { return _codePosition; }
            }

            public int CodeBalloonRelativePosition
            {
                get { return _codeBallonRelativePosition; }
            }

            public int CodeTypeBallonID
            {
                get { return _codeTypeBallonID; }
            }

            public bool InvertScaleX
            {
                get { return _invertScaleX; }
            }

            public string Message
            {
                get { return _message; }
            }

            public bool RunNext
            {
                get { return _runNext; }
            }

            public string CodeID_OfNext
            {
                get { return _codeID_OfNext; }
            }

            public float WaitTime
            {
                get { return _waitTime; }
            }

            /// <summary>
            /// Spawns every helper object of the step through the manager instance and awards coins
            /// when there are any.
            /// </summary>
            public void Run()
            {
                if (stepObjects.Length > 0)
                {
                    for (int i = 0, count = stepObjects.Length; i < count; i++)
                    {
                        TutorialMasterManager.instance.CreateTutorialObject(stepObjects[i]);
                    }
                }

                if (coinsToGive > 0)
                {
                    PopupDatabase.WinCoins("Popups");
                    TamagotchiController.instance.myTamagotchiAttributes.totalCoins += coinsToGive;
                }
            }

            /// <summary>
            /// Only steps that have helper objects clear them, and they clear every tracked object,
            /// including ones spawned by earlier steps.
            /// </summary>
            public void Complete()
            {
                if (stepObjects.Length > 0)
                {
                    TutorialMasterManager.instance.ClearTutorialObjects();
                }
            }
        }
    }

    /// <summary>
    /// Maps a character code, as used by TutorialStep.CodeChar, to the prefab that is spawned for
    /// it.
    /// </summary>
    [Serializable]
    public class TutorialCharData
    {
        public Code code_id;
        public GameObject characterPrefab;

        public enum Code
        {
            MILA,
            CAPIM,
            TOM,
            MILA_SPRITE
        }
    }

    /// <summary>
    /// Maps a position code to the transform whose position the character is placed at.
    /// </summary>
    [Serializable]
    public class PositionCharData
    {
        public int code_id = 0;
        public Transform ref_position;
    }

    /// <summary>
    /// Describes one balloon. typeBallonID and maxTextLength are used when choosing it, and
    /// maxPerLine is used when breaking its text into lines.
    /// </summary>
    [Serializable]
    public class BalloonData
    {
        public int maxTextLength;
        public int maxPerLine;
        public int typeBallonID;
        public GameObject balloonObject;
    }

    /// <summary>
    /// Links a step code to an object that stays active while that step is shown.
    /// </summary>
    [Serializable]
    public class BlockStepObjectData
    {
        public string codeID;
        public GameObject blockObject;
    }

    /// <summary>
    /// One helper object for a step, labeled by id. Its resource reference is loaded, made into an
    /// instance and unloaded by CreateTutorialObject.
    /// </summary>
    [Serializable]
    public class TutorialObject
    {
        public ID id;
        public ResourceGameObject tutorialObject;

        public enum ID
        {
            NULL,
            FULLSCREEN_EMPTY,
            FULLSCREEN_SHOWUP,
            ARROW_NAME,
            ARROW_LEVEL,
            ARROW_TITLE,
            ARROW_XP,
            ARROW_ATTRIB,
            ARROW_ENERG,
            ARROW_MANA,
            ARROW_HYGIENE,
            ARROW_HAPPY,
            ARROW_TIME,
            HAND_CENTER,
            CENTER_CLICK,
            FULLSCREEN_EXPAND,
            MINIGAME_CLICK,
            HAND_AREA2_1,
            HAND_AREA2_2,
            ARROW_MINIGAME,
            FULLSCREEN_SHOWCASH,
            ARROW_CASH,
            ARROW_INVENTORY,
            ARROW_CONFIG,
            ARROW_CAMERA,
            FULLSCREEN_SHOWINVENTORY,
            FULLSCREEN_SHOWCONFIG,
            FULLSCREEN_SHOWCAMERA,
            FULLSCREEN_PLACES,
            HAND_PLACES,
            FULLSCREEN_PLACE_BEDROOM,
            HAND_BEDROOM,
            FULLSCREEN_EXPAND_LEFT_BUTTONONE,
            FULLSCREEN_EXPAND_LEFT_BUTTONTWO,
            FULLSCREEN_PLACE_BATHROOM,
            FULLSCREEN_PLACE_KITCHEN,
            FULLSCREEN_PLACE_LIBRARY,
            HAND_BATHROOM,
            HAND_KITCHEN,
            HAND_LIBRARY,
            CENTER_CLICK_NOSHADOW,
            HAND_CENTER_INVERSE,
            FREEZER_CLICK,
            HAND_FREEZER,
            FOOD_CLICK,
            PLACES_CLICK_NOSHADOW,
            HAND_BOOK,
            BOOK_CLICK,
            ARROW_BOOK,
            HAND_MAGIC_SPELL,
            MAGIC_CLICK,
            STUDY_CLICK,
            HAND_STUDY,
            HAND_AREA1,
            FULLSCREEN_EXPAND_RIGHT_BUTTONONE,
            CAMERA_CLICK,
            HAND_PHOTO,
            INVENTORY_CLICK,
            HAND_INVENTORY,
            ALBUM_CLICK,
            HAND_ALBUM,
            COMPLETE_BLOCK,
            FULLSCREEN_ALBUM,
            PHOTO_CLICK,
            HAND_ALBUMPHOTO,
            ALBUM_BACK_CLICK,
            STORE_CLICK,
            HAND_STORE,
            ARROW_ALBUM,
            HAND_BACKALBUM,
            ARROW_FOODS,
            ARROW_WANDS,
            HAND_STOREITEMS,
            STORE_ITEMS_CLICK,
            STORE_NEXT_CLICK,
            STORE_EMPTY_PAD,
            HAND_PAD,
            HAND_NEXT_STORE,
            HAND_BUY_PAD,
            HAND_BUY_OK,
            ARROW_RESTORE,
            ARROW_PAD,
            MAINROOM_CLICK,
            HAND_MAINROOM
        }
    }
}
