/*
 * Runs a step-by-step character customization flow. Screen prefabs from screens are instantiated
 * one at a time, and currentScreenIndex and currentScreen track the live one. Clicks on each
 * screen's buttons are routed to this singleton, which stores the choices in a serializable
 * TamagotchiCustomization and repaints the character through BodyPartsManager. In the
 * "Customization" level, the gender and name setters also advance the flow. Passing the last
 * screen saves through MemoryCard, logs the full character as one analytics path and transitions
 * to "Intro".
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Keeps the current colours next to an "original" set. DefaultColor copies the originals back, and
/// the shirt original is kept separately per gender.
/// </summary>
[Serializable()]
public class TamagotchiCustomization
{
    public string characterName;
    public bool isMale;
    public Color hairColor;
    public Color skinColor;
    public Color shirtColor;

    public Color originalHair;
    public Color originalSkin;
    public Color maleOriginalShirt;
    public Color femaleOriginalShirt;

    public string dress;
    public string wand = "varinha_sol";

	/// <summary>
	/// Restores skin, then shirt (the original for the stored gender), then hair, repainting each
	/// one as it is assigned.
	/// </summary>
	public void DefaultColor()
	{
		skinColor = this.originalSkin;
		BodyPartsManager.instance.PaintSkin(skinColor);

		if (isMale) 
		{
			this.shirtColor = this.maleOriginalShirt;
			BodyPartsManager.instance.PaintShirt(this.shirtColor);
		}
		else
		{
			this.shirtColor = this.femaleOriginalShirt;
			BodyPartsManager.instance.PaintShirt(this.shirtColor);
		}

		hairColor = this.originalHair;
		BodyPartsManager.instance.PaintHair(hairColor);
	}
}
public class CustomizationManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake. Screens and pickers read it in their Start to retarget their buttons.
	/// </summary>
	public static CustomizationManager instance;
	public int currentScreenIndex;
	public GameObject currentScreen;
	/// <summary>
	/// The order matters: SetColor treats index 1 as skin and index 2 as hair, and the navigation
	/// methods tie index 3 to the wand animation.
	/// </summary>
	public List<GameObject> screens;
	public TamagotchiCustomization myCustomization;
	public AnimationTester animationSetter;
	public string customizationTag;
	// Use this for initialization
	
	void Awake(){
		instance = this;
	}
	
	void Start () {
		if(Application.loadedLevelName == "Customization"){
			
			SoundController.Static_PlayBGMusic (ClipID.THEME1);
			AnalyticsController.static_LogScreen(customizationTag);
			// Logs the screen the flow starts on. currentScreenIndex must be a valid index into
			// screens.
			CallAnalytics(screens[currentScreenIndex].name);
		}
	}
	
	/// <summary>
	/// Changes only the body. It neither records isMale nor advances the flow.
	/// </summary>
	public void SetGender(bool isMale)
	{
		if(isMale)
			BodyPartsManager.instance.SetMale();
		else
			BodyPartsManager.instance.SetFemale();
	}
	
	public void SetWand(GameObject wand)
	{
		// The wand is identified by the sprite name on the clicked object's SpriteRenderer.
		myCustomization.wand = wand.GetComponent<SpriteRenderer>().sprite.name;
		BodyPartsManager.instance.SetWand(wand.GetComponent<SpriteRenderer>().sprite.name);
	}

	internal void SetWandByName(string wand)
	{
		myCustomization.wand = wand;
		BodyPartsManager.instance.SetWand(wand);
	}

	internal void TransformMouse()
	{
		BodyPartsManager.instance.SetMouse();
	}

	public void SetMale()
	{
		myCustomization.isMale = true;
		BodyPartsManager.instance.SetMale();
		if (Application.loadedLevelName == "Customization")
			NextScreen();
	}


	public void SetFemale()
	{
		myCustomization.isMale = false;
		BodyPartsManager.instance.SetFemale();
		if (Application.loadedLevelName == "Customization")
			NextScreen();
	}

	public void SetName()
	{
		// Reads the text from the NameTypeScreen on the live screen and also persists it under the
		// "TamagotchiName" key.
		myCustomization.characterName = currentScreen.GetComponent<NameTypeScreen>().myInput.Text;
		PlayerPrefs.SetString("TamagotchiName", myCustomization.characterName);
		if (Application.loadedLevelName == "Customization")
			NextScreen();
	}

	/// <summary>
	/// Chooses the target by screen index: 1 is skin, 2 is hair, and any other index is ignored.
	/// forceScene makes the pick the new original as well.
	/// </summary>
	public void SetColor(GameObject value)
	{
		if (currentScreenIndex == 1)
			SetSkinColor(value.GetComponent<tk2dSprite>().color, true);
		else if (currentScreenIndex == 2) 
			SetHairColor(value.GetComponent<tk2dSprite>().color, true);
	}

	public void SetHairColor(Color color, bool forceScene = false)
	{
		myCustomization.hairColor = color;
		// Outside the Customization level, unless forced, only the current colour changes, so a
		// later DefaultColor undoes it.
		if(Application.loadedLevelName == "Customization" || forceScene)
			myCustomization.originalHair = color;
		BodyPartsManager.instance.PaintHair(color);
	}

	public void SetSkinColor(Color color, bool forceScene = false)
	{
		myCustomization.skinColor = color;
		if(Application.loadedLevelName == "Customization" || forceScene)
			myCustomization.originalSkin = color;
		BodyPartsManager.instance.PaintSkin(color);
	}

	/// <summary>
	/// Sets the data only; nothing is repainted here.
	/// </summary>
	public void SetShirtDefaultColor()
	{
		if (myCustomization.isMale)
			myCustomization.shirtColor = myCustomization.maleOriginalShirt;
		else
			myCustomization.shirtColor = myCustomization.femaleOriginalShirt;
	}

	public void SetShirtColor(Color color, bool forceScene = false)
	{
		myCustomization.shirtColor = color;
		// Only the original for the current gender is overwritten.
		if(Application.loadedLevelName == "Customization" || forceScene) 
		{
			if(myCustomization.isMale)
				myCustomization.maleOriginalShirt = color;
			else
				myCustomization.femaleOriginalShirt = color;
		}
		BodyPartsManager.instance.PaintShirt(color);
	}
	
	public void NextScreen()
	{
		// With 5 screens, indexes 0 to 3 advance to the next screen, and index 4 runs the finish
		// branch.
		if(currentScreenIndex < screens.Count-1){
			// On every step forward, the stored shirt colour resets to the gender's original.
			SetShirtDefaultColor();
			// The old screen is destroyed before the next is instantiated, and SetButtonReferences
			// needs the new currentScreen to be assigned first.
			Destroy(currentScreen);
			currentScreenIndex ++;
			currentScreen = Instantiate(screens[currentScreenIndex]);
			CallAnalytics(screens[currentScreenIndex].name);
			SetButtonReferences();
			// Index 3 and above use the wand idle. Lower indexes switch to plain idle only when it
			// is not already playing.
			if (currentScreenIndex >= 3)
			{
				animationSetter.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLEWAND);
			}
			else if (animationSetter.animState != TamagotchiController.TamagotchiAnimationState.IDLE)
			{
				animationSetter.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLE);
			}
		}
		else
		{
			MemoryCard.Save(true);
			
			
			// For example, a female character with the default wand gives
			// "/personagem/FEMALE/<skin name>/<hair name>/varinha_sol".
			string category = "/personagem";
			string gender = myCustomization.isMale == false ? "FEMALE": "MALE";
			
			category += "/" + gender;
			category += "/" + AnalyticsController.colorName(myCustomization.skinColor);
			category += "/" + AnalyticsController.colorName(myCustomization.hairColor);
			category += "/" + myCustomization.wand;
			
			AnalyticsController.static_LogEvent(category, "personagem");
			
			TransitionManager.instance.TransitionIn("Intro");
		}
	}

	/// <summary>
	/// Matches prefab names, so it is passed screens[i].name rather than the clone's name. Unlisted
	/// names log nothing.
	/// </summary>
	void CallAnalytics(string screenName){
		switch(screenName){
			case "GenderScreen":
				AnalyticsController.static_LogScreen("/personagem/sexo");
				break;
			case "SkinColor":
				AnalyticsController.static_LogScreen("/personagem/pele");
				break;
			case "HairColor":
				AnalyticsController.static_LogScreen("/personagem/cabelo");
				break;
			case "WandSelectionScreen":
				AnalyticsController.static_LogScreen("/personagem/varinha");
				break;
			case "NameSelect":
				AnalyticsController.static_LogScreen("/personagem/nome");
				break;
		}
	}
	
	public void PreviousScreen()
	{
		// At index 0 this does nothing. Going back logs no screen analytics.
		if(currentScreenIndex > 0){
			Destroy(currentScreen);
			currentScreenIndex --;
			currentScreen = Instantiate(screens[currentScreenIndex]);
			SetButtonReferences();

			// Here, only index 3 gets the wand idle.
			if (currentScreenIndex == 3)
			{
				animationSetter.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLEWAND);
			}
			else if (animationSetter.animState != TamagotchiController.TamagotchiAnimationState.IDLE)
			{
				animationSetter.SetAnimationState(TamagotchiController.TamagotchiAnimationState.IDLE);
			}
		}
	}

	/// <summary>
	/// Retargets both tk2dButton and SpriteButton components under the screen's "Buttons" child. A
	/// screen without that child is left as is.
	/// </summary>
	public void SetButtonReferences()
	{
		if (currentScreen.transform.FindChild("Buttons"))
		{
			foreach (tk2dButton button in currentScreen.transform.FindChild("Buttons").GetComponentsInChildren<tk2dButton>())
				button.targetObject = this.gameObject;
			
			foreach (SpriteButton button in currentScreen.transform.FindChild("Buttons").GetComponentsInChildren<SpriteButton>())
				button.targetObject = this.gameObject;
		}
	}
}
