using System;
using UnityEngine;

// The fridge's screen (InterfaceController.Frezeer): a button for each food, with its quantity in the fridge out of its
// maximum; a tap on a food in the fridge feeds it to the apprentice (KitchenFoodManager.FeedTamagotchi).
public class FridgeScreen : MonoBehaviour
{
	public GameObject foodButtonPrefab;
	public Transform buttonsStartPosition;
	public float widthOffset = 1.5f;

	void Start()
	{
		KitchenFoodManager kitchen = KitchenFoodManager.instance;
		for (int i = 0; i < kitchen.tamagotchiAllFoodList.Count; i++)
		{
			FoodDetails food = kitchen.tamagotchiAllFoodList[i];
			FridgeFood inFridge = kitchen.GetFridgeFood(food.foodIdentifier);
			int quantity = inFridge != null ? inFridge.quantity : 0;

			GameObject button = (GameObject)Instantiate(foodButtonPrefab, buttonsStartPosition.position + Vector3.right * widthOffset * i, Quaternion.identity);
			button.name = food.foodIdentifier.ToString();
			button.transform.parent = transform;
			button.GetComponent<SpriteRenderer>().sprite = kitchen.GetFoodSprite(food.foodIdentifier);
			button.GetComponentInChildren<TextMesh>().text = quantity + "/" + food.maxQuantity;

			SpriteButton feed = button.GetComponent<SpriteButton>();
			feed.targetObject = gameObject;
			feed.messageName = "Feed";
			feed.sendGameObject = true;
			feed.enabled = quantity > 0;
		}
		Destroy(foodButtonPrefab);
	}

	void Feed(GameObject foodButton)
	{
		KitchenFoodManager.instance.FeedTamagotchi((FoodIdentifier)Enum.Parse(typeof(FoodIdentifier), foodButton.name));
	}
}
