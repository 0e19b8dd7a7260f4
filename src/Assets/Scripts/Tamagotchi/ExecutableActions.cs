// The actions that buttons and data name. Saved as an int: the order is the save format.
public enum ExecutableActions
{
	SLEEP,
	BRUSHTEETH,
	SHOWER,
	FEED,
	CALL,
	ADVENTURE,
	SPELL,
	BROOMGAME,
	JOKENPOGAME,
	SPELLMEMORYGAME,
	SPELLREFLECTIONGAME,
	WHACKAMOUSEGAME,
	HOPPINGGAME
}
