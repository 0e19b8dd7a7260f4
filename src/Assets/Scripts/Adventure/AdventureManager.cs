/*
 * Runs the adventure scene. Start flattens every location's sublocations into one list and gives
 * each door a distinct sprite from the door pools. It builds the cumulative prize table, then
 * either hides one objective and some random prizes or sets up a fixed tutorial layout. Clicking a
 * location slides in its sublocation panel, and clicking a sublocation slides in its event. The
 * return methods reverse these moves. currentSublocation and currentEvent allow only one panel and
 * one event open at a time. In tutorial mode each click or return advances a step, and finishing
 * the last step begins the battle.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureManager : MonoBehaviour
{

    #region PROPERTIES
    /// <summary>
    /// Start skips the tutorial only when this key holds 1 and isTutorialMode was not already set.
    /// </summary>
    public const string tutorial_playerprefs = "adventure_mode_tutorial";

    public static AdventureManager instance;

    [SerializeField]
    private LocationManager locationManager;
    [SerializeField]
    private List<PrizeItem> prizes;
    [SerializeField]
    private List<PrizeItem> battlePrizes;
    [SerializeField]
    private List<Location> allLocations;
    /// <summary>
    /// Built by GetAllSublocations and indexed by SetSublocationSprites, DrawObjective, DrawItems
    /// and ActivateTutorialMode, so it must be built first.
    /// </summary>
    List<SublocationManager> validSublocations;
    SublocationManager objective;
    /// <summary>
    /// Filled once in Start from prizes and read by GetRandomItem.
    /// </summary>
    List<PrizeWeight> weightedAdventure = new List<PrizeWeight>();

    /// <summary>
    /// Sublocations drawn for prizes that turn out to be the objective are skipped, so fewer prizes
    /// than this may be placed.
    /// </summary>
    [SerializeField]
    private int numberOfItems = 1;

    [SerializeField]
    private Transform sublocationSpawn;
    [SerializeField]
    private Transform sublocationTarget;

    [SerializeField]
    private Transform eventSpawn;
    [SerializeField]
    private Transform eventTarget;

    /// <summary>
    /// Non-null while a sublocation panel is open. It blocks LocationClicked and QuitButton.
    /// </summary>
    private Sublocation currentSublocation;
    /// <summary>
    /// Non-null while an event is open. It blocks SublocationClicked and SublocationReturn.
    /// </summary>
    private EventManager currentEvent;

    [SerializeField]
    public AdventureBattleManager battleObject;

    /// <summary>
    /// The door pools are consumed: each sprite picked is removed, so no two doors share one.
    /// leftDoors and rightDoors are paired by index.
    /// </summary>
    [SerializeField]
    private List<DoorSprites> endDoors;
    [SerializeField]
    private List<DoorSprites> leftDoors;
    [SerializeField]
    private List<DoorSprites> rightDoors;
    [SerializeField]
    private List<DoorSprites> corridorDoors;


    [Header("Tutorial")]
    [SerializeField]
    private GameObject tutorialElement;
    /// <summary>
    /// Delay in seconds after StartAdventure before EndTutorial hides tutorialElement.
    /// </summary>
    [SerializeField]
    [Range(0f, 10f)]
    private float tutorialTime;
    /// <summary>
    /// Stays true after the tutorial ends, so the battle screen is still logged under the tutorial
    /// path.
    /// </summary>
    public bool startedAsTutorial;
    [SerializeField]
    private List<AdventureTutorialStep> tutorialSteps;
    private int currentStep;
    public bool isTutorialMode;

    #endregion

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Cancelling first means a direct call before the timer fires doesn't run it a second time.
    /// </summary>
    public void EndTutorial()
    {
        CancelInvoke("EndTutorial");
        tutorialElement.SetActive(false);
    }

    /// <summary>
    /// The sublocation list must exist before the sprites or the tutorial layout use it. Location
    /// doors draw from the shared pools before sublocation doors do. The prize table must be built
    /// before DrawItems reads it through GetRandomItem.
    /// </summary>
    public void Start()
    {
        GetAllSublocations();
        SetLocationSprites();
        SetSublocationSprites();
        WeightPrizes(prizes, weightedAdventure);
        SoundController.Static_PlayBGMusic(ClipID.ADVENTURE_THEME, false);

        AnalyticsController.static_LogScreen("/aventura/lobby");

        if (PlayerPrefs.HasKey(tutorial_playerprefs) && PlayerPrefs.GetInt(tutorial_playerprefs) == 1 && !isTutorialMode)
        {
            AnalyticsController.static_LogScreen("/aventura/primeiro-comodo");
            DrawObjective();
            DrawItems(numberOfItems);
            ClearTutorialObjects();
        }
        else
        {
            ActivateTutorialMode();
        }
    }

    public void StartAdventure()
    {
        Invoke("EndTutorial", tutorialTime);
    }

    public void ClearTutorialObjects()
    {
        for (int i = 0; i < tutorialSteps.Count; i++)
        {
            Destroy(tutorialSteps[i].tutorialObject);
        }
    }

    /// <summary>
    /// Uses a fixed layout: the second sublocation holds the first prize and the fourth is the
    /// objective. This needs at least four sublocations and one prize.
    /// </summary>
    public void ActivateTutorialMode()
    {
        startedAsTutorial = isTutorialMode = true;
        tutorialElement.SetActive(false);
        validSublocations[1].prize = prizes[0];
        validSublocations[3].isObjective = true;
        PlayTutorialStep();
    }

    #region ADVENTURE SETUP

    /// <summary>
    /// A LEFT door takes a sprite from leftDoors and removes the same index from rightDoors, and
    /// RIGHT does the reverse. The index is read before Remove shifts the list. This keeps both
    /// lists aligned, so a matched pair is never used on either side again.
    /// </summary>
    private void SetLocationSprites()
    {
        DoorSprites randomDoor;
        int index = -1;
        for (int i = 0; i < allLocations.Count; i++)
        {
            switch (allLocations[i].myDoor.myType)
            {
                case DoorInfo.DoorType.FRONT:

                    randomDoor = endDoors.PickRandomOne();
                    allLocations[i].SetDoorSprite(randomDoor);
                    endDoors.Remove(randomDoor);
                    break;

                case DoorInfo.DoorType.LEFT:

                    randomDoor = leftDoors.PickRandomOne();
                    allLocations[i].SetDoorSprite(randomDoor);
                    index = leftDoors.IndexOf(randomDoor);
                    rightDoors.RemoveAt(index);
                    leftDoors.Remove(randomDoor);
                    break;

                case DoorInfo.DoorType.RIGHT:

                    randomDoor = rightDoors.PickRandomOne();
                    allLocations[i].SetDoorSprite(randomDoor);
                    index = rightDoors.IndexOf(randomDoor);
                    leftDoors.RemoveAt(index);
                    rightDoors.Remove(randomDoor);
                    break;
            }
        }
    }

    /// <summary>
    /// Unlike location doors, sublocation LEFT and RIGHT doors remove only from their own pool.
    /// CORRIDOR sprites come only from corridorDoors.
    /// </summary>
    private void SetSublocationSprites()
    {
        for (int i = 0; i < validSublocations.Count; i++)
        {
            switch (validSublocations[i].GetDoorType())
            {
                case DoorInfo.DoorType.FRONT:

                    DoorSprites randomDoor = endDoors.PickRandomOne();
                    validSublocations[i].SetDoorSprite(randomDoor);
                    endDoors.Remove(randomDoor);
                    break;

                case DoorInfo.DoorType.LEFT:

                    randomDoor = leftDoors.PickRandomOne();
                    validSublocations[i].SetDoorSprite(randomDoor);
                    leftDoors.Remove(randomDoor);
                    break;

                case DoorInfo.DoorType.RIGHT:

                    randomDoor = rightDoors.PickRandomOne();
                    validSublocations[i].SetDoorSprite(randomDoor);
                    rightDoors.Remove(randomDoor);
                    break;

                case DoorInfo.DoorType.CORRIDOR:

                    randomDoor = corridorDoors.PickRandomOne();
                    validSublocations[i].SetDoorSprite(randomDoor);
                    corridorDoors.Remove(randomDoor);
                    break;
            }
        }
    }

    /// <summary>
    /// Order follows allLocations and then each location's sublocations, and the tutorial's indices
    /// 1 and 3 depend on this order.
    /// </summary>
    private void GetAllSublocations()
    {
        validSublocations = new List<SublocationManager>();
        for (int i = 0; i < allLocations.Count; i++)
        {
            for (int j = 0; j < allLocations[i].mySublocationBase.mySublocations.Count; j++)
            {
                validSublocations.Add(allLocations[i].mySublocationBase.mySublocations[j]);
            }
        }
    }

    private void DrawObjective()
    {
        objective = validSublocations.PickRandomOne();
        objective.isObjective = true;
    }

    /// <summary>
    /// When itemIndex is not -1, only the first non-objective pick gets prizes[itemIndex] and the
    /// loop stops. Otherwise each non-objective pick gets a GetRandomItem result, which may be null
    /// if the table is empty.
    /// </summary>
    private void DrawItems(int numberOfItems, int itemIndex = -1)
    {
        if (validSublocations == null)
            return;

        List<SublocationManager> allSublocations = validSublocations.PickSomeRandomly(numberOfItems);

        for (int i = 0; i < allSublocations.Count; i++)
        {
            if (!allSublocations[i].isObjective)
            {
                if (itemIndex != -1)
                {
                    allSublocations[i].prize = prizes[itemIndex];
                    break;
                }

                allSublocations[i].prize = GetRandomItem();
            }
        }
    }
    #endregion

    #region BATTLE
    /// <summary>
    /// Slides the battle to the origin while keeping its z. Outside the tutorial, Begin follows
    /// after 2 seconds; in the tutorial, CompleteTutorialStep calls Begin after the last step.
    /// </summary>
    public void BattleStart()
    {
        battleObject.gameObject.SetActive(true);
        battleObject.PopulateApprentice();
        SoundController.Static_PlayBGMusic(ClipID.ADVENTURE_BATTLE, false);
        iTween.MoveTo(battleObject.gameObject, new Vector3(0.0f, 0.0f, battleObject.transform.position.z), 1.0f);

        if (!isTutorialMode)
            Invoke("BattleInitiate", 2.0f);
    }

    public void BattleInitiate()
    {
        battleObject.Begin();
    }
    #endregion

    #region LOCATIONS

    /// <summary>
    /// Ignores clicks while a sublocation panel is open. The "_on" suffix is stripped from the
    /// sprite name so the highlighted and plain sprites give the same analytics reference.
    /// </summary>
    private void LocationClicked(GameObject clickedObject)
    {
        Location clickedLocation = clickedObject.GetComponent<Location>();
        if (clickedLocation == null || currentSublocation != null)
            return;

        if (isTutorialMode)
            CompleteTutorialStep();
        else
            AnalyticsController.static_LogScreen("/aventura/segundo-comodo");

        if (clickedObject.GetComponent<SpriteRenderer>() != null)
            AnalyticsController.static_LogEvent("/aventura/" + AnalyticsController.GetAdventureReference(clickedObject.GetComponent<SpriteRenderer>().sprite.name.Replace("_on", string.Empty)), "aventura");

        if (clickedLocation.GetComponent<SpriteRenderer>() != null)
            AnalyticsController.static_LogScreen("/aventura/" + AnalyticsController.GetAdventureReference(clickedLocation.GetComponent<SpriteRenderer>().sprite.name.Replace("_on", string.Empty)));

        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0.0f);
        clickedLocation.Visit();
        currentSublocation = clickedLocation.mySublocationBase;
        // The panel is placed at the spawn point before it is activated, so it slides in from
        // there rather than appearing at its old position.
        currentSublocation.transform.position = sublocationSpawn.position;
        currentSublocation.gameObject.SetActive(true);
        iTween.MoveTo(currentSublocation.gameObject, sublocationTarget.position, 1.0f);
    }
    #endregion

    #region SUBLOCATIONS
    public void SublocationClicked(GameObject clickedObject)
    {
        SublocationManager clickedSubLocation = clickedObject.GetComponent<SublocationManager>();
        if (clickedSubLocation == null || currentEvent != null)
            return;

        if (isTutorialMode)
            CompleteTutorialStep();
        else
            AnalyticsController.static_LogScreen("/aventura/terceiro-comodo");

        // An objective sublocation logs the battle screen under the tutorial path if the session
        // began as a tutorial.
        if (clickedSubLocation.isObjective)
        {
            if (!startedAsTutorial)
            {
                AnalyticsController.static_LogScreen("/aventura/batalha");
            }
            else
            {
                AnalyticsController.static_LogScreen("/tutorial/aventura/batalha");
            }
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0.0f);
        clickedSubLocation.Visit();
        currentEvent = clickedSubLocation.myEvent;
        currentEvent.transform.position = eventSpawn.position;
        currentEvent.gameObject.SetActive(true);
        currentEvent.UpdateTreasure();
        iTween.MoveTo(currentEvent.gameObject, eventTarget.position, 1.0f);
        // The 1-second delay matches the slide time, so the event becomes enabled only once it has
        // arrived.
        Invoke("OnEventTransitionFinish", 1.0f);
    }

    public void EventReturn()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0.0f);
        // Slides the event back over 0.7 seconds and names OnEventReturnFinish as the completion
        // callback.
        iTween.MoveTo(currentEvent.gameObject, iTween.Hash("position", eventSpawn.position, "time", 0.7f, "OnComplete", "OnEventReturnFinish"));
    }

    public void OnEventTransitionFinish()
    {
        currentEvent.Enable();
    }

    public void OnEventReturnFinish()
    {
        currentEvent.gameObject.SetActive(false);
        // Clearing this lets the next sublocation click through and re-enables SublocationReturn.
        currentEvent = null;

        if (isTutorialMode)
            CompleteTutorialStep();
        else
            AnalyticsController.static_LogScreen("/aventura/segundo-comodo");
    }

    public void SublocationReturn()
    {
        if (currentEvent != null)
            return;

        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0.0f);
        iTween.MoveTo(currentSublocation.gameObject, iTween.Hash("position", sublocationSpawn.position, "time", 0.7f, "OnComplete", "OnSublocationReturnFinish"));
    }

    public void OnSublocationReturnFinish()
    {
        // Clearing this re-enables LocationClicked and QuitButton.
        currentSublocation = null;

        if (isTutorialMode)
            CompleteTutorialStep();
        else
            AnalyticsController.static_LogScreen("/aventura/primeiro-comodo");
    }

    /// <summary>
    /// Does nothing when no event is open. In the tutorial, closing the popup counts as a step.
    /// </summary>
    public void CloseItemPopup()
    {
        if (currentEvent != null)
        {
            currentEvent.CloseItemPopup();

            if (isTutorialMode)
                CompleteTutorialStep();
        }
    }
    #endregion

    #region Special Items

    /// <summary>
    /// Builds running totals and skips entries with zero or negative chance. Chances 5, 0, 3 give
    /// entries (first, 5) and (third, 8). Entries are appended without clearing weightedList.
    /// </summary>
    public void WeightPrizes(List<PrizeItem> listToWeight, List<PrizeWeight> weightedList)
    {
        int lastRange = 0;
        for (int i = 0; i < listToWeight.Count; i++)
        {
            if (listToWeight[i].chance <= 0)
                continue;

            lastRange += listToWeight[i].chance;
            PrizeWeight pw = new PrizeWeight();
            pw.item = listToWeight[i];
            pw.chanceRange = lastRange;
            weightedList.Add(pw);
        }
    }

    /// <summary>
    /// Once the magnifier flag is 1, the wand prize is removed from the serialized list itself, so
    /// it stays out for the life of this component. A new table is built on each call.
    /// </summary>
    public List<PrizeWeight> GetBattlePrizes()
    {
        List<PrizeWeight> battleWeights = new List<PrizeWeight>();
        

        if (PlayerPrefs.HasKey("WAND_MAGNIFIER"))
        {
            int value = PlayerPrefs.GetInt("WAND_MAGNIFIER");
            if (value == 1)
            {
                PrizeItem itemToRemove = battlePrizes.Find(x => x.item.myType == TamagotchiItem.ItemType.WAND_MAGNIFIER);
                battlePrizes.Remove(itemToRemove);
            }
        }

        WeightPrizes(battlePrizes, battleWeights);

        return battleWeights;
    }

    /// <summary>
    /// Uses the same draw as the battle prize. With ranges 4 and 10, a roll of 4 gives the second
    /// item. Returns null when the table is empty.
    /// </summary>
    public PrizeItem GetRandomItem()
    {
        if (weightedAdventure == null || weightedAdventure.Count == 0)
            return null;

        int lastRange = weightedAdventure[weightedAdventure.Count - 1].chanceRange;

        int randomValue = Random.Range(0, lastRange);
        PrizeItem pi = new PrizeItem();

        for (int i = 0; i < weightedAdventure.Count; i++)
        {
            if (randomValue < weightedAdventure[i].chanceRange)
            {
                pi = weightedAdventure[i].item;
                break;
            }
        }

        return pi;
    }
    #endregion

    /// <summary>
    /// Accumulates XP under XPToGet across calls.
    /// </summary>
    public void AddXP(int xp)
    {
        if (PlayerPrefs.HasKey("XPToGet"))
        {
            PlayerPrefs.SetInt("XPToGet", PlayerPrefs.GetInt("XPToGet") + xp);
        }
        else
        {
            PlayerPrefs.SetInt("XPToGet", xp);
        }
    }

    /// <summary>
    /// Quitting is allowed only from the lobby view and outside the tutorial.
    /// </summary>
    public void QuitButton()
    {
        if (currentSublocation == null && !isTutorialMode)
        {
            SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0.0f);
            Quit();
        }
    }

    /// <summary>
    /// Re-enables the GameActionsController object before leaving. Without a TransitionManager, it
    /// loads MainRoom directly.
    /// </summary>
    public void Quit()
    {
        if (GameActionsController.instance != null)
            GameActionsController.instance.gameObject.SetActive(true);

        if (TransitionManager.instance != null)
        {
            TransitionManager.instance.TransitionInAdventure("MainRoom", false);
        }
        else
        {
            Application.LoadLevel("MainRoom");
        }
    }

    #region TUTORIAL METHODS 

    public void PlayTutorialStep()
    {
        if (isTutorialMode)
        {
            CheckForAnalyticsTag(currentStep);
            tutorialSteps[currentStep].tutorialObject.SetActive(true);
            tutorialSteps[currentStep].textDisplay.text = tutorialSteps[currentStep].text;
        }
    }

    /// <summary>
    /// The object of step 0 is not destroyed here. Moving past the last step turns tutorial mode
    /// off and begins the battle directly.
    /// </summary>
    public void CompleteTutorialStep()
    {
        if (isTutorialMode)
        {
            if (currentStep != 0)
                Destroy(tutorialSteps[currentStep].tutorialObject);

            currentStep++;

            if (currentStep < tutorialSteps.Count)
            {
                PlayTutorialStep();
            }
            else
            {
                isTutorialMode = false;
                battleObject.Begin();
            }
        }
    }

    /// <summary>
    /// Only steps 0, 4, 7, 12 and 15 log a screen; all other steps log nothing.
    /// </summary>
    public void CheckForAnalyticsTag(int step)
    {
        switch (step)
        {
            case 0:
                AnalyticsController.static_LogScreen("/tutorial/aventura/lobby");
                break;
            case 4:
                AnalyticsController.static_LogScreen("/tutorial/aventura/primeiro-comodo");
                break;
            case 7:
                AnalyticsController.static_LogScreen("/tutorial/aventura/segundo-comodo");
                break;
            case 12:
                AnalyticsController.static_LogScreen("/tutorial/aventura/terceiro-comodo");
                break;
            case 15:
                AnalyticsController.static_LogScreen("/tutorial/aventura/batalha");
                break;
        }
    }
    #endregion

    [System.Serializable]
    public struct AdventureTutorialStep
    {
        public int step;
        public GameObject tutorialObject;
        public TextMesh textDisplay;
        [Multiline]
        public string text;
    }

    /// <summary>
    /// The two sprites for one door are passed together to SetDoorSprite.
    /// </summary>
    [System.Serializable]
    public struct DoorSprites
    {
        public Sprite unvisitedDoor;
        public Sprite visitedDoor;
    }

}
