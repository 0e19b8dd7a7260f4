/*
 * Drives the pet's HUD. It copies the TamagotchiController attribute values into progress bars and
 * text, shows a clock whose colours follow the time of day, and spawns floating value labels and
 * explanation balloons over the stat bottles. Only one static instance is kept: a later copy
 * refreshes the kept one through LoadHUD and then destroys itself. Every frame, Update refreshes
 * the clock, the sleep particles and the new-spell glow, and it advances the action bar slide,
 * which ToggleActionBar starts or reverses through currentTime and endMovement.
 */
using UnityEngine;

public class TamagotchiHUDController : MonoBehaviour {
	
	public static TamagotchiHUDController instance;
	
	public TamagotchiAttributes myTamagotchi;
	
	//Bars
	public tk2dUIProgressBar energyBar;
	public tk2dUIProgressBar manaBar;
	public tk2dUIProgressBar hygieneBar;
	public tk2dUIProgressBar happinessBar;
	public tk2dUIProgressBar experienceBar;
	public ParticleSystem experienceBarEffect;
	
	
	public ParticleSystem newSpellAvailableEffect;
	
	
	//Texts///
	public TextMesh timeText;
	public TextMesh goldCoinsText;
	public TextMesh silverCoinsText;
	public TextMesh bronzeCoinsText;
	public TextMesh charName;
	public TextMesh category;

	public SpriteRenderer curBg;
	
	public GameObject currentBottleBalloon;
	public GameObject bottleBalloonPrefab;
	
	public string energyText;
	public string manaText;
	public string happinessText;
	public string higyeneText;
	
	/// <summary>
	/// Slide duration in seconds, because Update adds Time.deltaTime to currentTime until it passes
	/// this value.
	/// </summary>
	public float timeToMove = 1f;
	
	[SerializeField] private GameObject sleepingParticleEffect;
	
	/// <summary>
	/// One end of the action bar slide, recorded in Start from the bar's position; finalPosition is
	/// the other end.
	/// </summary>
	public Vector3 initialPosition;
	public Transform finalPosition;
	/// <summary>
	/// Elapsed slide time. Update moves the bar only while endMovement is false.
	/// </summary>
	public float currentTime = 0;
	internal bool endMovement = true;
	public bool toggleActionBar; //TRUE é bottomUp FALSE eh bottomDown

	public TextMesh levelText;
	
	public GameObject actionBar;
	
	public GameObject textEffectPrefab;
	
	/// <summary>
	/// Keeps the first instance. A duplicate makes the kept instance refresh its values and then
	/// removes itself, so the static reference always points at the original HUD.
	/// </summary>
	void Awake()
	{
		if(instance != null)
		{
			instance.LoadHUD();
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Caches the attribute object that the bar update methods read, and records the slide's
		// starting point.
		myTamagotchi = TamagotchiController.instance.myTamagotchiAttributes;
		initialPosition = actionBar.transform.position;
		ShowNewSpellEffect();
	}
	
	/// <summary>
	/// Stops the glow and re-evaluates it, because the spell checks compare against the name of the
	/// newly loaded scene.
	/// </summary>
	public void OnLevelWasLoaded()
	{
		if(newSpellAvailableEffect != null)
		{
			newSpellAvailableEffect.Stop();
		}
		
		ShowNewSpellEffect();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTimeHUD();
		ShowNewSpellEffect();
		
		// Sleep particles show only in the Room scene during sleep time and are switched off
		// everywhere else.
		if(Application.loadedLevelName == "Room" && GameActionsController.instance.IsInSleepTime())
		{
			sleepingParticleEffect.SetActive(true);
		}
		else
		{
			sleepingParticleEffect.SetActive(false);
		}
	
		// Slide step: t = currentTime/timeToMove goes from 0 to 1 across timeToMove seconds.
		if(!endMovement)
		{
			
			currentTime+= Time.deltaTime;
			
			// Clamping before the Lerp makes the last frame use t = 1 exactly, so the bar lands on
			// its end point before the movement stops.
			if(currentTime > timeToMove)
			{
				endMovement = true;
				currentTime = timeToMove;
			}
			// When false the bar moves from finalPosition back to initialPosition, and when true
			// it moves from initialPosition to finalPosition. Only y changes.
			if(!toggleActionBar) //bottom down
			{
				actionBar.transform.position = new Vector3(actionBar.transform.position.x,Mathf.Lerp(finalPosition.position.y, initialPosition.y,currentTime/timeToMove), actionBar.transform.position.z );
				
			}
			else
			{
				actionBar.transform.position = new Vector3(actionBar.transform.position.x, Mathf.Lerp(initialPosition.y, finalPosition.position.y, currentTime/timeToMove), actionBar.transform.position.z);
			}
			
		}
	}
	
	/// <summary>
	/// Refreshes every text and bar at once. It does nothing while no TamagotchiController exists,
	/// because most of these reads go through it.
	/// </summary>
	public void LoadHUD()
	{
		if(TamagotchiController.instance == null)
			return;
			
		UpdateCoinsHUD();
		UpdateNameHUD();
		UpdateLevelHUD();
		UpdateEnergyHUD();
		UpdateHappinessHUD();
		UpdateHygieneHUD();
		UpdateManaHUD();
		UpdateExperienceHUD();
	}
	
	/// <summary>
	/// Starts the glow for the first spell that still wants it. Such a spell must match the current
	/// scene or have no scene, and it must be enabled.
	/// </summary>
	public void ShowNewSpellEffect ()
	{
		if(SpellManager.instance == null)
			return;
		
		for(int i = 0; i< SpellManager.instance.spells.Count; i++)
		{
			SpellDetails spellDetails = SpellManager.instance.spells[i];		
			
			if(spellDetails.showNewSpellBarEffect)
			{
				
					if(string.IsNullOrEmpty(spellDetails.screenToGo) || spellDetails.screenToGo == Application.loadedLevelName)
					{

						if(spellDetails.enabled)
						{
	
							// A fog-cancel spell counts only while the fog object exists and is
							// active. Any other spell passes this check.
							if((spellDetails.spellIndentifier == Spell.FOGCANCEL && ScreenEffectManager.instance != null 
																				 && ScreenEffectManager.instance.fog != null 
																				 && ScreenEffectManager.instance.fog.activeSelf) || spellDetails.spellIndentifier != Spell.FOGCANCEL )
							{
								// A transform-to-human spell counts only while the pet is not in
								// human form.
								if((spellDetails.spellIndentifier == Spell.TRANSFORMHUMAN && TamagotchiController.instance.tamagotchiBehaviour.currentForm != Forms.HUMAN) || spellDetails.spellIndentifier != Spell.TRANSFORMHUMAN)
								{
									if(newSpellAvailableEffect != null)
									{
										// If the effect is already playing, the loop goes on to
										// the next spell without changing anything. Since Update
										// calls this every frame, the effect restarts whenever it
										// stops while a matching spell remains.
										if(!newSpellAvailableEffect.isPlaying)
										{
											newSpellAvailableEffect.Play();
											return;
										}
										
									}
								}
							}
						}
					}
			
			}
			
		}
	}
	
	/// <summary>
	/// Bottle tap: logs an analytics event, shows the stat's current whole value in a static label
	/// with a background just under the bar, and replaces the single explanation balloon below it.
	/// </summary>
	public void CreateCurrentValueEffectInBottle(Bottle bottle)
	{
		// Only one balloon exists at a time, so the previous one is removed before a new one is
		// made.
		Destroy(currentBottleBalloon);
		float xModifier = -0.8f;
		float translation =  -1f;
		switch(bottle)
		{
		case Bottle.ENERGY:
			
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/garrafa/energia", "interacao");
			
			// The value is cast to int, so a stored 73.8 shows as 73. The label does not move
			// (move false) and uses the background (useBg true).
			CreateTextEffect(string.Empty + (int)myTamagotchi.energy, new Vector3(energyBar.transform.position.x,energyBar.transform.position.y - 0.1f	,energyBar.transform.position.z - 2f),Color.white, false, true);
			
			// The balloon appears 0.8 left of and 1 below the bar, and 2 closer on z so it draws
			// in front.
			currentBottleBalloon = (GameObject) Instantiate(bottleBalloonPrefab,new Vector3(energyBar.transform.position.x+ xModifier,energyBar.transform.position.y + translation,energyBar.transform.position.z - 2f),Quaternion.identity);
			currentBottleBalloon.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(energyText, 25);
			
			break;
			
		case Bottle.HAPPINESS:
			
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/garrafa/felicidade", "interacao");
			
			
			CreateTextEffect(string.Empty + (int)myTamagotchi.happiness, new Vector3(happinessBar.transform.position.x,happinessBar.transform.position.y- 0.1f,happinessBar.transform.position.z - 2f),Color.white, false, true);
			
			currentBottleBalloon = (GameObject) Instantiate(bottleBalloonPrefab,new Vector3(happinessBar.transform.position.x+ xModifier,happinessBar.transform.position.y + translation,energyBar.transform.position.z - 2f),Quaternion.identity);
			currentBottleBalloon.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(happinessText, 25);
			
			break;
			
		case Bottle.HYGIENE:
			
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/garrafa/higiene", "interacao");
			
			CreateTextEffect(string.Empty + (int)myTamagotchi.hygiene, new Vector3(hygieneBar.transform.position.x,hygieneBar.transform.position.y - 0.1f,hygieneBar.transform.position.z - 2f),Color.white, false, true);
			
			currentBottleBalloon = (GameObject) Instantiate(bottleBalloonPrefab,new Vector3(hygieneBar.transform.position.x+ xModifier,hygieneBar.transform.position.y + translation,energyBar.transform.position.z - 2f),Quaternion.identity);
			currentBottleBalloon.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(higyeneText, 25);
			
			break;
			
		case Bottle.MANA:
			
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/garrafa/mana", "interacao");
			
			CreateTextEffect(string.Empty + (int)myTamagotchi.mana, new Vector3(manaBar.transform.position.x,manaBar.transform.position.y - 0.1f,manaBar.transform.position.z - 2f),Color.white, false, true);
			
			currentBottleBalloon = (GameObject) Instantiate(bottleBalloonPrefab,new Vector3(manaBar.transform.position.x+ xModifier,manaBar.transform.position.y + translation ,energyBar.transform.position.z - 2f),Quaternion.identity);
			currentBottleBalloon.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(manaText, 25);
			
			break;
			
		}
		
	}
	
	/// <summary>
	/// Shows a change amount above a bottle's bar. A positive number gets a "+" prefix, so "5"
	/// becomes "+5". Text that int.Parse rejects, including the empty default, is logged and shown
	/// unchanged.
	/// </summary>
	public void CreateTextEffectInBottle(Bottle bottle, string value = "")
	{
		try
		{
			// Zero and negative numbers keep their text as is; "-3" later selects the down arrow
			// in CreateTextEffect.
			if(int.Parse(value) > 0)
			{
				value = "+" + value;
			}
			

		}
		catch(System.SystemException e)
		{
			Debug.Log(e.Message);
		}
		
		switch(bottle)
		{
		case Bottle.ENERGY:
	
			// Each bottle has its own tint, given as 0 to 255 channels divided into Unity's 0 to 1
			// range.
			CreateTextEffect(value, new Vector3(energyBar.transform.position.x,energyBar.transform.position.y,energyBar.transform.position.z - 2f),new Color(215f/255,33f/255,29f/255));
			
			break;
			
		case Bottle.HAPPINESS:
			CreateTextEffect(value, new Vector3(happinessBar.transform.position.x,happinessBar.transform.position.y,happinessBar.transform.position.z - 2f),new Color(255/255,126f/255,50f/255));
			
			break;
		case Bottle.HYGIENE:
			CreateTextEffect(value, new Vector3(hygieneBar.transform.position.x,hygieneBar.transform.position.y,hygieneBar.transform.position.z - 2f),new Color(1f/255,144f/255,255/255));
			
			break;
			
		case Bottle.MANA:
			CreateTextEffect(value, new Vector3(manaBar.transform.position.x,manaBar.transform.position.y,manaBar.transform.position.z - 2f),new Color(153f/255,74f/255,225f/255));
			
			break;
			
		}
	}
	
	/// <summary>
	/// Spawns one floating label from textEffectPrefab and configures its TextMeshFade. Without a
	/// background, a leading "-" reverses the fade speed and shows the down status sprite, and
	/// anything else shows the up sprite. The chosen sprite takes the colour and the text turns
	/// white.
	/// </summary>
	public void CreateTextEffect (string value, Vector3 position, Color color, bool move = true, bool useBg = false)
	{
		GameObject textObject = (GameObject) Instantiate(textEffectPrefab, position, Quaternion.identity);
		
		textObject.GetComponent<TextMesh>().text = string.Empty + value;
		textObject.GetComponent<TextMesh>().color = color;
		textObject.GetComponent<TextMeshFade>().translate = move;
		
		if(!useBg)
		{
			// Only the first character decides the direction, so "+4" and "4" both count as up.
			if(value.StartsWith("-"))
			{
				textObject.GetComponent<TextMeshFade>().speed = -textObject.GetComponent<TextMeshFade>().speed;
				textObject.GetComponent<TextMeshFade>().statusDown.SetActive(true);
				textObject.GetComponent<TextMeshFade>().statusDown.GetComponent<SpriteRenderer>().color = color;
				
				if(!useBg)
				{
					textObject.GetComponent<TextMesh>().color = Color.white;
				}
			}
			else
			{
				textObject.GetComponent<TextMeshFade>().statusUp.SetActive(true);
				textObject.GetComponent<TextMeshFade>().statusUp.GetComponent<SpriteRenderer>().color = color;
				
				if(!useBg)
				{
					textObject.GetComponent<TextMesh>().color = Color.white;
				}
			}
		}
		
		// With useBg true no status sprite is shown and the text keeps the colour that was passed
		// in.
		textObject.GetComponent<TextMeshFade>().useBg = useBg;
		
	}
	
	/// <summary>
	/// Writes the clock as H:MM:SS, padding only minutes and seconds, so 7:05:09 or 14:30:00. It
	/// then tints the background and the clock text for the time band.
	/// </summary>
	void UpdateTimeHUD ()
	{
		timeText.text = string.Empty + System.DateTime.Now.Hour + ":" + (System.DateTime.Now.Minute >= 10 ? string.Empty + System.DateTime.Now.Minute : "0" + System.DateTime.Now.Minute) + ":" + (System.DateTime.Now.Second >= 10 ? string.Empty + System.DateTime.Now.Second : "0" + System.DateTime.Now.Second);
		
		if(GameActionsController.instance == null)
		{
			return;
		}
		
		// The bands are tested in order and the first match wins, with boundaries offset by one
		// second so the ranges do not overlap. If no band matches, the previous colours stay.
		if(GameActionsController.instance.CurrentTimeIsBetweenTimeInterval(new System.TimeSpan(7,0,0), new System.TimeSpan(17,0,0)))
		{
			// DIA
			curBg.color = new Color(244f/255f,242f/255f,144f/255f);
			timeText.color = new Color(79f/255f,39f/255f,13f/255);
		}
		else if(GameActionsController.instance.CurrentTimeIsBetweenTimeInterval(new System.TimeSpan(17,0,1), new System.TimeSpan(19,0,0)))
		{
			// TARDE
			curBg.color = new Color(142f/255f,89f/255f,183f/255);
			timeText.color = new Color(235f/255,234f/255,235f/255);
		}
		else if(GameActionsController.instance.CurrentTimeIsBetweenTimeInterval(new System.TimeSpan(19,0,1), new System.TimeSpan(5,0,0)))
		{
			// NOITE
			curBg.color = new Color(66f/255f,75f/255f,149f/255f);
			timeText.color = new Color(235f/255,234f/255,235f/255);
		}
		else if(GameActionsController.instance.CurrentTimeIsBetweenTimeInterval(new System.TimeSpan(5,0,1), new System.TimeSpan(7,0,0)))
		{
			// AMANHECER
			curBg.color = new Color(236f/255f,141f/255f,48f/255f);
			timeText.color = new Color(79f/255f,39f/255f,13f/255);
		}
	}
	
	/// <summary>
	/// Each bar shows its current value as a fraction of its maximum, so 30 out of 120 gives 0.25.
	/// </summary>
	public void UpdateEnergyHUD ()
	{
		energyBar.Value = myTamagotchi.energy/myTamagotchi.maxEnergy;
	}
	
	public void UpdateManaHUD ()
	{
		manaBar.Value = myTamagotchi.mana/myTamagotchi.maxMana;
	}
	
	public void UpdateHygieneHUD ()
	{
		hygieneBar.Value = myTamagotchi.hygiene/myTamagotchi.maxHygiene;
	}
	
	public void UpdateHappinessHUD ()
	{
		happinessBar.Value = myTamagotchi.happiness/myTamagotchi.maxHappiness;
	}
	
	public void UpdateExperienceHUD()
	{
		experienceBar.Value = myTamagotchi.experience/myTamagotchi.maxExperience;
		
		if(experienceBarEffect != null)
		{
			// Puts the particle effect on the maximum corner of the bar's clipped sprite bounds,
			// which tracks the filled end, and then moves it 0.1 down.
			experienceBarEffect.transform.position = experienceBar.clippedSpriteBar.GetComponent<Renderer>().bounds.max;
			experienceBarEffect.transform.Translate(0,-0.1f,0);
		}
	}
	
	public void UpdateNameHUD ()
	{
		if(TamagotchiController.instance == null)
		{
			return;
		}
		
		charName.text = TamagotchiController.instance.myCustomization.characterName;

	}
	
	public void UpdateLevelHUD ()
	{
		if(TamagotchiController.instance == null)
		{
			return;
		}
		
		// The stored level starts at 0, so level 0 is shown as "1".
		levelText.text = (myTamagotchi.level + 1).ToString();
		
		UpdateRankHUD();
		
	}
	
	/// <summary>
	/// Looks up the rankUpValues entry whose rank equals the pet's current rank and shows its male
	/// or female name, depending on the customization.
	/// </summary>
	public void UpdateRankHUD ()
	{
		string currentRank = string.Empty;
		
		if(TamagotchiController.instance.myCustomization.isMale)
		{
			currentRank = TamagotchiController.instance.rankUpValues.Find((RankUpValues x) => {
				return x.rank == TamagotchiController.instance.myTamagotchiAttributes.rank;
			}).maleName;
		}
		else
		{
			currentRank = TamagotchiController.instance.rankUpValues.Find((RankUpValues x) => {
				return x.rank == TamagotchiController.instance.myTamagotchiAttributes.rank;
			}).femaleName;
		}
		
		category.text = currentRank;
	}
	
	/// <summary>
	/// Splits one coin total into three denominations of 100 each: 10000 counts as one gold and 100
	/// as one silver.
	/// </summary>
	public void UpdateCoinsHUD ()
	{
		if(TamagotchiController.instance == null)
		{
			return;
		}
		
		int totalCoins = TamagotchiController.instance.myTamagotchiAttributes.totalCoins;
		//Calcula a quantidade de cada tipo de moeda
		goldCoinsText.text = (totalCoins/10000).ToString();
		silverCoinsText.text = ((totalCoins % 10000)/100).ToString();
		//Valor das moedas de bronze não é necessário porque já é o resto da divisão
		bronzeCoinsText.text = ((totalCoins % 10000) %100).ToString();
	}
	
	// Essa função é chamada no onclick que fica em cima do botão.
	public void ToggleActionBar()
	{
		// Closes open interface panels, and the inventory and food store if shown, before the bar
		// moves.
		InterfaceController.instance.Close();
		if(InterfaceController.instance.inventoryEnabled)
		{
			InterfaceController.instance.ToggleInventory();
		}
		if(InterfaceController.instance.storeFoodEnabled)
		{
			InterfaceController.instance.ToggleFoodStore();
		}
		
		
		// Flips the slide direction. Analytics is logged only when the bar opens.
		toggleActionBar = !toggleActionBar;
		
		if(toggleActionBar)
		{
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/botao-de-acao", "botao");
		}
		
		// Clears the glow flag on the same spells that ShowNewSpellEffect would pick, so the glow
		// does not come back after the player has opened the bar.
		foreach(SpellDetails sD in SpellManager.instance.spells)
		{
			if(sD.showNewSpellBarEffect)
			{
				if(string.IsNullOrEmpty(sD.screenToGo) || sD.screenToGo == Application.loadedLevelName)
				{
						if(sD.enabled)
						{
	
							if((sD.spellIndentifier == Spell.FOGCANCEL && ScreenEffectManager.instance != null && ScreenEffectManager.instance.fog != null && ScreenEffectManager.instance.fog.activeSelf) || sD.spellIndentifier != Spell.FOGCANCEL )
							{
								if((sD.spellIndentifier == Spell.TRANSFORMHUMAN && TamagotchiController.instance.tamagotchiBehaviour.currentForm != Forms.HUMAN) || sD.spellIndentifier != Spell.TRANSFORMHUMAN)
								{
										sD.showNewSpellBarEffect = false;
								}
							}
						}
				}
			}
		}
		
		if(newSpellAvailableEffect != null)
		{
			newSpellAvailableEffect.Stop();
		}
		
		if(toggleActionBar && InterfaceController.instance.enabled)
		{
			// Rebuilds the spell buttons only when opening, and only while the InterfaceController
			// component is enabled.
			InterfaceController.instance.actionMenu.GetComponent<ScreenButtons>().spellButtons.CreateSpellButtons();
		}
		
		// Mid-slide, the elapsed time is mirrored so the bar reverses from where it is. With
		// timeToMove 1 at 0.3, opening puts the bar 30% of the way from initialPosition; the new
		// time 0.7 closing gives the same spot. Otherwise a fresh slide starts from 0.
		if(!endMovement)
		{
			currentTime = timeToMove - currentTime;
		}
		else
		{
			currentTime = 0;
			endMovement = false;
		}
	}
	
	/// <summary>
	/// Snaps the bar straight to finalPosition's y without touching toggleActionBar, currentTime or
	/// endMovement.
	/// </summary>
	public void SetToggleOff()
	{
		actionBar.transform.position = new Vector3(actionBar.transform.position.x,finalPosition.position.y,actionBar.transform.position.z );
	}
}
