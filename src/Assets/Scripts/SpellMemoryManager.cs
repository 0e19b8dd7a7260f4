/*
 * Runs a memory game in which the tamagotchi acts out a growing sequence of directions and the
 * player repeats it with four buttons. Start waits out the tutorial, PlayGame shows the get-ready
 * prompts and adds the first move, and DisplaySequence plays every move with its animation. Each
 * button press runs CheckSequence, which either scores the move (and, at the end of a round, adds
 * a move and replays the sequence) or ends the game. The isBusy property gates input between these
 * coroutines and greys out the buttons while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellMemoryManager: MonoBehaviour {
    public const string analytics = "siga-o-mestre";
    public enum Direction { UP, DOWN, LEFT, RIGHT };

    /// <summary>
    /// Grows by one random move per round and is only ever added to, so its length equals the
    /// current round number.
    /// </summary>
    public List<Direction> sequence;

    public TextMesh sequenceNumber;

    public GameObject getReady;
    public GameObject startDisplay;
    public GameObject nextDisplay;
    public SpellMemoryGameOver gameOver;
    public GameObject playerButtons;
    public TextMesh scoreDisplay;

    public List<GameObject> allButtons;

    public Color enableButtonColor;
    public Color disableButtonColor;

    [SerializeField]
    private string gameTag;

    /// <summary>
    /// Backing field for isBusy; set it through the property so the buttons' look and state follow.
    /// </summary>
    [SerializeField]
    private bool _isBusy;

    public bool isGameOver;

    /// <summary>
    /// Index of the next move the player must match; reset to 0 when a round completes.
    /// </summary>
    public int turn;
    public int totalScore;
    /// <summary>
    /// Running total of the lengths of all completed rounds, used for the round bonus.
    /// </summary>
    public int roundScore;

    public float tutorialTime       = 5f;
    public bool runningTutorial     = true;
    public GameObject tutorial;

    /// <summary>
    /// Indexed by Direction ordinal, so the entries must follow the order UP, DOWN, LEFT, RIGHT.
    /// </summary>
    public List<TamagotchiController.TamagotchiAnimationState> availableClips;

    public float animationTime;
    public Animator tamagotchi;
    public GameObject lastButton;
    public bool success;

    public GameObject tamagochiGO;

    public bool isBusy
    {
        get
        {
            return _isBusy;
        }
        set
        {
            foreach (var button in allButtons)
            {
                var spriteRenderer          = button.GetComponent<SpriteRenderer>();
                var spriteButton            = button.GetComponent<SpriteButton>();

                // Every button needs both a SpriteRenderer and a SpriteButton; while busy, they
                // are tinted with disableButtonColor and their input is disabled.
                spriteRenderer.color        = (value == true ? disableButtonColor : enableButtonColor);
                spriteButton.enabled        = !value;
            }

            _isBusy = value;
        }
    }

    public IEnumerator Start()
    {
        AnalyticsController.static_LogScreen(gameTag);

        SoundController.Static_PlayBGMusic(ClipID.SPELLMEMORYGAMETHEME, false);
        // The animator is captured before the tamagotchi object is hidden for the tutorial.
        tamagotchi = TamagotchiController.instance.anim;
        TamagotchiController.instance.gameObject.SetActive(false);
        yield return new WaitForSeconds(tutorialTime);
        // CloseTutorial only acts while runningTutorial is set, so an earlier TutorialOff keeps
        // this from starting a second game.
        CloseTutorial();
    }

    public IEnumerator PlayGame()
    {
        isBusy = true;
        getReady.SetActive(true);
        yield return new WaitForSeconds(2f);
        getReady.SetActive(false);
        startDisplay.SetActive(true);
        yield return new WaitForSeconds(1f);
        startDisplay.SetActive(false);
        // Adds the first move before the sequence is shown.
        MakeMove();
        StartCoroutine("DisplaySequence");
    }

    public IEnumerator DisplaySequence()
    {
        isBusy = true;
        yield return new WaitForSeconds(1f);
        int sequenceIndex = 1;
        // Each move shows its 1-based position, plays its clip and waits its AnimationDuration
        // before returning to idle; a sequence of UP, DOWN, RIGHT takes 1 + 3.5 + 2.5 + 2 = 9 s.
        foreach (Direction movement in sequence)
        {
            sequenceNumber.text = sequenceIndex.ToString();
            sequenceNumber.gameObject.SetActive(true);
            TamagotchiController.instance.SetAnimationState(availableClips[(int)movement]);
            animationTime = AnimationDuration(movement);
            yield return new WaitForSeconds(animationTime);
            TamagotchiController.instance.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLE);
            sequenceIndex++;
        }

        isBusy = false;
        sequenceNumber.gameObject.SetActive(false);
    }

    public void EnableButtons()
    {
        playerButtons.SetActive(true);
    }

    /// <summary>
    /// Seconds each move's animation is given, used as the wait after its clip is played.
    /// </summary>
    public float AnimationDuration(Direction anim) 
    {
        switch (anim) 
        {
            case Direction.UP:     return 3.5f;
            case Direction.DOWN:   return 2.5f;
            case Direction.LEFT:   return 2.5f;
            case Direction.RIGHT:  return 2f;
            default: return 0f;
        }
    }

    public IEnumerator CheckSequence(Direction playerMove)
    {
        isBusy = true;
        if (playerMove == sequence[turn])
        {
            totalScore++;
            scoreDisplay.text                               = totalScore.ToString();
            sequenceNumber.gameObject.SetActive(true);
            sequenceNumber.text                             = (turn + 1).ToString();
            lastButton.GetComponent<GeniusButtonRef>().right.SetActive(true);
            SoundController.Static_PlaySound(ClipID.SFX_SPELLMEMORY_RIGHT);
            TamagotchiController.instance.SetAnimationState(availableClips[(int)playerMove]);
            animationTime                                   = AnimationDuration(playerMove);
            yield return new WaitForSeconds(animationTime);
            lastButton.GetComponent<GeniusButtonRef>().right.SetActive(false);
            TamagotchiController.instance.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLE);
            turn++;
            // Input reopens after a correct move unless that move finished the round.
            isBusy                                          = turn >= sequence.Count;
            yield return new WaitForSeconds(1f);
            if (turn >= sequence.Count)
            {
                sequenceNumber.gameObject.SetActive(false);
                isBusy                                      = true;
                nextDisplay.SetActive(true);
                // Round bonus: each correct press already added 1, so this adds roundScore minus
                // the current length, which is the sum of earlier round lengths. Rounds of 1, 2
                // and 3 moves give totals of 1, 4 and 10.
                roundScore                                  += sequence.Count;
                totalScore                                  += roundScore;
                totalScore                                  -= sequence.Count;
                scoreDisplay.text                           = totalScore.ToString();
                SoundController.Static_PlaySound(ClipID.SFX_SPELLMEMORY_SCORE);
                yield return new WaitForSeconds(1f);
                nextDisplay.SetActive(false);
                // The move is added before turn is reset and the longer sequence is replayed.
                MakeMove();
                turn                                        = 0;
                StartCoroutine("DisplaySequence");
            }
        }
        else
        {
            // Setting isGameOver stops all four buttons from starting another check.
            isGameOver                                      = true;
            SoundController.Static_PlaySound(ClipID.SFX_SPELLMEMORY_WRONG);
            lastButton.GetComponent<GeniusButtonRef>().wrong.SetActive(true);
            TamagotchiController.instance.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLESAD);
            yield return new WaitForSeconds(2f);
            GameOver();
            TamagotchiController.instance.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLE);
            lastButton.GetComponent<GeniusButtonRef>().wrong.SetActive(false);
            // Clears busy for the end screen, while isGameOver keeps the direction buttons
            // ignored.
            isBusy                                          = false;
        }
    }

    public void CloseTutorial()
    {
        if (runningTutorial)
        {
            tamagochiGO.SetActive(true);
            tutorial.SetActive(false);
            runningTutorial = false;
            StartCoroutine("PlayGame");
        }
    }

    public void TutorialOff()
    {
        CloseTutorial();
    }

    public void UpButton(GameObject button)
    {
        // Presses count only when idle and the game isn't over; the pressed button is stored so
        // CheckSequence can show its feedback.
        if (!isBusy && !isGameOver)
        {
            lastButton = button;
            StartCoroutine("CheckSequence", Direction.UP);
        }
    }

    public void DownButton(GameObject button)
    {
        if (!isBusy && !isGameOver)
        {
            lastButton = button;
            StartCoroutine("CheckSequence", Direction.DOWN);
        }
    }

    public void LeftButton(GameObject button)
    {
        if (!isBusy && !isGameOver)
        {
            lastButton = button;
            StartCoroutine("CheckSequence", Direction.LEFT);
        }
    }

    public void RightButton(GameObject button)
    {
        if (!isBusy && !isGameOver)
        {
            lastButton = button;
            StartCoroutine("CheckSequence", Direction.RIGHT);
        }
    }

    public void MakeMove()
    {
        Direction[] moves = (Direction[]) Enum.GetValues(typeof(Direction));
        sequence.Add(moves.PickRandomOne());
    }

    public void GameOver()
    {
        if (TamagotchiController.instance != null)
        {
            // UpdateCoins runs only when a tamagotchi instance exists; its result is kept in
            // success.
            success                         = TamagotchiController.instance.UpdateCoins(totalScore);
        }

        AnalyticsController.static_LogScreen("/sala/siga-o-mestre/fim");

        playerButtons.SetActive(false);
        gameOver.gameObject.SetActive(true);

        // The end screen subtracts one from this length to show completed rounds.
        gameOver.SetScore(sequence.Count);
        gameOver.SetCoin(totalScore);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/siga-o-mestre/sair", "botao");
        Application.LoadLevel("MainRoom");
    }
}
