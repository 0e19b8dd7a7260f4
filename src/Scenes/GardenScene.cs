/*
 * Builds the garden on top of the shared home from MainRoomScene.Home: a PetManager with an
 * inactive owl and geographer, and the popup that shows a pet's image and takes its name. The
 * popup's Yes and No buttons sit under its warning text and send their messages to the popup. The
 * name input sends messages to itself, and the whole popup starts inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GardenScene
{
	public static void Build()
	{
		MainRoomScene.Home();
		// The pets of the garden, shown when owned, and the popup that names a new one.
		var pets = Scenes.Object("PetManager").AddComponent<PetManager>();
		pets.owl = Pet("Owl", PetEntity.PetType.OWL);
		pets.geographer = Pet("Geographer", PetEntity.PetType.GEOGRAPHER);
		var config = Scenes.Sprite("PetConfiguration", null, "popup_pet").gameObject.AddComponent<PetConfiguration>();
		pets.configPopup = config;
		// The images are listed owl first, then geographer, the same order in which the pets are
		// assigned above.
		config.petImages = new List<Sprite> { Scenes.Sprite("coruja"), Scenes.Sprite("geografo") };
		config.petDisplay = Scenes.Sprite("Pet", config.transform);
		config.warning = Scenes.Inactive(Scenes.Text("Warning", config.transform, "Você já tem um bicho desse. Trocar pelo novo?").gameObject);
		Scenes.SpriteButton("Yes", config.warning.transform, config.gameObject, "WarningConfirmation");
		Scenes.SpriteButton("No", config.warning.transform, config.gameObject, "WarningDecline");
		var input = Scenes.SpriteButton("NameInput", config.transform, null, "OpenKeyboard").gameObject.AddComponent<TextInput>();
		// The target is set after the TextInput is added. The button was created with a null
		// target, and OpenKeyboard must reach the object that now carries the TextInput.
		input.GetComponent<SpriteButton>().targetObject = input.gameObject;
		input.config = config;
		input.display = Scenes.Text("Name", input.transform);
		input.okButton = Scenes.SpriteButton("OK", config.transform, input.gameObject, "OnOkPress").gameObject;
		Scenes.Inactive(config.gameObject);
	}

	/// <summary>
	/// Each pet is a root-level sprite with an empty "Name" text child, returned inactive.
	/// </summary>
	static GameObject Pet(string name, PetEntity.PetType type)
	{
		var pet = Scenes.Sprite(name, null).gameObject.AddComponent<PetEntity>();
		pet.type = type;
		Scenes.Text("Name", pet.transform);
		return Scenes.Inactive(pet.gameObject);
	}
}
