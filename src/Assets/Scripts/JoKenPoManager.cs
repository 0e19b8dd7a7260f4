/*
 * Runs a rock-paper-scissors match against a random opponent. Start logs the screen, plays music
 * and places both fighters, and Update counts the tutorial down and closes it. Each option button
 * sets the player's attack and starts the StartFight coroutine, which animates the clash, rolls
 * the enemy attack, scores the round through CalculateResults, and then either resets for the next
 * round or calls GameOver once losses reach maxLoses. The isFighting flag stays set for the whole
 * fight, keeping new fights and the option panel out until the round resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JoKenPoManager : MonoBehaviour {
    /// <summary>
    /// Declaration order matters: each attack's ordinal is used as a sprite index (0 stone, 1
    /// paper, 2 scissors).
    /// </summary>
    public enum AttackType { STONE, PAPER, SCISSORS };
    public enum Result { PLAYER_WIN, ENEMY_WIN, DRAW };

    public const string analytics   = "pedra-fogo-e-terra";

    public GameObject playerOptions;

    public GameObject player;
    public GameObject enemy;

    public Transform enemyInitialPosition;
    public Transform enemyFinalPosition;
    public Transform playerInitialPosition;
    public Transform playerFinalPosition;

    /// <summary>
    /// One heart is hidden per loss, indexed by the loss count, so the list needs at least maxLoses
    /// entries.
    /// </summary>
    public List<GameObject> hearts;

    public AttackType playerChoice;
    public AttackType enemyChoice;
    public Result results;

    private int wins;
    private int loses;
    private int draws;
    /// <summary>
    /// Recomputed after each round as 10 per win plus 5 per draw.
    /// </summary>
    public int score;

    public int maxLoses = 3;

    /// <summary>
    /// Seconds the tutorial stays open; Update subtracts frame time until it reaches zero.
    /// </summary>
    public float tutorialTime       = 5f;
    public bool runningTutorial     = true;

    public bool isFighting;

    public GameObject tutorial;
    public JoKenPoGameOver gameOver;
    public TextMesh outcomeDisplay;
    public JoKenPoOutcomePopup outcomePopup;
    public TextMesh scoreDisplay;

    [SerializeField]
    private string gameTag;

    public void Start()
    {
        AnalyticsController.static_LogScreen(gameTag);

        SoundController.Static_PlayBGMusic(ClipID.JOKENSPELLGAMETHEME, false);
        InitialPos();
    }

    private void InitialPos()
    {
        enemy.transform.position    = enemyInitialPosition.position;
        player.transform.position   = playerInitialPosition.position;
    }

    public void ShowPlayerOptions()
    {
        // The option panel stays hidden while a fight is running.
        if (isFighting)
        {
            return;
        }

        playerOptions.SetActive(true);
    }

    public void OptionOne()
    {
        // Choices are ignored until the tutorial is closed.
        if (runningTutorial)
        {
            return;
        }

        playerChoice = AttackType.STONE;
        StartCoroutine("StartFight");
    }

    public void OptionTwo()
    {
        if (runningTutorial)
        {
            return;
        }

        playerChoice = AttackType.PAPER;
        StartCoroutine("StartFight");
    }

    public void OptionThree()
    {
        if (runningTutorial)
        {
            return;
        }

        playerChoice = AttackType.SCISSORS;
        StartCoroutine("StartFight");
    }

    public IEnumerator StartFight()
    {
        // The guard makes any call that arrives during a fight exit at once, so only one fight
        // runs at a time.
        if (!isFighting)
        {
            isFighting              = true;
            playerOptions.SetActive(false);
            player.GetComponent<JoKenPoSpriteManager>().SetSprite((int) playerChoice);
            PlaySound(playerChoice);
            // The pauses let the chosen attack show before both fighters slide to their final
            // positions over 0.5 s; 0.7 s later the enemy reveals its attack.
            yield return new WaitForSeconds(0.3f);
            iTween.MoveTo(enemy,  enemyFinalPosition.position,   0.5f);
            iTween.MoveTo(player, playerFinalPosition.position,  0.5f);
            yield return new WaitForSeconds(0.7f);
            enemyChoice = RandomizeEnemyAttack();
            enemy.GetComponent<JoKenPoSpriteManager>().SetSprite((int) enemyChoice);
            PlaySound(enemyChoice);
            CalculateResults();
            yield return new WaitForSeconds(1f);
            outcomePopup.gameObject.SetActive(true);
            outcomePopup.SetSprite((int)playerChoice);
            switch (results)
            {
                case Result.DRAW:
                        SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_EMPATE);
                        outcomeDisplay.text  = "Empate!";
                        yield return new WaitForSeconds(1f);
                        draws++;
                break;

                case Result.PLAYER_WIN:
                        SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_VITORIA);
                        outcomeDisplay.text  = "Venceu!";
                        yield return new WaitForSeconds(1f);
                        wins++;
                break;

                case Result.ENEMY_WIN:
                        SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_DERROTA);
                        outcomeDisplay.text  = "Perdeu!";
                        yield return new WaitForSeconds(1f);
                        // Hides the heart for this loss before counting it, so the first loss
                        // hides hearts[0].
                        hearts[loses].SetActive(false);
                        SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_CORACAO);
                        loses++;
                break;
            }

            // For example, 3 wins and 2 draws give 30 + 10 = 40.
            score = (wins*10 + draws*5);
            scoreDisplay.text = score.ToString();

            yield return new WaitForSeconds(2f);

            outcomePopup.gameObject.SetActive(false);
            
            // With maxLoses at 3, the third loss ends the match, and isFighting stays set, keeping
            // the options closed.
            if (loses >= maxLoses)
            {
                GameOver();
                yield break;
            }
            else
            {
                // Index 3 is the neutral pose shown between rounds, so each fighter's sprite list
                // needs four entries.
                player.GetComponent<JoKenPoSpriteManager>().SetSprite(3);
                enemy.GetComponent<JoKenPoSpriteManager>().SetSprite(3);
                isFighting  = false;
                InitialPos();
            }
        }
    }

    public AttackType RandomizeEnemyAttack()
    {
        AttackType[] attacks = (AttackType[])Enum.GetValues(typeof(AttackType));
        // Picks one of the three attack values through the PickRandomOne extension.
        return attacks.PickRandomOne();
    }

    public void CalculateResults()
    {
        // Each of the nine player and enemy pairs sets results exactly once: stone beats scissors,
        // paper beats stone and scissors beats paper, and equal choices draw.
        if(playerChoice == AttackType.STONE)
        {
            if (enemyChoice == AttackType.STONE)
            {
                results = Result.DRAW;
            }

            if (enemyChoice == AttackType.PAPER)
            {
                results = Result.ENEMY_WIN;
            }

            if (enemyChoice == AttackType.SCISSORS)
            {
                results = Result.PLAYER_WIN;
            }
        }

        if (playerChoice == AttackType.PAPER)
        {
            if (enemyChoice == AttackType.STONE)
            {
                results = Result.PLAYER_WIN;
            }

            if (enemyChoice == AttackType.PAPER)
            {
                results = Result.DRAW;
            }

            if (enemyChoice == AttackType.SCISSORS)
            {
                results = Result.ENEMY_WIN;
            }
        }

        if (playerChoice == AttackType.SCISSORS)
        {
            if (enemyChoice == AttackType.STONE)
            {
                results = Result.ENEMY_WIN;
            }

            if (enemyChoice == AttackType.PAPER)
            {
                results = Result.PLAYER_WIN;
            }

            if (enemyChoice == AttackType.SCISSORS)
            {
                results = Result.DRAW;
            }
        }
    }

    public void Update()
    {
        // Once the countdown reaches zero the tutorial closes; CloseTutorial clears
        // runningTutorial, so neither branch runs again.
        if (runningTutorial && tutorialTime <= 0)
        {
            CloseTutorial();
            return;
        }
        else if (runningTutorial)
        {
            tutorialTime -= Time.deltaTime;
            return;
        }
    }

    public void CloseTutorial()
    {
        tutorial.SetActive(false);
        runningTutorial = false;
    }

    public void TutorialOff()
    {
        // Lets a button close the tutorial before the countdown ends.
        CloseTutorial();
    }

    public void GameOver()
    {
        AnalyticsController.static_LogScreen("sala/pedra-fogo-e-terra/fim");

        gameOver.gameObject.SetActive(true);
        gameOver.SetTag(gameTag);

        // The final score is handed over last; the game-over screen converts it and credits the
        // coins.
        gameOver.SetScore(score);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/pedra-fogo-e-terra/sair", "botao");
        // Leaves through the transition manager rather than loading the scene directly.
        TransitionManager.instance.TransitionIn("MainRoom");
    }

    public void PlaySound(AttackType type)
    {
        // Each attack has its own clip; the same mapping plays the enemy's attack.
        switch (type)
        {
            case AttackType.PAPER:      SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_AGUA); break;
            case AttackType.SCISSORS:   SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_TERRA); break;
            case AttackType.STONE:      SoundController.Static_PlaySound(ClipID.SFX_JOKENPO_FOGO); break;
        }
    }
}
