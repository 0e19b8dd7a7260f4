using UnityEngine;

public static class LibraryScene
{
	public static void Build()
	{
		var home = MainRoomScene.Home();
		// Leocadia, the librarian: she reacts to a tap and to the apprentice's spells, and sleeps in the sleep window.
		var leocadia = Scenes.Sprite("Leocadia", null, "leocadia").gameObject;
		leocadia.AddComponent<Animator>();
		leocadia.AddComponent<LeocadiaAnimController>();
		leocadia.AddComponent<MakeSleepLeocadia>();
		Scenes.SpriteButton("Poke", leocadia.transform, leocadia, "Poke");
		home.ui.studySpellsScreen = SpellBook();
		// The spider over the shelves, bobbing when tapped.
		var spider = Scenes.Button("Spider", null, null, "MoveSpider").gameObject.AddComponent<SpiderBehaviour>();
		spider.GetComponent<tk2dButton>().targetObject = spider.gameObject;
		spider.spider = Scenes.Sprite("Thread", spider.transform, "aranha").gameObject;
	}

	// The spell book: a page of spells by required level, with the chosen one's title, description and level, and the
	// study or use button.
	static GameObject SpellBook()
	{
		return Scenes.Prefab("SpellsScreen", g =>
		{
			var t = g.transform;
			var book = g.AddComponent<SpellsInterface>();
			var button = Tutorial.Trigger(Scenes.Button("SpellButton", t, null, "ShowSpellInfo"), "spell");
			Scenes.Text("Label", button.transform);
			Scenes.Sprite("jewel", button.transform, "joia_apagada");
			Scenes.Inactive(Scenes.Sprite("arrow", button.transform, "seta").gameObject);
			book.buttonPrefab = button.gameObject;
			book.buttonsStartPosition = Scenes.Object("ButtonsStart", t, new Vector3(-3, 2, 0)).transform;
			book.maxLinePerPage = 5;
			book.heightOffset = 0.1f;
			book.hiddenSpells = 0;
			book.enabledJewel = Scenes.Sprite("joia_acesa");
			book.disabledJewel = Scenes.Sprite("joia_apagada");
			book.studyButton = Tutorial.Trigger(Scenes.Button("Study", t, g, "StudySpell"), "study");
			book.useSpellButton = Scenes.Button("Use", t, null, "SetBookSpell");
			book.nextButton = Scenes.SpriteButton("Next", t, g, "Next");
			book.previousButton = Scenes.SpriteButton("Previous", t, g, "Previous");
			book.spellJewel = Scenes.Sprite("Jewel", t);
			book.spellTitle = Scenes.Text("Title", t);
			book.spellDescription = Scenes.Text("Description", t);
			book.levelRequirement = Scenes.Text("Level", t);
			book.leftPage = Scenes.Text("LeftPage", t);
			book.rightPage = Scenes.Text("RightPage", t);
			Scenes.Set(book, "spellEnableEffect", Scenes.Inactive(Scenes.Object("EnableEffect", t)));
			Scenes.SpriteButton("Close", t, g, "Close");
		});
	}
}
