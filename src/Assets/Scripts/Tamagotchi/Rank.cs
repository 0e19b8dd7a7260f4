// The apprentice's ranks, lowest first: a requirement is met by its rank or a higher one.
public enum Rank
{
	APPRENTICE,
	ADEPT,
	WIZARD,
	ARCHWIZARD
}
