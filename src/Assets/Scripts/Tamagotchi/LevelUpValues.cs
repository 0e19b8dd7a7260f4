/*
 * Serializable record of the attribute change, items and experience cap for one level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelUpValues {
	public AttributesModifier attributes = null;
	public List<TamagotchiItem> itens = null;
	public float maxExperience = 100f;
}
