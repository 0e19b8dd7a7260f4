/*
 * Serializable inventory entry that pairs an item kind with a count and an in-use flag. ItemType
 * numbers its kinds upward from 0, and the trailing comments repeat each implicit value.
 */
using UnityEngine;

[System.Serializable]
public class TamagotchiItem 
{	
	// Definição dos tipos de itens
	public enum ItemType
	{
		COINS_BRONZE = 0,   // 	0	
		HAIR_DYE_ORANGE,    // 	1
		HAIR_DYE_BROWN,		// 	2
		HAIR_DYE_BLACK,		// 	3
		HAIR_DYE_YELLOW,	// 	4
		HAIR_DYE_BLUE,		// 	5
		HAIR_DYE_RED,		// 	6
		HAIR_DYE_FULL,		// 	7
		SKIN_DYE_1,			// 	8
		SKIN_DYE_2,			// 	9
		SKIN_DYE_3,			// 	10
		SKIN_DYE_4,			// 	11
		SKIN_DYE_5,			// 	12
		SKIN_DYE_6,			// 	13
		SKIN_DYE_FULL,		// 	14
		SHIRT_DYE_ORANGE,	// 	15
		SHIRT_DYE_GREEN,	// 	16	
		SHIRT_DYE_RED,		// 	17
		SHIRT_DYE_FULL,		// 	18
		RESTORE,			// 	19
		PAD_YELLOW,			// 	20	
		PAD_RED,			// 	21
		PAD_CAT,			// 	22
		WAND_MOON,			// 	23
		WAND_GOLD,			// 	24
		WAND_WOOD,			// 	25
		PAD_BLUE,			// 	26
		WAND_STAR_SILVER,	// 	27
		WAND_SUN_GOLD,		// 	28
		XP_HALF_UP,			// 	29
		XP_LEVEL_UP,		// 	30
		COINS_SILVER,		// 	31
		COINS_GOLD,			// 	32
		WAND_MAGNIFIER,		//	33
		
		/// <summary>
		/// NULL sits at -1, below every numbered kind, so it never collides with a real item value.
		/// </summary>
		NULL = -1
	}

	public int quantity;
	public ItemType myType;
	public bool isUsing;
}
