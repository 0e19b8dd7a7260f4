/*
 * Each public method names a popup prefab and passes Open its text, prize sprite, animation and
 * confirm action; Open loads and instantiates the prefab, fills in the parts it finds and opens
 * its ConfirmPopupBehaviour.
 */
using UnityEngine;
using UnityEngine.Events;

// The adventure's popups, made like PopupDatabase's: a prefab under Resources "Popups/<name>" with a
// ConfirmPopupBehaviour, the prize's sprite and animation shown on it, its confirm answered by the adventure.
public static class Popup
{
	public static void AdventureBattle(string announce, bool isTutorial)
	{
		// The battle popup gets no confirm action.
		Open("AdventureBattle", announce, null, null, null);
	}

	public static void AdventureItem(string description, Sprite sprite, AnimationClip animation)
	{
		Open("AdventureItem", description, sprite, animation, () => AdventureManager.instance.CloseItemPopup());
	}

	public static void AdventureNoItem()
	{
		Open("AdventureNoItem", null, null, null, () => AdventureManager.instance.CloseItemPopup());
	}

	public static void AdventureBattleItem(string description, Sprite sprite, AnimationClip animation)
	{
		// The game-over object is found when the popup opens, and confirming gives the item
		// through it.
		AdventureGameOver gameOver = Object.FindObjectOfType<AdventureGameOver>();
		Open("AdventureBattleItem", description, sprite, animation, () => gameOver.GiveItem());
	}

	private static void Open(string name, string message, Sprite sprite, AnimationClip animation, UnityAction confirmCallback)
	{
		GameObject prefab = Resources.Load<GameObject>("Popups/" + name);
		// With no prefab of that name, nothing opens.
		if (prefab == null)
			return;

		GameObject popup = (GameObject)Object.Instantiate(prefab);
		SpriteRenderer itemRenderer = popup.GetComponentInChildren<SpriteRenderer>();
		// A sprite or animation is applied only when the prefab has that part and one was passed.
		if (itemRenderer != null && sprite != null)
			itemRenderer.sprite = sprite;
		Animation itemAnimation = popup.GetComponentInChildren<Animation>();
		if (itemAnimation != null && animation != null)
		{
			itemAnimation.clip = animation;
			itemAnimation.Play();
		}

		ConfirmPopupBehaviour behaviour = popup.GetComponent<ConfirmPopupBehaviour>();
		// A null message keeps the text the prefab already shows.
		behaviour.Open(message ?? behaviour.textMessage.text, confirmCallback);
	}
}
