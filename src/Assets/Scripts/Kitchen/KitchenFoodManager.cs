/*
 * Keeps the player's fridge stock and the full food catalog, both loaded from MemoryCard, and runs
 * the feeding flow. FeedTamagotchi checks that the pet is awake and not busy, logs an analytics
 * event, and starts the FEED action with the food's attribute modifier. It then shows the plate
 * and food sprite, takes one unit from the fridge through UpdateMyFoodList, which writes the list
 * back to MemoryCard, and starts ChangeAnim to reset the plates after a delay. Lookups scan their
 * list in order and return null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class KitchenFoodManager : MonoBehaviour {
	#region Singleton
	/// <summary>
	/// Set by the first instance to wake; later copies destroy themselves, so other scripts reach
	/// the lists through this field.
	/// </summary>
	public static KitchenFoodManager instance;
	#endregion

	public List<FridgeFood> tamagotchiMyFoodList;
	public List<FoodDetails> tamagotchiAllFoodList;	

	[Serializable]
	public class FoodReference {
		public FoodIdentifier identifier;
		public Sprite foodImage;
	}
	public List<FoodReference> foodReferences;

	
	public GameObject emptyFoodPlate;
	public GameObject fullFoodPlate;
	public GameObject foodBeingEaten;
	/// <summary>
	/// Seconds ChangeAnim waits before it restores the empty plate and hides the food.
	/// </summary>
	float timeToChangeToHappy = 3.9f;
	
    void Awake()
	{
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;

			// Loads saved data only if it is not loaded yet, so both lists below come from
			// storage.
			if (!MemoryCard.IsLoaded) {
				MemoryCard.Load ();
			}
			this.tamagotchiAllFoodList = MemoryCard.GetAllFood ();
		
			this.tamagotchiMyFoodList = MemoryCard.GetFridge ();

		}
	}

	public FoodDetails GetFoodParametersFromAllFood (FoodIdentifier foodIdent)
	{
		foreach (FoodDetails f in tamagotchiAllFoodList) {

			if(f.foodIdentifier == foodIdent){
				return f;
			}
		}
		return null; 
	}

	public FridgeFood GetFoodParametersFromMyFood (FoodIdentifier foodIdent)
	{
		foreach (FridgeFood f in tamagotchiMyFoodList) {
			
			if(f.identifier == foodIdent){
				return f;
			}
		}
		return null; 
	}


	public void UpdateMyFoodList(FoodIdentifier foodIdent, int quantity)
	{  
		FridgeFood food = GetFridgeFood (foodIdent);

		if (food != null) {
			// Taking one unit of an item with quantity 1 removes the entry instead of keeping a
			// zero. Any other delta is added, including negative deltas larger than one. Example:
			// quantity 3 with delta -1 gives 2.
			if (food.quantity <= 1 && quantity == -1) {
				tamagotchiMyFoodList.Remove (food);
			} else {
				food.quantity += quantity;
			}
		} else {
			// An identifier that is not in the fridge becomes a new entry whose quantity is the
			// delta.
			FridgeFood newFood = new FridgeFood();
			newFood.identifier = foodIdent;
			newFood.quantity = quantity;
			tamagotchiMyFoodList.Add (newFood);
		}
		
		// Clamps an existing entry to 0..maxQuantity from its catalog entry, so the identifier
		// must be in the catalog. Example: quantity 9 plus 3 with max 10 gives 12, clamped to 10.
		if (food != null) {
			food.quantity = Mathf.Clamp (
				food.quantity,
				0, 
				GetFoodParametersFromAllFood (food.identifier).maxQuantity
			);
		}
		
		MemoryCard.SetFridge (tamagotchiMyFoodList);
	}

	public FridgeFood GetFridgeFood (FoodIdentifier ident)
	{
		for (int i = 0; i < tamagotchiMyFoodList.Count; i++) {

			FridgeFood foodAux = tamagotchiMyFoodList [i];
			if (foodAux.identifier == ident) {
				return foodAux;
			}
			
		}
		return null;
	}

	public void FeedTamagotchi(FoodIdentifier food)
	{
		// Returns early while asleep or busy, so no stock is used and no event is logged.
		if (!GameActionsController.instance.IsAwake(true) || TamagotchiController.instance.tamagotchiBehaviour.isBusy) {
			return;
		}
		FoodDetails foodDetails = GetFoodParametersFromAllFood (food);

		// The analytics path prefix depends on whether the tutorial is finished; the food's
		// display name has its special letters stripped.
		if (TutorialMasterManager.IsEnded) {
			AnalyticsController.static_LogEvent("/cozinha/geladeira/" + StringPlus.ClearSpecialLetters(foodDetails.m_nameDisplay), "comida");
		} else {
			AnalyticsController.static_LogEvent("/tutorial/cozinha/geladeira/" + StringPlus.ClearSpecialLetters(foodDetails.m_nameDisplay), "comida");
		}

		GameActionsController.instance.SimpleAction (ExecutableActions.FEED);

		TamagotchiController.instance.myCurrentAction.attributesModifier = foodDetails.attributesModifier;

		if(foodBeingEaten) {
			foodBeingEaten.SetActive(true);
			foodBeingEaten.GetComponent<SpriteRenderer>().sprite = GetFoodSprite(food);
		}

		// FOOD shows the full plate and the FEED animation; any other type plays DRINK and leaves
		// the plates alone.
		if (foodDetails.foodType == FoodType.FOOD) {
			if(emptyFoodPlate) emptyFoodPlate.SetActive(false);
			if(fullFoodPlate) fullFoodPlate.SetActive(true);
			TamagotchiController.instance.SetAnimationState (TamagotchiController.TamagotchiAnimationState.FEED);	
		} else {
			TamagotchiController.instance.SetAnimationState(TamagotchiController.TamagotchiAnimationState.DRINK);	
		}
		UpdateMyFoodList (foodDetails.foodIdentifier, -1);

		InterfaceController.instance.Close ();

		// Stopping first restarts the delay on repeated feeds, so an earlier timer cannot reset
		// the plates mid-meal.
		StopCoroutine("ChangeAnim");
		StartCoroutine("ChangeAnim");


	}

	IEnumerator ChangeAnim () {
		yield return new WaitForSeconds(timeToChangeToHappy);
		if(emptyFoodPlate) emptyFoodPlate.SetActive(true);
		if(foodBeingEaten) foodBeingEaten.SetActive(false);
		if(fullFoodPlate) fullFoodPlate.SetActive(false);
	}

	public Sprite GetFoodSprite (FoodIdentifier foodIdentifier)
	{
		foreach (FoodReference foodRef in foodReferences) {
			if (foodRef.identifier == foodIdentifier) {
				return foodRef.foodImage;
			}
		}
		return null;
	}
}
