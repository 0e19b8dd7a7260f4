using System;
using UnityEngine;

/// <summary>
/// This class holds details about a food.
/// </summary>
[Serializable]
public class FoodDetails
{
	/// <summary>
	/// Serializable so it is edited inline in the inspector and saved with the object that owns it.
	/// </summary>
	public AttributesModifier attributesModifier;
	[Multiline] public string foodName;
	public FoodIdentifier foodIdentifier;
	public FoodType foodType;
	public FoodSpot foodSpot;
	public float autoReplenishTime;
	public float currentReplenishTime;
	public int autoReplenishQuantity;
	public int maxReplenishQuantity;
	public int maxQuantity; //if == 0, none food --> TEXT: 0/x visible on the refrigerator

	/// <summary>
	/// Fields from here on are shown under a STORE SETTINGS header in the inspector.
	/// </summary>
	[Header("STORE SETTINGS")]
	public bool isAvailable = true;
	
	public string m_nameDisplay;
	[Multiline] public string m_description;
	public int m_cost;
	public Sprite m_storeThumb;
}
