/*
 * Serializable data classes that describe tamagotchi actions in the Inspector: attribute
 * modifiers, requirements and costs, time-of-day and calendar values, and three action kinds
 * derived from TamagotchiAction. They hold no logic. Whatever reads them decides how modifiers,
 * cooldowns and intervals are applied.
 */
using System;
using UnityEngine;

[Serializable]
public class AttributesModifier
{
	public float energyModifier;
	public float manaModifier;
	public float hygieneModifier;
	public float happinessModifier;
	public float experienceModifier;
}

[Serializable]
public class AttributesRequired
{
	public float energy;
	public float mana;
	public float hygiene;
	public float happiness;
	public float level;
	public Rank rank;
	public int coins;
	public Forms form = Forms.ANY;
	public Forms form2 = Forms.ANY;
}

[Serializable]
public class HourTime
{
	/// <summary>
	/// Range attributes only limit the Inspector sliders. Values assigned from code are not
	/// clamped.
	/// </summary>
	[Range(0, 23)] public int hour;
	[Range(0, 59)] public int minutes;
	[Range(0, 59)] public int seconds;
}

[Serializable]
public class EditorDateTime
{
	[Range(1, 31)]
	public int day;
	[Range(1,12)]
	public int month;
	[Range(2015,2065)]
	public int year;
	public HourTime hour;
}

[Serializable]
public class EditorSpanTime
{
	[Range(0, 100)]
	public int days;
	public HourTime hour;
}

[Serializable]
public class TamagotchiAction
{
	public AttributesModifier petAttributesModifier;
	public AttributesModifier attributesModifier;
}

[Serializable]
public class TamagotchiSimpleAction : TamagotchiAction
{
	public AttributesRequired attributesRequired;
	public AttributesRequired attributesCost;
	public ExecutableActions action;
	public TamagotchiController.TamagotchiAnimationState animationToExecute;
	public float actionTime;
	public float transformedTime;
	public float cooldown;
	public float currentCooldown;
	public string actionTag;
}


[Serializable]
public class TamagotchiAutomaticAction : TamagotchiAction
{
	public float timeInterval = 20.0f;
	/// <summary>
	/// An internal field is not serialized by Unity, so currentTime is not saved with the asset and
	/// starts at zero on each new instance. timeInterval defaults to 20.
	/// </summary>
	internal float currentTime;
}

[Serializable]
public class ForcedAction : TamagotchiSimpleAction
{
	public HourTime startTime;
	public HourTime endTime;
	public bool executeAndDie;
	public bool enable;
}
