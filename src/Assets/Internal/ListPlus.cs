using System.Collections.Generic;

public static class ListPlus
{
	// One element at random, on lists and arrays alike.
	public static T PickRandomOne<T>(this IList<T> list)
	{
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	// Up to count different elements at random, in the order they are picked.
	public static List<T> PickSomeRandomly<T>(this List<T> list, int count)
	{
		List<T> left = new List<T>(list);
		List<T> picked = new List<T>();
		// Stops once the copy runs out, so a count at or above the list size returns every element
		// in random order.
		while (picked.Count < count && left.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, left.Count);
			picked.Add(left[index]);
			left.RemoveAt(index);
		}
		return picked;
	}
}
