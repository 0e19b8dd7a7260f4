// A prize of a weighted draw: it is won when the draw falls below its chanceRange and above the one before.
public class PrizeWeight
{
	public PrizeItem item;
	public int chanceRange;
}
