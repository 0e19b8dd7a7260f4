using System.Collections.Generic;
using UnityEngine;

// The Spell Reflection minigame ("duelo-de-bruxos"): the witch's cauldron throws spells at the wall behind the apprentice;
// the apprentice's shield, moved to a tap (PlayerDragger), blocks a spell it touches; a spell that reaches the wall costs
// a heart. The last heart ends the game, and each blocked spell is worth coins.
public class SpellMovement : MonoBehaviour
{
	public static SpellMovement instance;

	public bool isGameOver;
	public bool runningTutorial = true;
	public float tutorialTime = 5f;
	public GameObject tutorial;

	public Animator wand;
	public CaldronController caldron;
	public PlayerDragger player;
	public GameObject spellPrefab;
	public Transform enemy;
	public Transform target;
	public float[] lanes = { -2f, 2f };
	public float spellTime = 2f;
	public float throwInterval = 3f;

	public List<GameObject> hearts;
	public TextMesh scoreDisplay;
	public GameObject gameOverScreen;
	public TextMesh finalScore;
	public TextMesh coinsDisplay;
	public float coinsPerBlock = 2f;
	public int score;

	private int misses;
	private float nextThrow;
	private List<GameObject> spells = new List<GameObject>();

	void Awake()
	{
		// Other components, such as PlayerDragger, reach the game through this field. A later
		// SpellMovement replaces it.
		instance = this;
	}

	void Start()
	{
		AnalyticsController.static_LogScreen(TutorialMasterManager.IsEnded ? "/sala/duelo-de-bruxos/jogo" : "/tutorial/duelo-de-bruxos");
		// The countdown does not run during the tutorial, so the first throw comes throwInterval
		// seconds after the tutorial ends.
		nextThrow = throwInterval;
	}

	void Update()
	{
		if (isGameOver)
			return;

		if (runningTutorial)
		{
			tutorialTime -= Time.deltaTime;
			if (tutorialTime <= 0)
				TutorialOff();
			return;
		}

		nextThrow -= Time.deltaTime;
		if (nextThrow <= 0)
		{
			// Reset rather than added to, so a long frame delays the rhythm instead of throwing
			// twice.
			nextThrow = throwInterval;
			caldron.myAnimator.SetTrigger("throw");
		}
	}

	public void TutorialOff()
	{
		tutorial.SetActive(false);
		runningTutorial = false;
	}

	// The cauldron's animation throws a spell from the witch to the wall, in one of the lanes.
	public void toWall()
	{
		if (isGameOver)
			return;

		GameObject spell = (GameObject)Instantiate(spellPrefab, enemy.position, Quaternion.identity);
		SpellPerspective perspective = spell.GetComponent<SpellPerspective>();
		perspective.enemy = enemy;
		perspective.target = target;
		SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_LAUNCH);

		// The lane gives only x; y and z come from target. Every spell flies in a straight line
		// for spellTime seconds.
		Vector3 wall = new Vector3(lanes.PickRandomOne(), target.position.y, target.position.z);
		iTween.MoveTo(spell, iTween.Hash("position", wall, "time", spellTime, "easetype", iTween.EaseType.linear,
			"oncomplete", "SpellArrived", "oncompletetarget", gameObject, "oncompleteparams", spell));
		spells.Add(spell);
	}

	// The shield touched a spell: the first one in flight is blocked.
	public void OnPlayerCollision()
	{
		if (isGameOver || spells.Count == 0)
			return;

		// All spells take the same spellTime, so the list stays in arrival order and the first
		// entry is the oldest spell in flight.
		GameObject spell = spells[0];
		spells.RemoveAt(0);
		Destroy(spell);
		player.OnSpellHit();
		score++;
		scoreDisplay.text = score.ToString();
	}

	void SpellArrived(GameObject spell)
	{
		// A spell already blocked, or cleared by GameOver, costs no heart.
		if (!spells.Remove(spell))
			return;

		Destroy(spell);
		// Hearts go out in list order; the game ends when misses equals hearts.Count.
		hearts[misses].SetActive(false);
		misses++;
		if (misses >= hearts.Count)
			GameOver();
	}

	void GameOver()
	{
		isGameOver = true;
		foreach (GameObject spell in spells)
			Destroy(spell);
		spells.Clear();

		// Coins are blocks times coinsPerBlock, rounded down: 5 blocks at 2 give 10.
		int coins = Mathf.FloorToInt(score * coinsPerBlock);
		gameOverScreen.SetActive(true);
		finalScore.text = score.ToString();
		coinsDisplay.text = coins.ToString();
		TamagotchiController.CoinsToAdd(coins);
		AnalyticsController.static_LogScreen(TutorialMasterManager.IsEnded ? "/sala/duelo-de-bruxos/fim" : "/tutorial/duelo-de-bruxos/fim");
	}
}
