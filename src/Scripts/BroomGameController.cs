/*
 * Runs the broom minigame's round. It logs the screen and then holds play while a tutorial timer
 * counts down. After that it spawns coins and obstacles on independent random timers, each at a
 * random x along the top spawn line. Every gameGetsHarderTimeSpan seconds it shrinks the spawn
 * intervals by a percentage. BroomController calls GameOver after the broom dies. GameOver shows
 * the result screen, adds the round's coins to a PlayerPrefs total and freezes time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroomGameController : MonoBehaviour
{
    public const string analytics = "voo-de-vassoura";

    /// <summary>
    /// Starts as RUNNING, the enum's first value, and changes only in GameOver.
    /// </summary>
    public GameState state;

    public static BroomGameController instance;
    public Transform minSpawnPos;
    public Transform maxSpawnPos;

    public GameObject coinPrefab;
    public List<GameObject> obstaclePrefab;

    public float minCoinSpawnTime = .4f;
    public float maxCoinSpawnTime = 2.5f;

    public float minObstacleSpawnTime = .8f;
    public float maxObstacleSpawnTime = 2.5f;


    /// <summary>
    /// ObstacleBehaviour multiplies Vector2.down by this when an obstacle spawns, so the sign picks
    /// the direction of that initial force.
    /// </summary>
    public float gameSpeed = -3f;

    private float nextCoinSpawnTime;
    private float currentCoinSpawnTime;

    private float nextObstacleSpawnTime;
    private float currentObstacleSpawnTime;

    /// <summary>
    /// The fraction taken off both coin spawn bounds at each difficulty step. With 0.1, a max of
    /// 2.5 s becomes 2.25 s and then 2.025 s. It compounds toward zero but never reaches it.
    /// </summary>
    public float coinPercentModifier;
    public float obstaclePercentModifier;
    public float gameGetsHarderTimeSpan = 10;
    private float gameTimeToImproveDificulty;

    /// <summary>
    /// Counts only time after the tutorial closes; it becomes the mm:ss shown at game over.
    /// </summary>
    private float totalGameTime;

    public GameObject gameOverScreen;

    public TextMesh time;
    public TextMesh score;

    [SerializeField]
    private string gameTag;

    // Tutorial management:
    public float tutorialTime = 5.0f;
    public bool runningTutorial = true;

    public enum GameState
    {
        RUNNING,
        GAMEOVER
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!TutorialMasterManager.IsEnded)
        {
            AnalyticsController.static_LogScreen("/tutorial/voo-de-vassoura");
        }
        else
        {
            AnalyticsController.static_LogScreen("/sala/voo-de-vassoura/jogo");
        }

        // Picks the first delays before the first coin and the first obstacle.
        nextCoinSpawnTime = Random.Range(minCoinSpawnTime, maxCoinSpawnTime);
        nextObstacleSpawnTime = Random.Range(minObstacleSpawnTime, maxObstacleSpawnTime);
    }

    void Update()
    {
        switch (state)
        {
            case GameState.RUNNING:
                // While the tutorial runs and time remains, the break skips all spawning. On the
                // frame the timer expires, the tutorial closes and spawning starts in that same
                // frame.
                tutorialTime = tutorialTime - Time.deltaTime;
                if (runningTutorial && tutorialTime <= 0)
                {
                    CloseTutorial();
                }
                else if (runningTutorial)
                {
                    break;
                }

                totalGameTime += Time.deltaTime;
                currentCoinSpawnTime += Time.deltaTime;
                // The counter is reset to 0 and not reduced by the interval, so any overshoot in
                // that frame does not carry over.
                if (currentCoinSpawnTime >= nextCoinSpawnTime)
                {
                    // x is uniform between the two spawn transforms, while y and z always come
                    // from maxSpawnPos.
                    float randomX = Random.Range(minSpawnPos.position.x, maxSpawnPos.position.x);
                    Instantiate(coinPrefab, new Vector3(randomX, maxSpawnPos.position.y, maxSpawnPos.position.z), Quaternion.identity);

                    currentCoinSpawnTime = 0f;
                    nextCoinSpawnTime = Random.Range(minCoinSpawnTime, maxCoinSpawnTime);
                }

                currentObstacleSpawnTime += Time.deltaTime;
                if (currentObstacleSpawnTime >= nextObstacleSpawnTime)
                {
                    float randomX = Random.Range(minSpawnPos.position.x, maxSpawnPos.position.x);

                    // The integer Random.Range excludes its upper bound, so every list entry can
                    // be picked. An empty list has no valid index.
                    Instantiate(obstaclePrefab[Random.Range(0, obstaclePrefab.Count)], new Vector3(randomX, maxSpawnPos.position.y, maxSpawnPos.position.z), Quaternion.identity);

                    currentObstacleSpawnTime = 0f;
                    nextObstacleSpawnTime = Random.Range(minObstacleSpawnTime, maxObstacleSpawnTime);
                }

                gameTimeToImproveDificulty += Time.deltaTime;
                // After the step, the new bounds apply from the next spawn delay that is drawn.
                if (gameTimeToImproveDificulty > gameGetsHarderTimeSpan)
                {
                    gameTimeToImproveDificulty = 0;
                    minCoinSpawnTime -= minCoinSpawnTime * coinPercentModifier;
                    maxCoinSpawnTime -= maxCoinSpawnTime * coinPercentModifier;

                    minObstacleSpawnTime -= minObstacleSpawnTime * obstaclePercentModifier;
                    maxObstacleSpawnTime -= maxObstacleSpawnTime * obstaclePercentModifier;
                }
                break;
            case GameState.GAMEOVER:
                break;
        }
    }

    internal void GameOver()
    {
        gameOverScreen.SetActive(true);

        if (!TutorialMasterManager.IsEnded)
        {
            AnalyticsController.static_LogScreen("/tutorial/voo-de-vassoura/fim");
        }
        else
        {
            AnalyticsController.static_LogScreen("/sala/voo-de-vassoura/fim");
        }
        // Only the Minutes and Seconds parts are shown. For example, 125 s reads "02:05", and
        // times of an hour or more wrap the minutes.
        System.TimeSpan t = System.TimeSpan.FromSeconds(totalGameTime);
        time.text = "" + string.Format("{0}:{1}", t.Minutes.ToString("00"), t.Seconds.ToString("00"));

        int coinsToAdd;
        // GetInt returns 0 for a missing key, so both branches store the previous total plus this
        // round's coins.
        if (PlayerPrefs.GetInt("CoinsToAdd") != 0)
        {
            coinsToAdd = PlayerPrefs.GetInt("CoinsToAdd") + BroomController.instance.coins;
            PlayerPrefs.SetInt("CoinsToAdd", coinsToAdd);
        }
        else
        {
            PlayerPrefs.SetInt("CoinsToAdd", BroomController.instance.coins);
        }


        // Freezing time stops physics and spawning. The HUD's Exit sets timeScale back to 1.
        Time.timeScale = 0;
        score.text = "" + BroomController.instance.coins;
        state = GameState.GAMEOVER;
    }

    public void CloseTutorial()
    {
        // Find only returns active objects, so an active object named "TutorialAnimation" must
        // exist when this runs.
        GameObject.Find("TutorialAnimation").SetActive(false);
        runningTutorial = false;
    }
}
