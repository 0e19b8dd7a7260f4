/*
 * Builds the tutorial in two stages: Register gives each pointer ID a resource under "Tutorial/"
 * plus its name, with a prefab made on first load, and Manager puts a TutorialMasterManager in the
 * scene with its speaker, balloon and ordered list of step groups. Tap and Next build each step
 * and point its overlays at the same resource paths that Register fills. Group then chains a
 * group's steps by setting, on each step, whether another follows and the code of the step after
 * it. Trigger marks a button with the code that a Tap step waits for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;
using Group = TutorialMasterManager.TutorialGroupStep;
using Step = TutorialMasterManager.TutorialGroupStep.TutorialStep;
using ID = TutorialMasterManager.TutorialObject.ID;

// The tutorial: TutorialMasterManager with its groups of steps, each group in its scene, Mila telling each step in her
// balloon. A "next" step is completed by a tap on the full-screen overlay it shows; the others by the buttons that carry
// a TutorialTriggerBehaviour with their code, or by the store's own calls ("lilac_cushion", "buy_cushion", "success_buy").
public static class Tutorial
{
	/// <summary>The overlays the steps show, under Resources "Tutorial/ID": a full-screen tap for "next", or a pointer.</summary>
	public static void Register()
	{
		// Every ID except NULL gets a resource; `name` and `prefab` are declared inside the loop,
		// so each lambda captures its own pair and caches its own prefab.
		foreach (ID id in System.Enum.GetValues(typeof(ID)))
		{
			if (id == ID.NULL) continue;
			var name = id.ToString();
			GameObject prefab = null;
			// The prefab is built on the first request only; the `??` assignment stores it in the
			// captured `prefab`, so later requests get the same object.
			Engine.RegisterResource("Tutorial/" + name, () => prefab ?? (prefab = Scenes.Prefab(name, g =>
			{
				// The kind is chosen by name prefix: FULLSCREEN_SHOWUP becomes a tappable canvas
				// with code "next", HAND_CENTER a sprite "mao", and any other ID, such as
				// ARROW_NAME or MINIGAME_CLICK, a sprite "seta".
				if (name.StartsWith("FULLSCREEN"))
				{
					var canvas = g.AddComponent<TutorialCanvas>();
					canvas.codeID = "next";
					canvas.display = Popups.Text("Text", g.transform, "Toque para continuar");
					g.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(canvas.OnClick);
				}
				else
				{
					g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite(name.StartsWith("HAND") ? "mao" : "seta");
					g.AddComponent<TutorialArrowBehaviour>();
				}
			})));
		}
	}

	/// <summary>A button whose tap completes the tutorial's current step when it has this code.</summary>
	public static T Trigger<T>(T button, string code) where T : Component
	{
		// The element kind follows the argument's type: a SpriteButton gives SPRITE_BUTTON, and
		// any other component gives TK2D_BUTTON. The same button is returned, so the call can wrap
		// a button where it is created.
		var trigger = button.gameObject.AddComponent<TutorialTriggerBehaviour>();
		trigger.codeID = code;
		Scenes.Set(trigger, "triggerElement", button is SpriteButton ? TutorialTriggerBehaviour.Trigger_Element.SPRITE_BUTTON : TutorialTriggerBehaviour.Trigger_Element.TK2D_BUTTON);
		Scenes.Set(trigger, "triggerType", TutorialTriggerBehaviour.Trigger_Type.END);
		return button;
	}

	public static void Manager()
	{
		var tutorial = Scenes.Object("TutorialMasterManager").AddComponent<TutorialMasterManager>();
		var t = tutorial.transform;
		tutorial.ref_characters_talk = new[]
		{
			new TutorialMasterManager.TutorialCharData { code_id = TutorialMasterManager.TutorialCharData.Code.MILA, characterPrefab = Scenes.Prefab("Mila", g =>
			{
				g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("mila");
				// The balloon anchor is a child of Mila's figure, offset by (1.5, 1.5) from it.
				Scenes.Object("REF_BALLOON_0", g.transform, new Vector3(1.5f, 1.5f, 0));
			}) },
		};
		// There is one position (code 0) and one balloon (type 0); the balloon's Text child is
		// created before the balloon is handed over through Scenes.Inactive.
		tutorial.ref_positions = new[] { new TutorialMasterManager.PositionCharData { code_id = 0, ref_position = Scenes.Object("CharacterPosition", t, new Vector3(-5, -2, -5)).transform } };
		var balloon = Scenes.Sprite("Balloon", t, "balao");
		Scenes.Text("Text", balloon.transform);
		tutorial.ref_balloons = new[] { new TutorialMasterManager.BalloonData { maxTextLength = 500, maxPerLine = 32, typeBallonID = 0, balloonObject = Scenes.Inactive(balloon.gameObject) } };
		// No step blocks any object; the array is empty rather than null.
		tutorial.ref_blockObjects = new TutorialMasterManager.BlockStepObjectData[0];
		// The groups run in this order. MainRoom appears in three groups and Library in two, and
		// each group carries only its own steps for that visit.
		tutorial.tutorialGroups = new[]
		{
			Group("MainRoom",
				Next("Olá! Eu sou a Mila. Esta é a casa do seu aprendiz de feiticeiro.", ID.FULLSCREEN_SHOWUP),
				Next("Aqui em cima estão o nome, o nível e o título do aprendiz.", ID.ARROW_NAME),
				Next("Estas garrafas mostram energia, mana, higiene e felicidade. Não deixe que fiquem vazias!", ID.ARROW_ATTRIB),
				Tap("action_bar", "Toque no botão de ações para ver o que dá para fazer aqui.", ID.HAND_CENTER),
				Tap("broom", "Vamos brincar? Toque no voo de vassoura!", ID.MINIGAME_CLICK)),
			Group("MainRoom",
				Coins(Next("Muito bem! Tome estas moedas de presente.", ID.FULLSCREEN_SHOWCASH), 100),
				Tap("places", "Toque aqui para ver os cômodos da casa.", ID.HAND_PLACES),
				Tap("room", "Vamos ao quarto!", ID.HAND_BEDROOM)),
			Group("Room",
				Tap("action_bar", "Este é o quarto. Abra as ações.", ID.HAND_CENTER),
				Tap("action", "Toque em dormir para o aprendiz descansar.", ID.HAND_AREA1),
				Next("Dormindo, a energia volta. Depois de descansar, vamos ao banheiro.", ID.FULLSCREEN_EMPTY),
				Tap("places", "Abra os cômodos.", ID.HAND_PLACES),
				Tap("bathroom", "Vamos ao banheiro!", ID.HAND_BATHROOM)),
			Group("Bathroom",
				Tap("action_bar", "Hora do banho! Abra as ações.", ID.HAND_CENTER),
				Tap("action", "Toque em tomar banho ou escovar os dentes.", ID.HAND_AREA1),
				Next("Limpinho! A higiene sobe com banho e dentes escovados.", ID.FULLSCREEN_EMPTY),
				Tap("places", "Abra os cômodos.", ID.HAND_PLACES),
				Tap("kitchen", "Vamos à cozinha!", ID.HAND_KITCHEN)),
			Group("Kitchen",
				Tap("action_bar", "Está com fome? Abra as ações.", ID.HAND_CENTER),
				Tap("fridge", "Toque na geladeira.", ID.FREEZER_CLICK),
				Tap("food", "Escolha uma comida.", ID.FOOD_CLICK),
				Tap("places", "Barriga cheia! Abra os cômodos.", ID.HAND_PLACES),
				Tap("library", "Vamos estudar na biblioteca!", ID.HAND_LIBRARY)),
			Group("Library",
				Next("Esta é a biblioteca. Aqui o aprendiz aprende feitiços.", ID.FULLSCREEN_EMPTY),
				Tap("action_bar", "Abra as ações.", ID.HAND_CENTER),
				Tap("book", "Toque no livro de feitiços.", ID.BOOK_CLICK),
				Tap("spell", "Escolha o feitiço Transformar em Rato.", ID.HAND_MAGIC_SPELL),
				Tap("study", "Toque em estudar.", ID.STUDY_CLICK),
				Next("O aprendiz está estudando. Quando ele aprender, toque aqui.", ID.FULLSCREEN_EMPTY),
				Tap("cast", "Abra as ações e use o feitiço novo!", ID.MAGIC_CLICK),
				Tap("cast", "Agora use Forma Humana para voltar ao normal.", ID.MAGIC_CLICK),
				Next("Os feitiços dão experiência: você subiu de nível!", ID.FULLSCREEN_EMPTY),
				Next("Subindo de nível, novos feitiços e jogos aparecem.", ID.FULLSCREEN_EMPTY),
				Tap("camera", "Tire uma foto do seu aprendiz!", ID.CAMERA_CLICK),
				Tap("inventory", "Agora abra a mochila.", ID.INVENTORY_CLICK),
				Tap("album", "Toque no álbum para ver suas fotos.", ID.ALBUM_CLICK)),
			Group("PhotoAlbum",
				Next("Aqui ficam todas as suas fotos.", ID.FULLSCREEN_ALBUM),
				Tap("back", "Toque em voltar.", ID.ALBUM_BACK_CLICK)),
			Group("Library",
				Tap("store", "Na mochila ficam os seus itens. Toque na loja!", ID.STORE_CLICK)),
			Group("Store",
				Tap("items", "Bem-vindo à loja! Veja os itens.", ID.STORE_ITEMS_CLICK),
				Tap("store_next", "Passe a página.", ID.STORE_NEXT_CLICK),
				Tap("lilac_cushion", "Toque na almofada lilás.", ID.HAND_PAD),
				Tap("buy_cushion", "Compre a almofada!", ID.HAND_BUY_PAD),
				Tap("success_buy", "Muito bem!", ID.HAND_BUY_OK),
				Tap("back", "Agora volte para a sala.", ID.MAINROOM_CLICK)),
			Group("MainRoom",
				Next("Olha a almofada nova na sala!", ID.ARROW_PAD),
				Next("Pronto! Agora é com você. Cuide bem do seu aprendiz!", ID.FULLSCREEN_EMPTY)),
		};
	}

	// A group of steps in its scene, the first run when the scene loads, each running the next when it is completed.
	static Group Group(string scene, params Step[] steps)
	{
		// For the three steps Next, "places", "room": the first gets run-next true and next code
		// "places", the second gets true and "room", and the last gets false with no next code.
		// The one-step Library group gets only false.
		var group = new Group();
		Scenes.Set(group, "myScene", scene);
		Scenes.Set(group, "runOnSceneWasLoaded", true);
		Scenes.Set(group, "tutorialSteps", steps);
		for (int i = 0; i < steps.Length; i++)
		{
			// The steps arrive already built, so the following step's code is already set when it
			// is read here.
			Scenes.Set(steps[i], "_runNext", i + 1 < steps.Length);
			if (i + 1 < steps.Length)
				Scenes.Set(steps[i], "_codeID_OfNext", steps[i + 1].CodeID);
		}
		return group;
	}

	// A step completed by the buttons of its code, with its pointer.
	static Step Tap(string code, string message, ID pointer)
	{
		var step = new Step();
		Scenes.Set(step, "_codeID", code);
		Scenes.Set(step, "_message", message);
		// `pointer` formats as its enum name, which is the same name Register used, so this path
		// matches the resource made for that ID.
		var overlay = new TutorialMasterManager.TutorialObject { id = pointer, tutorialObject = new ResourceGameObject() };
		Scenes.Set(overlay.tutorialObject, "path", "Tutorial/" + pointer);
		var objects = new List<TutorialMasterManager.TutorialObject> { overlay };
		// A "next" step whose pointer is not full-screen gets a second overlay, FULLSCREEN_EMPTY,
		// to take the tap. For example, Next(..., ARROW_NAME) gives [ARROW_NAME,
		// FULLSCREEN_EMPTY], Next(..., FULLSCREEN_SHOWUP) gives [FULLSCREEN_SHOWUP], and
		// Tap("broom", ..., MINIGAME_CLICK) gives [MINIGAME_CLICK].
		if (code == "next" && !pointer.ToString().StartsWith("FULLSCREEN"))
		{
			var tap = new TutorialMasterManager.TutorialObject { id = ID.FULLSCREEN_EMPTY, tutorialObject = new ResourceGameObject() };
			Scenes.Set(tap.tutorialObject, "path", "Tutorial/FULLSCREEN_EMPTY");
			objects.Add(tap);
		}
		Scenes.Set(step, "stepObjects", objects.ToArray());
		return step;
	}

	/// <summary>
	/// This is a Tap step whose code is "next", so only a tap on its full-screen overlay completes
	/// it.
	/// </summary>
	static Step Next(string message, ID pointer)
	{
		return Tap("next", message, pointer);
	}

	/// <summary>
	/// This sets the coins on a step that is already built and returns the step, so the call can
	/// nest around Next inside a Group argument list.
	/// </summary>
	static Step Coins(Step step, int coins)
	{
		step.coinsToGive = coins;
		return step;
	}
}
