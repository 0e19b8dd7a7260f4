using UnityEngine;

// A piece of the scenario that shows the item in use of its kind, such as the cushion in use; the backpack calls
// delegate_UpdateCustomDelegate when the item in use changes.
public class ScenarioCustomItemBehaviour : MonoBehaviour
{
	public static System.Action delegate_UpdateCustomDelegate;

	// Part of the ItemType names of the kind shown, as TamagotchiController.GetUsingItemOf takes it.
	public string itemKind = "pad";
	public bool lightVersion;

	private SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void OnEnable()
	{
		delegate_UpdateCustomDelegate += UpdateCustom;
		UpdateCustom();
	}

	void OnDisable()
	{
		delegate_UpdateCustomDelegate -= UpdateCustom;
	}

	void UpdateCustom()
	{
		if (TamagotchiController.instance == null || Inventory.instance == null)
			return;

		TamagotchiItem.ItemType inUse = TamagotchiController.instance.GetUsingItemOf(itemKind);
		if (inUse == TamagotchiItem.ItemType.NULL)
			return;

		ItemRef item = Inventory.instance.GetItemRef(inUse);
		spriteRenderer.sprite = lightVersion ? item.viewGameSpriteLight : item.viewGameSprite;
	}
}
