/*
 * Builds the two adventure scenes from code. BuildIntro gives AdventureIntroManager one step per
 * speaker, each with an animated character, a hidden balloon and its line. Build wires
 * AdventureManager to spawn and target points, door sprites, two prize tables, three hall
 * locations each leading to a hidden room with two doors, eight tutorial steps and a hidden
 * battle. The buttons send their messages mostly to the manager's own object.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AdventureScene
{
	// The adventure's first visit: the characters tell what it is about, then the key opens the way to the Adventure.
	public static void BuildIntro()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var intro = Scenes.Object("AdventureIntroManager").AddComponent<AdventureIntroManager>();
		var steps = new List<AdventureIntroManager.StepInfo>();
		// Each pair is a speaker's object name and the line it says, taken in this order as steps.
		foreach (var (speaker, text) in new[] { ("Mila", "Achamos uma chave mágica na sua mochila!"), ("Capim", "Ela abre as portas do castelo da bruxa."),
			("Tom", "Abra as portas, pegue os prêmios e vença a bruxa num duelo de feitiços!") })
		{
			var character = Scenes.Sprite(speaker, null);
			// The balloon is a child of its speaker and starts hidden.
			var balloon = Scenes.Inactive(Scenes.Sprite("Balloon", character.transform, "balao").gameObject);
			steps.Add(new AdventureIntroManager.StepInfo
			{
				characterSpeaking = character.gameObject.AddComponent<Animator>(), baloon = balloon, text = text,
				textDisplay = Scenes.Text("Text", balloon.transform),
			});
		}
		Scenes.Set(intro, "steps", steps);
	}

	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		Scenes.Object("CustomizationManager").AddComponent<CustomizationManager>();
		var adventure = Scenes.Object("AdventureManager").AddComponent<AdventureManager>();
		var g = adventure.gameObject;
		// Rooms and events both spawn at x 20 and settle at x 0; the event target lies one unit
		// further along -z than the room target.
		Scenes.Set(adventure, "sublocationSpawn", Scenes.Object("SublocationSpawn", null, new Vector3(20, 0, 0)).transform);
		Scenes.Set(adventure, "sublocationTarget", Scenes.Object("SublocationTarget", null, new Vector3(0, 0, -1)).transform);
		Scenes.Set(adventure, "eventSpawn", Scenes.Object("EventSpawn", null, new Vector3(20, 0, 0)).transform);
		Scenes.Set(adventure, "eventTarget", Scenes.Object("EventTarget", null, new Vector3(0, 0, -2)).transform);
		foreach (var doors in new[] { "endDoors", "leftDoors", "rightDoors", "corridorDoors" })
		{
			var list = new List<AdventureManager.DoorSprites>();
			// Door sprites are numbered 1 to 6 per kind, the visited one ending in "_on", so list
			// index 0 holds "endDoors_1" and "endDoors_1_on".
			for (int i = 1; i <= 6; i++)
				list.Add(new AdventureManager.DoorSprites { unvisitedDoor = Scenes.Sprite(doors + "_" + i), visitedDoor = Scenes.Sprite(doors + "_" + i + "_on") });
			Scenes.Set(adventure, doors, list);
		}
		// The prizes: the first is the tutorial's; the chances weigh the draw.
		Scenes.Set(adventure, "prizes", new List<PrizeItem>
		{
			Prize(TamagotchiItem.ItemType.COINS_SILVER, 1, 40, "Você achou uma moeda de prata!"),
			Prize(TamagotchiItem.ItemType.COINS_BRONZE, 50, 30, "Você achou 50 moedas de bronze!"),
			Prize(TamagotchiItem.ItemType.XP_HALF_UP, 1, 20, "Você achou uma poção de meio-nível!"),
			Prize(TamagotchiItem.ItemType.XP_LEVEL_UP, 1, 5, "Você achou uma poção ganha-nível!"),
			Prize(TamagotchiItem.ItemType.WAND_MAGNIFIER, 1, 5, "Você achou a varinha lupa!"),
		});
		// The regular prizes' chances sum to 40+30+20+5+5 = 100, and these to 50+30+20 = 100.
		Scenes.Set(adventure, "battlePrizes", new List<PrizeItem>
		{
			Prize(TamagotchiItem.ItemType.COINS_SILVER, 2, 50, "Seu prêmio: duas moedas de prata!"),
			Prize(TamagotchiItem.ItemType.XP_HALF_UP, 1, 30, "Seu prêmio: uma poção de meio-nível!"),
			Prize(TamagotchiItem.ItemType.WAND_MAGNIFIER, 1, 20, "Seu prêmio: a varinha lupa!"),
		});
		// Three rooms, each behind a door of the hall, each with two doors of its own.
		var locations = new List<Location>();
		// Location1 gets a FRONT door, Location2 a LEFT one, Location3 a RIGHT one.
		var types = new[] { DoorInfo.DoorType.FRONT, DoorInfo.DoorType.LEFT, DoorInfo.DoorType.RIGHT };
		for (int i = 0; i < 3; i++)
		{
			// Tapping a location sends LocationClicked to the manager's object, with the
			// location's object as argument.
			var location = Scenes.SpriteButton("Location" + (i + 1), null, g, "LocationClicked").gameObject.AddComponent<Location>();
			location.GetComponent<SpriteButton>().sendGameObject = true;
			location.myDoor = new DoorInfo { myRenderer = location.GetComponent<SpriteRenderer>(), myType = types[i] };
			// The room starts hidden, and its spawning position is the manager's transform.
			var room = Scenes.Inactive(Scenes.Sprite("Room" + (i + 1), null, "sala_aventura").gameObject).AddComponent<Sublocation>();
			room.spawningPosition = adventure.transform;
			room.mySublocations = new List<SublocationManager>();
			for (int j = 0; j < 2; j++)
				room.mySublocations.Add(Door(room, j, g));
			// The room's Back button sends SublocationReturn to the manager's object.
			Scenes.SpriteButton("Back", room.transform, g, "SublocationReturn");
			location.mySublocationBase = room;
			locations.Add(location);
		}
		Scenes.Set(adventure, "allLocations", locations);
		Scenes.SpriteButton("Quit", null, g, "QuitButton");
		Scenes.Set(adventure, "tutorialElement", Scenes.Text("TutorialElement", null, "Escolha uma porta!").gameObject);
		Scenes.Set(adventure, "tutorialTime", 3f);
		var steps = new List<AdventureManager.AdventureTutorialStep>();
		foreach (var text in new[] { "Toque numa porta do salão para entrar.", "Abra a porta do baú.", "Pegue o seu prêmio!", "Volte para a sala.",
			"Volte para o salão.", "Entre na outra sala.", "Abra a porta da bruxa!", "Toque em você durante o duelo para recuperar mana. Toque aqui para começar!" })
		{
			// Count is read before the add, so the first step is named TutorialStep1 and carries
			// step 0, and the eighth is TutorialStep8 with step 7.
			var step = Scenes.Inactive(Scenes.Object("TutorialStep" + (steps.Count + 1)));
			steps.Add(new AdventureManager.AdventureTutorialStep { step = steps.Count, tutorialObject = step, textDisplay = step.AddComponent<TextMesh>(), text = text });
		}
		// Only the last step gets a Next button, which sends CompleteTutorialStep to the manager's
		// object.
		Scenes.SpriteButton("Next", steps[steps.Count - 1].tutorialObject.transform, g, "CompleteTutorialStep");
		Scenes.Set(adventure, "tutorialSteps", steps);
		// battleObject is assigned directly; the other fields go through Scenes.Set.
		adventure.battleObject = Battle(adventure);
	}

	static PrizeItem Prize(TamagotchiItem.ItemType type, int quantity, int chance, string description)
	{
		// The sprite is named after the type, so COINS_SILVER looks up "premio_coins_silver".
		return new PrizeItem { item = new TamagotchiItem { myType = type, quantity = quantity }, chance = chance, description = description, sprite = Scenes.Sprite("premio_" + type.ToString().ToLower()) };
	}

	// A door of a room: opening it shows its event, a chest, nothing, or the witch.
	static SublocationManager Door(Sublocation room, int index, GameObject adventure)
	{
		// Tapping the door sends SublocationClicked to the manager's object, with the door's
		// object as argument.
		var door = Scenes.SpriteButton("Door" + (index + 1), room.transform, adventure, "SublocationClicked");
		door.sendGameObject = true;
		var manager = door.gameObject.AddComponent<SublocationManager>();
		// A room's first door is LEFT, its second RIGHT.
		Scenes.Set(manager, "myDoor", new DoorInfo { myRenderer = door.GetComponent<SpriteRenderer>(), myType = index == 0 ? DoorInfo.DoorType.LEFT : DoorInfo.DoorType.RIGHT });
		// Substring(4) drops "Room" from the room's name, so the second door of Room2 gets the
		// hidden event "Event22".
		var happening = Scenes.Inactive(Scenes.Sprite("Event" + room.name.Substring(4) + (index + 1), null, "evento").gameObject).AddComponent<EventManager>();
		// The event keeps its door's manager as parent and gets a chest child and the witch's
		// announce.
		Scenes.Set(happening, "parent", manager);
		Scenes.Set(happening, "treasureBox", Scenes.Sprite("Chest", happening.transform, "bau").gameObject);
		Scenes.Set(happening, "battleAnnounce", "A bruxa está aqui! Prepare-se para o duelo!");
		// The event's Back button sends Return to the event itself.
		Scenes.SpriteButton("Back", happening.transform, happening.gameObject, "Return");
		manager.myEvent = happening;
		return manager;
	}

	// The duel: the apprentice and the witch cast fire, ice and sparks in turns until one runs out of mana.
	static AdventureBattleManager Battle(AdventureManager adventure)
	{
		// The battle sits apart at y -20 and starts hidden; its manager is added first so that the
		// combatants can find it on their parent.
		var battle = Scenes.Object("Battle", null, new Vector3(0, -20, -3)).AddComponent<AdventureBattleManager>();
		var t = battle.transform;
		// The player stands at (-3,-1) and the witch at (3,1); their spells start one unit nearer
		// the middle, and their hit points sit at their own spots.
		battle.player = Combatant("Player", t, BattlePlayer.BattlePlayerType.PLAYER, new Vector3(-3, -1, 0));
		battle.player.malePivot = Scenes.Object("MalePivot", battle.player.transform).transform;
		battle.player.femalePivot = Scenes.Object("FemalePivot", battle.player.transform).transform;
		Scenes.Set(battle, "enemy", Combatant("Witch", t, BattlePlayer.BattlePlayerType.ENEMY, new Vector3(3, 1, 0)));
		Scenes.Set(battle, "p_spawningPosition", Scenes.Object("PlayerSpells", t, new Vector3(-2, -1, 0)).transform);
		Scenes.Set(battle, "e_spawningPosition", Scenes.Object("WitchSpells", t, new Vector3(2, 1, 0)).transform);
		Scenes.Set(battle, "explosionPlayer", Scenes.Object("PlayerHit", t, new Vector3(-3, -1, 0)).transform);
		Scenes.Set(battle, "explosionEnemy", Scenes.Object("WitchHit", t, new Vector3(3, 1, 0)).transform);
		Scenes.Set(battle, "playerHUD", Scenes.Sprite("PlayerMana", t, "mana").transform);
		Scenes.Set(battle, "enemyHUD", Scenes.Sprite("WitchMana", t, "mana").transform);
		var explosions = new List<AdventureBattleManager.ExplosionInfo>();
		// For each SpellType value with lower-cased name n, the battle gets a spell prefab in the
		// field n+"Spell" and an explosion prefab named n+"Explosion" in spellExplosions.
		foreach (AdventureBattleManager.SpellType type in System.Enum.GetValues(typeof(AdventureBattleManager.SpellType)))
		{
			var name = type.ToString().ToLower();
			Scenes.Set(battle, name + "Spell", Scenes.Prefab(name + "Spell", g => { g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite(name); g.AddComponent<BattleSpell>(); }));
			explosions.Add(new AdventureBattleManager.ExplosionInfo { myType = type, explosion = Scenes.Prefab(name + "Explosion", g => g.AddComponent<ParticleSystem>()) });
		}
		Scenes.Set(battle, "spellExplosions", explosions);
		// The mana popup gets height 1, timeToFade 0.5 and a "+1" text.
		Scenes.Set(battle, "manaPopup", Scenes.Prefab("ManaPopup", g =>
		{
			g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("mana_mais");
			var feedback = g.AddComponent<ManaFeedback>();
			Scenes.Set(feedback, "height", 1f);
			Scenes.Set(feedback, "timeToFade", 0.5f);
			Scenes.Set(feedback, "text", Scenes.Text("Text", g.transform, "+1").gameObject);
		}));
		var over = Scenes.Object("AdventureGameOver", t).AddComponent<AdventureGameOver>();
		// The panel starts with the victory background, so its sprite serves as victoryBackground,
		// while loseBackground is loaded separately.
		var panel = Scenes.Sprite("Panel", over.transform, "fundo_vitoria");
		Scenes.Set(over, "myRenderer", panel);
		Scenes.Set(over, "victoryBackground", panel.sprite);
		Scenes.Set(over, "loseBackground", Scenes.Sprite("fundo_derrota"));
		Scenes.Set(over, "title", Scenes.Text("Title", panel.transform));
		Scenes.Set(over, "text", Scenes.Text("Text", panel.transform));
		// Continue sends CloseWinPopup to the game-over object.
		Scenes.SpriteButton("Continue", panel.transform, over.gameObject, "CloseWinPopup");
		// The game-over object is hidden inside the hidden battle.
		Scenes.Set(battle, "gameOver", Scenes.Inactive(over.gameObject).GetComponent<AdventureGameOver>());
		return Scenes.Inactive(battle.gameObject).GetComponent<AdventureBattleManager>();
	}

	static BattlePlayer Combatant(string name, Transform parent, BattlePlayer.BattlePlayerType type, Vector3 position)
	{
		var combatant = Scenes.Object(name, parent, position);
		combatant.AddComponent<BoxCollider>();
		combatant.AddComponent<Animator>();
		var player = combatant.AddComponent<BattlePlayer>();
		// The parent is the battle's transform, whose AdventureBattleManager already exists; both
		// combatants start with 100 mana.
		player.myBattle = parent.GetComponent<AdventureBattleManager>();
		player.myType = type;
		player.mana = 100;
		return player;
	}
}
