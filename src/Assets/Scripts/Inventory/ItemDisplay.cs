/*
 * One inventory slot that holds its item, sprite renderer and quantity label. Inventory sets
 * myItem and the sprite and then calls UpdateDisplay; ClearDisplay blanks the slot.
 */
using UnityEngine;

public class ItemDisplay : MonoBehaviour
{
	public TamagotchiItem myItem;
	public SpriteRenderer myRenderer;
	public GameObject textDisplay;

	public void SetDisplay(TamagotchiItem item, Sprite itemSprite, int quantity)
	{
		myRenderer.enabled = true;
		myItem = item;
		myRenderer.sprite = itemSprite;

		textDisplay.SetActive(true);
		textDisplay.GetComponentInChildren<TextMesh>().text = quantity.ToString();
	}

	public void UpdateDisplay()
	{
		// With no item the label is left as it is.
		if (myItem == null) return;
		
		textDisplay.SetActive(true);
		TextMesh textMesh = textDisplay.GetComponentInChildren<TextMesh>();
		if (textMesh != null)
			textMesh.text = myItem.quantity.ToString();
	}

	public void ClearDisplay()
	{
		// Without a renderer nothing is cleared, including the label.
		if (myRenderer)
		{
			myRenderer.sprite = null;
			myRenderer.enabled = false;
			textDisplay.SetActive(false);
		}
	}
}
