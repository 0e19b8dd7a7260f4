/*
 * Runs the bat-whacking game. Start registers every entity as idle and schedules the tutorial to
 * close; closing it switches to PLAYING and spawns the first entity, which is a bat. Entities
 * trigger further spawns as they go down, and Update adds extra concurrent spawns on a growing
 * interval while shortening tween and idle times every second. Hits raise the score; each miss
 * hides one error icon, and a miss with none left ends the game and opens the score screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class WhackamouseManager : MonoBehaviour {
	
    public const string analytics = "encontre-o-morcego";

    public enum Status {TUTORIAL, PLAYING, GAMEOVER}
	public Status status;
	
	public List<MouseEntity> allMoles;
    [HideInInspector] public List<MouseEntity> idleMoles = new List<MouseEntity>();
    
    public List<GameObject> errorHud;
	
	public Clips animationClips;

    [System.Serializable]
    public class MoleTime
    {
        public float moleCountIncreaseTime;
        public float moleAnimationTime;
        public float moleAnimationTimeAceleration;
        public float moleIdleTime;
        public float moleIdleAceleration;
    }

    public MoleTime moleTime;
	
	private float timeToSpawn;
    private int spawnCount = 2;

    private float timeToAcelerate = 1f;

	private int rightMoles = 0;
	private int wrongMoles = 0;
	
	[System.Serializable]
	public class Clips{		
		public Types mouse;
		public Types bat;
		
		[System.Serializable]
		public class Types{
			public AnimationClip idle;
			public AnimationClip hit;
		}
	}

    [System.Serializable]
    public class MoleAttributes
    {
        public float percentToBeBat;
        public float coinsPerBat;
    }

    public MoleAttributes moleAttributes;

    public WhackamouseHUDManager hud;
    public WhackamouseGameover gameOverScreen;

    [SerializeField]
    private string gameTag;

    public GameObject tutorialScreen;
    public float tutorialTime;

	public void Start(){

        AnalyticsController.static_LogScreen("/sala/encontre-o-morcego/jogo");

        foreach (MouseEntity mole in allMoles)
        {
            idleMoles.Add(mole);
            mole.myManager = this;
        }

		SoundController.Static_PlayBGMusic(ClipID.WHACKAMOUSEGAMETHEME, false);
        

        timeToSpawn = moleTime.moleCountIncreaseTime;
        Invoke("CloseTutorial", tutorialTime);
	}

    private bool firstSpawn = true;

    public void CloseTutorial()
    {
        // If the tutorial screen is already hidden, nothing happens, so play starts only once.
        if (!tutorialScreen.activeSelf)
            return;

        tutorialScreen.SetActive(false);
        status = Status.PLAYING;

        SpawnMole();
    }

    public void Exit()
    {

        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);

        AnalyticsController.static_LogEvent("/sala/encontre-o-morcego/sair", "botao");

        Application.LoadLevel("MainRoom");
    }

    public void CountRight(){
     
		rightMoles++;

        // Coins are floor(hits × coinsPerBat); for example, 7 hits at 1.5 gives 10.
        hud.UpdateDisplay(rightMoles, Mathf.FloorToInt(rightMoles * moleAttributes.coinsPerBat));

        SoundController.Static_PlaySound(ClipID.SFX_WHACKAMOUSE_RIGHT, false, 0);
	}
	
	public void CountWrong(){

        // With 3 error icons, misses one to three hide them and the fourth calls GameOver.
        if (errorHud.Count <= wrongMoles)
        {
			GameOver();
			return;
		}
		
        SoundController.Static_PlaySound(ClipID.SFX_WHACKAMOUSE_WRONG, false, 0);

		errorHud[wrongMoles].SetActive(false);
		wrongMoles++;
	}


    public void GameOver()
    {
        // Guards against ending twice, since misses can still arrive after the game is over.
        if (status != Status.PLAYING)
            return;

        status = Status.GAMEOVER;

        AnalyticsController.static_LogScreen("/sala/encontre-o-morcego/fim");

        gameOverScreen.gameObject.SetActive(true);
        gameOverScreen.SetTag ( gameTag );
        gameOverScreen.SetScore(rightMoles, Mathf.FloorToInt(rightMoles * moleAttributes.coinsPerBat));

        
    }

	public void SpawnMole(){

        if (status != Status.PLAYING)
            return;

        MouseEntity mole = ListPlus.PickRandomOne<MouseEntity>(idleMoles);

        // Resetting the flag lets the reused entity accept a click again.
        mole.clicked = false;//seta que ele não foi clicado ainda

        MouseEntity.Type currentType = MouseEntity.Type.MOUSE;

        if (firstSpawn)
        {
            firstSpawn = false;
            currentType = MouseEntity.Type.BAT;
        }
        else if (canSpawnBat)
        {
            // Random.Range with ints yields 0 to 99, and the comparison is <=, so percentToBeBat
            // 20 matches 21 values, a 21% chance.
            currentType = Random.Range(0, 100) <= moleAttributes.percentToBeBat ? MouseEntity.Type.BAT : MouseEntity.Type.MOUSE;
        }

        if (currentType == MouseEntity.Type.BAT)
        {
            canSpawnBat = false;
            // After a bat, no other bat can appear until Update counts this delay below zero.
            batSpawnDelay = 0.5f;
        }

		mole.Animate(currentType);// define se é mouse ou bat
	}

    public float batSpawnDelay = 0.5f;
    private bool canSpawnBat = true;

    public void Update()
    {
        if (status != Status.PLAYING)
            return;

        if (!canSpawnBat)
        {
            batSpawnDelay -= Time.deltaTime;

            if (batSpawnDelay < 0)
                canSpawnBat = true;
        }

		// The interval grows by 3 seconds each time; for example, from 5 the next waits 8, then
		// 11. spawnCount starts at 2, so at most 7 extra spawns are added.
		if(timeToSpawn <= 0 && spawnCount < 9){
			SpawnMole();
            moleTime.moleCountIncreaseTime += 3;
            timeToSpawn = moleTime.moleCountIncreaseTime;
            spawnCount++;
		}
		
		if(timeToAcelerate <= 0){
			// Times shrink once per second and stop shrinking once at or below 0.30 and 0.4
			// seconds.
			if(moleTime.moleAnimationTime > 0.30f){
				moleTime.moleAnimationTime -= moleTime.moleAnimationTimeAceleration;
			}
			if(moleTime.moleIdleTime > 0.4f){
				moleTime.moleIdleTime -= moleTime.moleIdleAceleration;
			}
			timeToAcelerate = 1f;
		}
		timeToAcelerate -= Time.deltaTime;
		timeToSpawn -= Time.deltaTime;
	}
}
