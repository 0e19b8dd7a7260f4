/*
 * Serializable, inspector-edited description of a notification that unlocks items or foods. The
 * clock type tells callers which activation getter applies: a fixed date built from
 * dateOfActivation, or a delay built from timeTilActivation. The getters return the stored message
 * and lists directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemNotificationInfo
{
	public enum ItemNotifType
	{
		ITEM,
		FOOD
	}
	
	public enum ItemNotifTimeType
	{
		DATE,
		TIMESPAN
	}
	
	[SerializeField]
	private ItemNotifType myType;
	
	[SerializeField]
	private ItemNotifTimeType clockType;
	
	[SerializeField]
	private string notificationMessage;
	
	[SerializeField]
	private List<TamagotchiItem.ItemType> itemIds;
	
	[SerializeField]
	private List<FoodIdentifier> foodIds;
	
	[SerializeField]
	private EditorDateTime dateOfActivation;
	
	[SerializeField]
	private EditorSpanTime timeTilActivation;
	
	/// <summary>
	/// Rebuilt on every read from days plus the hour, minutes and seconds fields; e.g. days 1, hour
	/// 2, minutes 30, seconds 0 gives 1.02:30:00.
	/// </summary>
	private TimeSpan timeToActivate
	{
		get {return new TimeSpan(timeTilActivation.days, timeTilActivation.hour.hour, timeTilActivation.hour.minutes, timeTilActivation.hour.seconds);}
	}
	
	private DateTime dayToActivate
	{
		// The DateTime constructor throws if any field is out of range, such as month 0.
		get {return new DateTime(dateOfActivation.year, dateOfActivation.month, dateOfActivation.day, dateOfActivation.hour.hour, dateOfActivation.hour.minutes, dateOfActivation.hour.seconds);}
	}
	
	public ItemNotifTimeType GetClockType()
	{
		return clockType;
	}
	
	public DateTime GetActivationDay()
	{
		return dayToActivate;
	}
	
	public TimeSpan GetTimeToActivate()
	{
		return timeToActivate;
	}
	
	public string GetNotificationMessage()
	{
		return notificationMessage;
	}
	
	public List<TamagotchiItem.ItemType> GetItemToUnlock()
	{
		return itemIds;
	}
	
	public List<FoodIdentifier> GetFoodToUnlock()
	{
		return foodIds;
	}
}
