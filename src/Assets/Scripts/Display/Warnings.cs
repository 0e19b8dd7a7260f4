// The low-attribute warnings shown over the apprentice.
public enum Warnings
{
	ENERGY,
	HAPPINESS,
	HIGYENE,
	MANA
}
