/*
 * Builds the hopping-rabbit minigame: a camera under a root that a CameraFollow moves, five placed
 * platforms plus a platform prefab, the rabbit on the first platform, and an inactive game-over
 * panel. The HoppingManager, the rabbit's RabbitManager and the CameraFollow all hold references
 * to one another, and every one is set here. The counter, exit button, score board and game-over
 * panel are children of the camera root, so they move with the view.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HoppingRabbitScene
{
	public static void Build()
	{
		// The camera follows the rabbit up from under its root, the screen's centre.
		var root = Scenes.Object("CameraRoot");
		var camera = Scenes.MainCamera();
		// worldPositionStays is false, so the camera keeps its local offset and moves with the
		// root.
		camera.transform.SetParent(root.transform, false);
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var follow = root.AddComponent<CameraFollow>();
		follow.playerCanGoUp = false;

		var manager = Scenes.Object("HoppingManager").AddComponent<HoppingManager>();
		manager.platformDistance = 2.5f;
		Scenes.Set(manager, "gameTag", "/sala/coelho-saltitante");
		// The prefab and the five placed platforms go through the same Platform helper, so they
		// are built from the same parts.
		manager.platformPrefab = Scenes.Prefab("Platform", g => Platform(g));
		manager.platforms = new List<PlatformManager>();
		// All five are created at the same position, (0, -3, 0), and are named Platform1 to
		// Platform5.
		for (int i = 0; i < 5; i++)
			manager.platforms.Add(Platform(Scenes.Object("Platform" + (i + 1), null, new Vector3(0, -3, 0))));

		// The rabbit, resting on the first platform; the jump button and the animation events make it jump.
		var rabbit = Scenes.Sprite("Rabbit", manager.platforms[0].myRigidPlatform.transform, "coelho").gameObject;
		rabbit.tag = "player";
		// This position is local to the first platform's solid part, half a unit above it.
		rabbit.transform.localPosition = new Vector3(0, 0.5f, 0);
		rabbit.AddComponent<BoxCollider>();
		// Sleep stops physics from simulating the body until it is woken, so the rabbit stays
		// where it was placed.
		rabbit.AddComponent<Rigidbody>().Sleep();
		var jumper = rabbit.AddComponent<RabbitManager>();
		jumper.manager = manager;
		jumper.myAnimator = rabbit.AddComponent<Animator>();
		jumper.jumpForce = 500;
		jumper.cameraFollow = follow;
		follow.objectToFollow = rabbit;
		manager.player = rabbit;
		manager.myCamera = root;
		// The jump button targets the rabbit itself, so Jump is received on the object that
		// carries the RabbitManager.
		manager.jumpButton = Scenes.SpriteButton("JumpButton", null, rabbit, "Jump");
		manager.tutorial = Scenes.Text("Tutorial", null, "Toque para pular!").gameObject;
		Scenes.SpriteButton("TutorialOff", manager.tutorial.transform, manager.gameObject, "TutorialOff");
		manager.counterDisplay = Scenes.Text("Counter", root.transform, "000");
		Scenes.SpriteButton("ExitButton", root.transform, manager.gameObject, "ExitGame");
		// The score board goes darker while the rabbit passes behind it.
		var board = Scenes.Sprite("ScoreBoard", root.transform, "placar").gameObject;
		board.AddComponent<BoxCollider>().isTrigger = true;
		var overlay = board.AddComponent<ObjectOverlay>();
		// The overlay colour is white at half alpha.
		overlay.overlayColor = new Color(1, 1, 1, 0.5f);
		overlay.overlayObjects = new List<GameObject> { rabbit };

		var over = Scenes.Sprite("GameOver", root.transform, "fim_de_jogo").gameObject;
		manager.gameOver = over.AddComponent<HoppingGameOver>();
		manager.gameOver.score = Scenes.Text("Score", over.transform);
		manager.gameOver.coins = Scenes.Text("Coins", over.transform);
		// The panel's buttons target the panel itself, where the HoppingGameOver component sits.
		Scenes.SpriteButton("Replay", over.transform, over, "Replay");
		Scenes.SpriteButton("Exit", over.transform, over, "Exit");
		Scenes.SpriteButton("Screenshot", over.transform, over, "Screenshot");
		Scenes.Inactive(over);
	}

	// A platform: moving side to side, with its solid top and the trigger under it.
	static PlatformManager Platform(GameObject g)
	{
		g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("plataforma");
		var platform = g.AddComponent<PlatformManager>();
		platform.myRigidPlatform = Scenes.Object("Rigid", g.transform);
		platform.myRigidPlatform.AddComponent<BoxCollider>();
		// The trigger sits half a unit below the platform's origin. Its PlatformTrigger links back
		// to this platform's manager.
		var trigger = Scenes.Object("Trigger", g.transform, new Vector3(0, -0.5f, 0));
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<PlatformTrigger>().myManager = platform;
		return platform;
	}
}
