/*
 * Holds the tamagotchi's level, rank, coins and five stats with their maximums, serialized through
 * private backing fields. Each property setter stores the value and then refreshes the matching
 * HUD element if the HUD singleton exists. The energy, mana, hygiene and happiness setters also
 * ask TamagotchiController to pick the idle animation. Setters store values unchecked, and the max
 * fields are not applied here.
 */
using System;
using UnityEngine;

[Serializable]
public class TamagotchiAttributes {

	public float maxEnergy = 100f;
	public float maxMana = 100f;
	public float maxHygiene = 100f;
	public float maxHappiness = 100f;
	public float maxExperience = 100f;

	/// <summary>
	/// Rank is a plain field, so changing it refreshes no HUD element, unlike level and coins.
	/// </summary>
	[SerializeField] private int _level;
	public Rank rank;
	[SerializeField] private int _totalCoins;

	[SerializeField] private float _energy;
	[SerializeField] private float _mana;
	[SerializeField] private float _hygiene;
	[SerializeField] private float _happiness;
	[SerializeField] private float _experience;


	public int level {
		get {
			return _level;
		}
		set {
			_level = value;
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateLevelHUD ();
			}
		}
	}
	
	public int totalCoins {
		get {
			return _totalCoins;
		}
		set {
			_totalCoins = value;
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateCoinsHUD ();
			}
		}
	}
	

	public float energy {
		get {
			return _energy;
		}
		set {
			_energy = value;
			// The null checks let these values be set in scenes where either singleton is absent.
			if (TamagotchiController.instance != null) {
				TamagotchiController.instance.SetCorrectIdleAnimation ();
			}
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateEnergyHUD ();
			}
		}
	}

	public float mana {
		get {
			return _mana;
		}
		set {
			_mana = value;
			if (TamagotchiController.instance != null) {
				TamagotchiController.instance.SetCorrectIdleAnimation ();
			} 
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateManaHUD ();
			}
		}
	}
	

	public float hygiene {
		get {
			return _hygiene;
		}
		set {
			_hygiene = value;
			if (TamagotchiController.instance != null) {
				TamagotchiController.instance.SetCorrectIdleAnimation ();
			} 
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateHygieneHUD ();
			}
		}
	}
	

	public float happiness {
		get {
			return _happiness;
		}
		set {
			_happiness = value;
			if (TamagotchiController.instance != null) {
				TamagotchiController.instance.SetCorrectIdleAnimation ();
			} 
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateHappinessHUD ();
			}
		}
	}

	/// <summary>
	/// Experience refreshes only its HUD element and does not change the idle animation.
	/// </summary>
	public float experience {
		get {
			return _experience;
		}
		set {
			_experience = value;
			if (TamagotchiHUDController.instance != null) {
				TamagotchiHUDController.instance.UpdateExperienceHUD ();
			}
		}
	}

}
