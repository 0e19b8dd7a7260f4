/*
 * Owns the list of active pets and the two scene objects, one per pet type, that show them. In the
 * Garden scene, Start loads saved PetEntityData from MemoryCard, activates and fills the matching
 * objects, and applies pending attribute changes. A static modifier collects deltas from
 * UpdatePetAttributes at any time. UpdatePetStats adds that modifier to every pet and then clears
 * it, so changes made outside the Garden wait until it runs there. AddPet removes any pet of the
 * same type first, keeping one pet per type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetManager : MonoBehaviour {
	#region Singleton
	public static PetManager instance;

	public void Awake() {
		if (instance == null) 
		{
			instance = this;
		}
		else
		{
			// When a second manager wakes, the existing instance re-applies its pet list to its
			// pet objects before the newcomer is destroyed.
			instance.PetInstantiation();
			Destroy (gameObject);
		}
	}
	#endregion

	public List<PetEntity> pets;
	public GameObject owl;
	public GameObject geographer;
	public int petLimit = 2;
	public PetConfiguration configPopup;

	public void Start() {
		if (Application.loadedLevelName == "Garden") {
			ImportAllData(MemoryCard.GetPets());
			foreach (PetEntity pet in pets) {
				if (pet.type == PetEntity.PetType.OWL) {
					owl.SetActive(true);
					owl.GetComponent<PetEntity>().SetPet(pet);
					owl.GetComponent<PetEntity>().petManager = PetManager.instance;
				}
				if (pet.type == PetEntity.PetType.GEOGRAPHER) {
					geographer.SetActive(true);
					geographer.GetComponent<PetEntity>().SetPet(pet);
					geographer.GetComponent<PetEntity>().petManager = PetManager.instance;
				}
			}

			// Applies any modifier that built up while the Garden was not loaded.
			UpdatePetStats();
		}

	}

	public void PetInstantiation() {
		// Acts only in the Garden and only when pets are already registered.
		if(pets.Count > 0 && Application.loadedLevelName == "Garden") {
			foreach (PetEntity pet in pets) {
				if (pet.type == PetEntity.PetType.OWL) {
					owl.SetActive(true);
					owl.GetComponent<PetEntity>().SetPet(pet);
					owl.GetComponent<PetEntity>().petManager = PetManager.instance;
				}
				if (pet.type == PetEntity.PetType.GEOGRAPHER) {
					geographer.SetActive(true);
					geographer.GetComponent<PetEntity>().SetPet(pet);
					geographer.GetComponent<PetEntity>().petManager = PetManager.instance;
				}
			}
		}
	}

	public void AddPet(PetEntity.PetEntityData petData) {
		PetEntity tempPetToDestroy = null;
		// Finds the last pet of the same type; removing it before adding keeps the list at one pet
		// per type.
		foreach (PetEntity pet in pets) {
			if (pet.type == petData.type) {
				tempPetToDestroy = pet;
			}
		}

		if (tempPetToDestroy != null) {
			RemovePet(tempPetToDestroy);
		}

		if (petData.type == PetEntity.PetType.OWL) {
			owl.SetActive(true);
			owl.GetComponent<PetEntity>().ImportData(petData);
			owl.GetComponent<PetEntity>().petManager = PetManager.instance;
			pets.Add(owl.GetComponent<PetEntity>());
		}
		if (petData.type == PetEntity.PetType.GEOGRAPHER) {
			geographer.SetActive(true);
			geographer.GetComponent<PetEntity>().ImportData(petData);
			geographer.GetComponent<PetEntity>().petManager = PetManager.instance;
			pets.Add(geographer.GetComponent<PetEntity>());
		}
	}

	public void RemovePet(PetEntity petToRemove) {
		// A null argument is ignored; otherwise the object for that type is hidden and the entry
		// is dropped from the list.
		if (petToRemove != null) {
			if (petToRemove.type == PetEntity.PetType.OWL) {
				owl.SetActive(false);
			}
			if (petToRemove.type == PetEntity.PetType.GEOGRAPHER) {
				geographer.SetActive(false);
			}
			pets.Remove(petToRemove);
		}
	}

	public List<PetEntity.PetEntityData> ExtractAllData() {
		List<PetEntity.PetEntityData> listDataToReturn = new List<PetEntity.PetEntityData>();
		foreach (PetEntity pet in pets) {
			listDataToReturn.Add(pet.ExtractData());
		}
		return listDataToReturn;
	}

	/// <summary>
	/// Appends to pets without clearing it; each entry is written into the object for its type, and
	/// that object's component is added to the list.
	/// </summary>
	public void ImportAllData(List<PetEntity.PetEntityData> importedData) {
		foreach (PetEntity.PetEntityData data in importedData) {
			if (data.type == PetEntity.PetType.OWL) {
				owl.SetActive(true);
				owl.GetComponent<PetEntity>().ImportData(data);
				owl.GetComponent<PetEntity>().petManager = PetManager.instance;
				pets.Add(owl.GetComponent<PetEntity>());
			}
			if (data.type == PetEntity.PetType.GEOGRAPHER) {
				geographer.SetActive(true);
				geographer.GetComponent<PetEntity>().ImportData(data);
				geographer.GetComponent<PetEntity>().petManager = PetManager.instance;
 				pets.Add(geographer.GetComponent<PetEntity>());
			}
		}
	}

	/// <summary>
	/// Static, so it is shared across scenes and instances; it holds deltas not yet applied to any
	/// pet.
	/// </summary>
	public static PetEntity.Attributes petAttributesModifier = new PetEntity.Attributes();
	public void UpdatePetStats () {
		if (petAttributesModifier != null) {
			foreach (PetEntity pet in pets) {
				pet.attributes.health += petAttributesModifier.health;
				pet.attributes.happiness += petAttributesModifier.happiness;
				pet.attributes.hunger += petAttributesModifier.hunger;
				pet.UpdateAttributes();
			}
			petAttributesModifier.ClearAttributes();
		}
	}

	/// <summary>
	/// Maps energy to health, happiness to happiness and mana to hunger. Example: energy +5 and
	/// mana -2 add 5 to pending health and -2 to pending hunger. In the Garden they are applied at
	/// once; elsewhere they stay pending.
	/// </summary>
	public static void UpdatePetAttributes (AttributesModifier modifier) {
		petAttributesModifier.health += modifier.energyModifier;
		petAttributesModifier.happiness += modifier.happinessModifier;
		petAttributesModifier.hunger += modifier.manaModifier;
		if (instance != null && Application.loadedLevelName == "Garden") {
			instance.UpdatePetStats();
		}
	}

	/// <summary>
	/// Reads instance without a null check, so a manager must exist; returns true when any listed
	/// pet has the given type.
	/// </summary>
	public static bool CheckPet(PetEntity.PetType type) {
		bool hasPet = false;
		foreach (PetEntity pet in instance.pets) {
			if (pet.type == type) {
				hasPet = true;
			}
		}
		return hasPet;
	}

	public void ConfigurationPopup(PetEntity.PetType type) {
		// Opens the configuration popup for the given type only in the Garden.
		if (instance != null && Application.loadedLevelName == "Garden") {
			configPopup.type = type;		
			configPopup.gameObject.SetActive(true);
		}
	}
}
