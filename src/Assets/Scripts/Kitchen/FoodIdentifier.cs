// The foods and drinks of the fridge. Saved as an int: the order is the save format.
public enum FoodIdentifier
{
	CONJUREDFOOD,
	CONJUREDDRINK
}

// Food is eaten, anything else is drunk.
public enum FoodType
{
	FOOD,
	DRINK
}

// Where a food stands.
public enum FoodSpot
{
	FRIDGE
}
