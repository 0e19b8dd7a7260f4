/*
 * Builds the broom mini-game: a tagged player on a gravity-free body, a game controller that
 * spawns coin and obstacle prefabs between spawn points at x -4 and 4, height 6, and a HUD with
 * life, coins, a flash and an exit. A hidden game-over screen holds the time, the score and the
 * exit, replay and screenshot buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BroomFlyScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		// The apprentice on the broom, steered by the tilt.
		var player = Scenes.Sprite("Player", null, "vassoura").gameObject;
		player.tag = BroomController.playerTag;
		// A gravity scale of 0 keeps the player from falling under gravity.
		player.AddComponent<Rigidbody2D>().gravityScale = 0;
		player.AddComponent<BoxCollider2D>();
		var broom = player.AddComponent<BroomController>();
		broom.myAnimator = player.AddComponent<Animator>();
		// Coins and obstacles spawned at the top, falling.
		var game = Scenes.Object("BroomGameController").AddComponent<BroomGameController>();
		game.minSpawnPos = Scenes.Object("MinSpawn", game.transform, new Vector3(-4, 6, 0)).transform;
		game.maxSpawnPos = Scenes.Object("MaxSpawn", game.transform, new Vector3(4, 6, 0)).transform;
		game.coinPrefab = Falling("Coin", "moeda", g =>
			g.AddComponent<CoinBehaviour>().coinParticle = Scenes.Prefab("CoinParticle", p => p.AddComponent<MeshRenderer>()));
		game.obstaclePrefab = new List<GameObject>
		{
			Falling("Spell", "feitico", g => g.AddComponent<ObstacleBehaviour>().hitEffect = Scenes.Prefab("HitEffect", p => p.AddComponent<ParticleSystem>())),
			Falling("Cloud", "nuvem", g => g.AddComponent<ObstacleBehaviour>()),
		};
		game.coinPercentModifier = game.obstaclePercentModifier = 0.1f;
		// The tag is an analytics path in the form AnalyticsController uses.
		Scenes.Set(game, "gameTag", "/sala/voo-de-vassoura");
		Scenes.Text("TutorialAnimation", null, "Incline o celular para voar!");
		// The HUD: the coins, the life, the exit; the game over with its time and coins.
		var hud = Scenes.Object("HUD").AddComponent<BroomGameHudController>();
		hud.lifeBar = Scenes.Object("LifeBar", hud.transform).AddComponent<tk2dUIProgressBar>();
		hud.coinCount = Scenes.Text("Coins", hud.transform);
		hud.flashEffect = Scenes.Sprite("Flash", hud.transform, "branco");
		// The flash starts fully transparent.
		hud.flashEffect.color = new Color(1, 1, 1, 0);
		Scenes.SpriteButton("ExitButton", hud.transform, hud.gameObject, "ExitAndSaveCoins");
		var over = Scenes.Sprite("GameOver", null, "fim_de_jogo").gameObject;
		// The game-over screen starts hidden; the time and score texts are its children.
		game.gameOverScreen = Scenes.Inactive(over);
		game.time = Scenes.Text("Time", over.transform);
		game.score = Scenes.Text("Score", over.transform);
		over.AddComponent<MiniGameNavigation>();
		// Exit and Screenshot go to the HUD, while Replay sends Restart to the game-over object,
		// which carries MiniGameNavigation.
		Scenes.SpriteButton("Exit", over.transform, hud.gameObject, "Exit");
		Scenes.SpriteButton("Replay", over.transform, over, "Restart");
		Scenes.SpriteButton("Screenshot", over.transform, hud.gameObject, "Screenshot");
	}

	/// <summary>
	/// Each falling prefab gets its sprite, a gravity scale of 0.2 for a slow fall and a trigger
	/// collider, and then kind adds its own behaviour last.
	/// </summary>
	static GameObject Falling(string name, string art, System.Action<GameObject> kind)
	{
		return Scenes.Prefab(name, g =>
		{
			g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite(art);
			g.AddComponent<Rigidbody2D>().gravityScale = 0.2f;
			g.AddComponent<BoxCollider2D>().isTrigger = true;
			kind(g);
		});
	}
}
