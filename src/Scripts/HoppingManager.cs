/*
 * Runs the hopping game's round. Start stacks the scene's platforms platformDistance apart and
 * keeps the jump button off. Update counts down the tutorial, then closes it, which enables
 * jumping and starts the untouched platforms. After that, Update watches for a loss: no rabbit, or
 * a player more than 10 units below the camera. CallGameOver plays a sound and, one second later,
 * GameOver stops the platforms, halts camera scrolling and hands platCounter to the result screen.
 * SpawnNewPlatform adds each new platform above the last one, faster and narrower as height grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoppingManager : MonoBehaviour
{
    public const string analytics = "voo-de-vassoura";

    private static HoppingManager instance;

    public GameObject platformPrefab;
    public GameObject player;

    public GameObject tutorial;

    public GameObject myCamera;

    public SpriteButton jumpButton;

    public List<PlatformManager> platforms;
    public PlatformManager lastPlatform;
    public float platformDistance;

    public HoppingGameOver gameOver;

    public int higherHeight;

    public float height;

    public int platCounter;
    public TextMesh counterDisplay;

    [SerializeField]
    private string gameTag;

    bool isGameOver;

    // Tutorial management:
    public float tutorialTime = 5.0f;
    public bool runningTutorial = true;

    public float platformSizing = 500f;
    public float platformSpeeding = 50f;

    /// <summary>
    /// Get returns whichever instance was constructed most recently.
    /// </summary>
    public HoppingManager()
    {
        HoppingManager.instance = this;
    }

    public static HoppingManager Get()
    {
        return HoppingManager.instance;
    }

    public string GetTag()
    {
        return gameTag;
    }

    public void SpawnNewPlatform()
    {
        // Uses this object's x and z, with y set platformDistance above the newest platform.
        GameObject newPlatformGO = Instantiate(platformPrefab, new Vector3(this.transform.position.x, lastPlatform.transform.position.y + platformDistance, this.transform.position.z), Quaternion.identity) as GameObject;
        PlatformManager newPlatform = newPlatformGO.GetComponent<PlatformManager>();

        // Harder as height grows. At height 100, speed gains 100/50 = 2 and x-scale loses 100/500
        // = 0.2. With a starting x-scale of 1, the scale reaches 0 at height 500.
        newPlatform.speed += (height / platformSpeeding);
        newPlatform.transform.localScale = new Vector3(newPlatform.transform.localScale.x - (height / platformSizing), newPlatform.transform.localScale.y, newPlatform.transform.localScale.z);

        lastPlatform = newPlatform;
    }

    public void ExitGame()
    {
        AnalyticsController.static_LogEvent("/sala/coelho-saltitante/sair", "botao");
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        Application.LoadLevel("MainRoom");
    }

    public void AddPlatform(PlatformManager platform)
    {
        platforms.Add(platform);
    }

    public void RemovePlatform(PlatformManager platform)
    {
        platforms.Remove(platform);
    }

    public void StartPlatforms()
    {
        // Only platforms still marked untouched are started.
        foreach (PlatformManager platform in platforms)
        {
            if (platform.untouched)
            {
                platform.StartPlatform();
            }
        }
    }

    public void TutorialOff()
    {
        CloseTutorial();
        // Sets the button on even when the tutorial had already closed and CloseTutorial did
        // nothing.
        jumpButton.enabled = true;
    }

    public void Update()
    {
        if (isGameOver)
        {
            return;
        }
        // On the frame the timer runs out, the tutorial closes and the loss checks start the next
        // frame.
        if (runningTutorial && tutorialTime <= 0.0f)
        {
            CloseTutorial();
            return;
        }
        else if (runningTutorial)
        {
            tutorialTime = tutorialTime - Time.deltaTime;
            return;
        }

        if (RabbitManager.Get() == null)
        {
            CallGameOver();
            return;
        }
        else
        {
            Vector3 cameraPos = myCamera.transform.position;

            // The player has fallen more than 10 units below the camera.
            if (cameraPos.y - player.transform.position.y > 10f)
            {
                CallGameOver();
            }
        }
    }
    public void CallGameOver()
    {
        // Setting the flag at once stops Update from calling this again during the 1 s delay.
        isGameOver = true;
        SoundController.Static_PlaySound(ClipID.SFX_HOPPINGRABBIT_MISS);
        Invoke("GameOver", 1f);
    }

    public void GameOver()
    {
        foreach (PlatformManager platform in platforms)
        {
            platform.Stop();
        }

        AnalyticsController.static_LogScreen("/sala/coelho-saltitante/fim");

        jumpButton.enabled = false;
        // Also set here, so a direct call to GameOver still stops the Update checks.
        isGameOver = true;
        myCamera.GetComponent<CameraFollow>().scrolling = false;
        gameOver.gameObject.SetActive(true);

        gameOver.SetHighscore(platCounter);
        gameOver.GiveReward(platCounter);
    }

    public void Start()
    {
        AnalyticsController.static_LogScreen(gameTag);
        SoundController.Static_PlayBGMusic(ClipID.HOPPINGRABBITGAMETHEME);

        // List order decides the stacking. The first entry stays where it is, and each later one
        // keeps its x and z but is moved platformDistance above the one before.
        foreach (PlatformManager platform in platforms)
        {
            if (lastPlatform == null)
            {
                lastPlatform = platform;
            }
            else
            {
                platform.transform.position = new Vector3(platform.transform.position.x, lastPlatform.transform.position.y + platformDistance, platform.transform.position.z);
                lastPlatform = platform;
            }
        }

        jumpButton.enabled = false;

    }

    public void CloseTutorial()
    {
        // The guard makes repeat calls harmless, so the platforms are started only once.
        if (runningTutorial)
        {
            tutorial.SetActive(false);
            runningTutorial = false;
            jumpButton.enabled = true;
            StartPlatforms();
        }
    }
}
