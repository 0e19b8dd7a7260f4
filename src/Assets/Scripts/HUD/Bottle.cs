// The HUD's attribute bottles.
public enum Bottle
{
	ENERGY,
	HYGIENE,
	MANA,
	HAPPINESS
}
