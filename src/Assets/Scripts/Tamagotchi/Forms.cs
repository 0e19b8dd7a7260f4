// The apprentice's form; ANY, in a requirement, takes every form. Saved as an int: the order is the save format.
public enum Forms
{
	HUMAN,
	MOUSE,
	BUNNY,
	BAT,
	ANY
}
