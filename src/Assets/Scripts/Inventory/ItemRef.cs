/*
 * An inspector-edited entry for one item type: its sprites, dye colour, the method named for use,
 * wand info and store fields. Inventory looks entries up by myType.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemRef
{
	public Color colorRef = Color.white;
	public TamagotchiItem.ItemType myType;
	public Sprite mySprite;
	public Sprite viewGameSprite;
	public Sprite viewGameSpriteLight;
	public string methodName;
	public bool isUnique;
	
	public string wandInfo;

	[Header("STORE SETTINGS")]
	public bool isAvailable = true;
	
	public string m_nameDisplay;
	[Multiline] public string m_nameDescription;
	[Multiline] public string m_description;
	public int m_cost;
	public Sprite m_storeThumb;
}
