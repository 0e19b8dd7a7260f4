// Why a purchase can't be made: NONE it can, MAX the most has been reached, INSUF the coins are insufficient.
public enum ErrorCode
{
	NONE,
	MAX,
	INSUF
}
