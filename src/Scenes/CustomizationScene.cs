/*
 * Builds the character-customization scene: a camera, the shared sound and transition managers, a
 * CustomizationManager seeded with default colours, an apprentice figure whose AnimationTester the
 * manager is given, and the manager's ordered list of screen prefabs. Every screen is made through
 * Screen, which gives it a "Buttons" child before its own build callback runs, so Next and Steps
 * can find that child by name. Only the first screen is instantiated here. Its buttons are pointed
 * at the manager afterwards, because every button on these screens is created with a null target.
 * Apprentice is public, and MainRoomScene.Home also builds its figure with it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomizationScene
{
	// The wands, named as the customization saves them and as the apprentice's wand objects are named.
	public static readonly string[] Wands = { "varinha_sol", "varinha_estrela", "varinha_lua", "varinha_ouro", "varinha_madeira", "varinha_lupa" };

	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();

		var manager = Scenes.Object("CustomizationManager").AddComponent<CustomizationManager>();
		manager.customizationTag = "/personagem";
		var custom = manager.myCustomization;
		// The original and current colours start equal, so the figure first shows the defaults.
		// The chained assignment sets both from one Color value.
		custom.originalHair = custom.hairColor = new Color(0.4f, 0.25f, 0.1f);
		custom.originalSkin = custom.skinColor = new Color(1f, 0.85f, 0.7f);
		custom.maleOriginalShirt = new Color(0.2f, 0.3f, 0.8f);
		custom.femaleOriginalShirt = new Color(0.6f, 0.2f, 0.7f);
		// The shirt starts as the female one, which matches Apprentice, where only the female body
		// is left active.
		custom.shirtColor = custom.femaleOriginalShirt;

		var apprentice = Apprentice(null);
		manager.animationSetter = apprentice.GetComponent<AnimationTester>();

		// The list order sets each screen's index. Index 0, the gender screen, is the one
		// instantiated below as the current screen.
		manager.screens = new List<GameObject>
		{
			Screen("GenderScreen", s => { Next(s, "Male", "SetMale"); Next(s, "Female", "SetFemale"); }),
			ColorScreen("SkinColor", new Color(1f, 0.85f, 0.7f), new Color(0.9f, 0.7f, 0.5f), new Color(0.65f, 0.45f, 0.3f), new Color(0.4f, 0.25f, 0.15f)),
			ColorScreen("HairColor", new Color(0.4f, 0.25f, 0.1f), Color.black, new Color(1f, 0.85f, 0.3f), new Color(0.9f, 0.4f, 0.1f), new Color(0.8f, 0.1f, 0.1f)),
			Screen("WandSelectionScreen", s =>
			{
				var wands = s.AddComponent<WandSelectionScreen>();
				// Only the first two of the six names in Wands get sprites here. The selection
				// screen therefore offers two wands, while the figure carries one sprite for each
				// of the six.
				wands.wands = new List<Sprite> { Scenes.Sprite(Wands[0]), Scenes.Sprite(Wands[1]) };
				wands.buttonPrefab = Scenes.SpriteButton("WandButton", s.transform, null, "SetWand").gameObject;
				wands.buttonsStartPosition = Scenes.Object("ButtonsStart", s.transform, new Vector3(-1, 0, 0)).transform;
				wands.maxCols = 2;
				wands.widthOffset = 0.5f;
				Steps(s);
			}),
			Screen("NameSelect", s =>
			{
				var name = s.AddComponent<NameTypeScreen>();
				name.myInput = Scenes.Object("Input", s.transform).AddComponent<tk2dUITextInput>();
				Next(s, "Previous", "PreviousScreen");
				// Next returns the button it makes, so the OK button is both the NameTypeScreen's
				// okButton and a sender of SetName.
				name.okButton = Next(s, "OK", "SetName");
			}),
		};
		// The instantiated copy becomes currentScreen, not the prefab in the list. The loop below
		// retargets only this copy's buttons.
		manager.currentScreen = (GameObject)Object.Instantiate(manager.screens[0]);
		// GetComponentsInChildren searches the whole hierarchy, so buttons under the "Buttons"
		// child are included. By default it returns only components on active objects.
		foreach (var button in manager.currentScreen.GetComponentsInChildren<tk2dButton>())
			button.targetObject = manager.gameObject;
	}

	static GameObject Screen(string name, System.Action<GameObject> build)
	{
		// The "Buttons" child is created before build runs, because the callbacks find it by name
		// through Next. A build that ran first would not find it.
		return Scenes.Prefab(name, s => { Scenes.Object("Buttons", s.transform); build(s); });
	}

	// A button of the screen's "Buttons", sending its message to the CustomizationManager once the screen is shown.
	static tk2dButton Next(GameObject screen, string name, string message)
	{
		// Transform.Find matches a direct child by name, so this depends on the "Buttons" child
		// that Screen creates.
		return Scenes.Button(name, screen.transform.Find("Buttons"), null, message);
	}

	static void Steps(GameObject screen)
	{
		// Used by the colour and wand screens: Previous sends PreviousScreen and Next sends
		// NextScreen.
		Next(screen, "Previous", "PreviousScreen");
		Next(screen, "Next", "NextScreen");
	}

	// A screen of colour swatches: each sends SetColor with itself.
	static GameObject ColorScreen(string name, params Color[] colors)
	{
		// The params array is copied into a new list, so the ColorSelect does not share the
		// caller's array.
		return Screen(name, s =>
		{
			var select = s.AddComponent<ColorSelect>();
			select.colors = new List<Color>(colors);
			// Unlike the step buttons, the swatch sits directly under the screen rather than under
			// "Buttons". It is kept as the ColorSelect's button prefab.
			var swatch = Scenes.Button("Swatch", s.transform, null, "SetColor");
			swatch.gameObject.AddComponent<tk2dSprite>().collection = tk2dSpriteCollectionData.Blank("swatch");
			select.buttonPrefab = swatch.gameObject;
			select.buttonsStartPosition = Scenes.Object("ButtonsStart", s.transform, new Vector3(-2, 1, 0)).transform;
			select.maxCols = 3;
			select.widthOffset = 0.2f;
			select.heightOffset = 0.2f;
			Steps(s);
		});
	}

	/// <summary>The apprentice's figure: vector parts painted with the customization's colours, the bodies of each gender and
	/// form, the dirt and the wands, and its animator.</summary>
	public static GameObject Apprentice(Transform parent)
	{
		var root = Scenes.Object("Apprentice", parent);
		root.AddComponent<Animator>();
		root.AddComponent<AnimationTester>();
		// BodyPartsManager holds every part list. Hair, skin and shirt are each a single
		// RageSpline shape made by Shape.
		var body = root.AddComponent<BodyPartsManager>();
		body.hairParts = new List<GameObject> { Shape("Hair", root) };
		body.skinParts = new List<GameObject> { Shape("Skin", root) };
		body.torsoParts = new List<GameObject> { Shape("Shirt", root) };
		body.maleParts = new List<GameObject> { Scenes.Sprite("Male", root.transform, "corpo_menino").gameObject };
		body.femaleParts = new List<GameObject> { Scenes.Sprite("Female", root.transform, "corpo_menina").gameObject };
		body.mouseParts = new List<GameObject> { Scenes.Sprite("Mouse", root.transform, "rato").gameObject };
		body.bunnyParts = new List<GameObject> { Scenes.Sprite("Bunny", root.transform, "coelho").gameObject };
		body.batParts = new List<GameObject> { Scenes.Sprite("Bat", root.transform, "morcego").gameObject };
		body.allParts = new List<GameObject>();
		// Each body list holds one sprite. The loop deactivates it and gathers it into allParts,
		// so allParts ends up holding exactly the male, female, mouse, bunny and bat bodies.
		foreach (var parts in new[] { body.maleParts, body.femaleParts, body.mouseParts, body.bunnyParts, body.batParts })
		{
			parts[0].SetActive(false);
			body.allParts.AddRange(parts);
		}
		// Only the female body is then reactivated, which matches the female shirt colour that
		// Build sets as current.
		body.femaleParts[0].SetActive(true);
		// There is one dirt sprite for humans, one shared by mouse and bunny, and one for the bat.
		// All three start inactive.
		body.humanDirty = new List<GameObject> { Scenes.Inactive(Scenes.Sprite("Dirt", root.transform, "sujeira").gameObject) };
		body.mouseAndBunnyDirty = new List<GameObject> { Scenes.Inactive(Scenes.Sprite("AnimalDirt", root.transform, "sujeira_bicho").gameObject) };
		body.batDirty = new List<GameObject> { Scenes.Inactive(Scenes.Sprite("BatDirt", root.transform, "sujeira_morcego").gameObject) };
		// The wands hang under their own child of the root. The loop adds one inactive sprite per
		// name in Wands, in the same order, so body.wands[i] is the sprite named Wands[i].
		var wands = Scenes.Object("Wands", root.transform);
		body.wands = new List<GameObject>();
		foreach (var wand in Wands)
			body.wands.Add(Scenes.Inactive(Scenes.Sprite(wand, wands.transform).gameObject));
		return root;
	}

	static GameObject Shape(string name, GameObject root)
	{
		// An empty child carrying only a RageSpline. The BodyPartsManager lists take it as a hair,
		// skin or shirt part.
		var g = Scenes.Object(name, root.transform);
		g.AddComponent<RageSpline>();
		return g;
	}
}
