/*
 * Holds a pet's name, type, health, happiness and hunger, and copies them to and from the
 * serializable PetEntityData that PetManager saves and restores. ExtractData, ImportData and
 * SetPet assign the Attributes object by reference, so the source and the target share one
 * instance.
 */
using System;
using UnityEngine;

public class PetEntity : MonoBehaviour {
	public PetManager petManager;
	public enum PetType {
		OWL,
		GEOGRAPHER
	}
	/// <summary>
	/// Values are serialized through private backing fields; the max fields are the upper bounds
	/// passed to Mathf.Clamp in UpdateAttributes.
	/// </summary>
	[Serializable]
	public class Attributes {
		[SerializeField] float _health;
		[SerializeField] float _happiness;
		[SerializeField] float _hunger;
		public float maxHealth = 0.0f;
		public float maxHappiness = 0.0f;
		public float maxHunger = 0.0f;
		public float health {
			get {
				return _health;
			}
			set {
				_health = value;
			}
		}
		
		public float happiness {
			get {
				return _happiness;
			}
			set { 
				_happiness = value;
			}
		}
		public float hunger {
			get {
				return _hunger;
			}
			set {
				_hunger = value;
			}
		}

		/// <summary>
		/// Zeroes the three values and leaves the maximums; PetManager uses this to empty its
		/// pending modifier.
		/// </summary>
		public void ClearAttributes() {
			health = 0f;
			happiness = 0f;
			hunger = 0f;
		}
	}
	
	public Attributes attributes;
	[Serializable]
	public class PetEntityData {
		public string name;
		public PetEntity.Attributes attributes;
		public PetEntity.PetType type;

		/// <summary>
		/// Starts each record with its own Attributes object, so a new record never holds a null
		/// attributes field.
		/// </summary>
		public PetEntityData() {
			attributes = new PetEntity.Attributes();
		}
	}
	public string name;
	public PetEntity.PetType type;

	/// <summary>
	/// Picks up the manager singleton, which PetManager also assigns directly whenever it activates
	/// a pet.
	/// </summary>
	public void Start () {
		petManager = PetManager.instance;
	}

	public PetEntityData ExtractData() {
		PetEntityData data = new PetEntityData();

		data.name			= name;
		data.attributes		= attributes;
		data.type			= type;
		
		return data;
	}

	public void ImportData(PetEntityData dataToImport) {
		name 			= dataToImport.name;
		attributes 		= dataToImport.attributes;
		type			= dataToImport.type;
	}

	public void SetPet(PetEntity myPet) {
		attributes = myPet.attributes;
		name = myPet.name;
		type = myPet.type;
	}

	public void UpdateAttributes() {
		Mathf.Clamp(attributes.health, 0f, attributes.maxHealth);
		Mathf.Clamp(attributes.happiness, 0f, attributes.maxHappiness);
		Mathf.Clamp(attributes.hunger, 0f, attributes.maxHunger);
	}

	public void OnMouseUpAsButton () {
	}
}
