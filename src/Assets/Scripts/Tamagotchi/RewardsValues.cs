/*
 * Serializable records: items granted at a level, and a rank's male name, female name and minimum
 * level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelUpItems{
	public int levelToUnlock;
	public List<TamagotchiItem> itemsToGive;
}

[Serializable]
public class RankUpValues {
	public Rank rank;
	public string maleName;
	public string femaleName;
	public float minLevel = 100f;
}
