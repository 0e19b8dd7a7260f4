/*
 * Pairs a food identifier with a count.
 */
using System;
using UnityEngine;

[Serializable]
public class FridgeFood {
	public FoodIdentifier identifier;
	public int quantity;
}
