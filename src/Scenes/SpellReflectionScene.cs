/*
 * Builds the spell reflection mini-game with its camera, sound and transitions. A SpellMovement
 * manager is wired to the witch, to her cauldron (which holds the manager in turn), to a wall
 * target with two lanes, and to a spell prefab. It also gets the player's shield with its own
 * shield and explosion prefabs, a wand Animator, three hearts, score and tutorial texts, and an
 * inactive game-over panel with exit and replay buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpellReflectionScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var game = Scenes.Object("SpellMovement").AddComponent<SpellMovement>();
		// The witch far away, her cauldron throwing the spells; the wall behind the apprentice, its two lanes tapped to move
		// the shield there.
		game.enemy = Scenes.Sprite("Witch", null, "bruxa").transform;
		// z=10 puts the witch behind the wall (z=0) and the player (z=-1).
		game.enemy.position = new Vector3(0, 2, 10);
		game.caldron = Scenes.Sprite("Cauldron", null, "caldeirao").gameObject.AddComponent<CaldronController>();
		game.caldron.gameManager = game;
		game.caldron.myAnimator = game.caldron.gameObject.AddComponent<Animator>();
		// The wall is at world (0, -2, 0), so the two lane sprites at local x ±2 land at world x
		// -2 and 2.
		game.target = Scenes.Object("Wall", null, new Vector3(0, -2, 0)).transform;
		Scenes.Sprite("Left", game.target, "lado_esquerdo").transform.localPosition = new Vector3(-2, 0, 0);
		Scenes.Sprite("Right", game.target, "lado_direito").transform.localPosition = new Vector3(2, 0, 0);
		game.spellPrefab = Scenes.Prefab("Spell", g =>
		{
			g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("feitico");
			g.AddComponent<BoxCollider>();
			var perspective = g.AddComponent<SpellPerspective>();
			// SpellPerspective is given 0.2 and 1 as its minimum and maximum scale.
			perspective.minScale = 0.2f;
			perspective.maxScale = 1f;
		});
		// The apprentice's shield and wand.
		var player = Scenes.Sprite("Player", null, "escudo").gameObject;
		// Same x and y as the wall, one unit nearer on z.
		player.transform.position = new Vector3(0, -2, -1);
		// The player, like the spell prefab, uses a 3D BoxCollider.
		player.AddComponent<BoxCollider>();
		game.player = player.AddComponent<PlayerDragger>();
		game.player.shield = Scenes.Prefab("Shield", g => g.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("escudo_ativo"));
		game.player.explosion = Scenes.Prefab("Explosion", g => g.AddComponent<ParticleSystem>());
		game.wand = Scenes.Sprite("Wand", null, "varinha").gameObject.AddComponent<Animator>();

		game.hearts = new List<GameObject>();
		// Creates Heart1 to Heart3, all with the same sprite and no set position.
		for (int i = 1; i <= 3; i++)
			game.hearts.Add(Scenes.Sprite("Heart" + i, null, "coracao").gameObject);
		game.scoreDisplay = Scenes.Text("Score", null, "0");
		game.tutorial = Scenes.Text("Tutorial", null, "Toque no lado para onde o feitiço vai e bloqueie com o escudo!").gameObject;
		Scenes.SpriteButton("TutorialOff", game.tutorial.transform, game.gameObject, "TutorialOff");
		var over = Scenes.Sprite("GameOver", null, "fim_de_jogo").gameObject;
		// Exit and Replay both target this panel, so MiniGameNavigation receives their Exit and
		// Restart messages.
		over.AddComponent<MiniGameNavigation>();
		Scenes.SpriteButton("Exit", over.transform, over, "Exit");
		Scenes.SpriteButton("Replay", over.transform, over, "Restart");
		game.finalScore = Scenes.Text("Score", over.transform);
		game.coinsDisplay = Scenes.Text("Coins", over.transform);
		// The panel is hidden only after its buttons and texts are attached, so it starts with all
		// of them in place.
		game.gameOverScreen = Scenes.Inactive(over);
	}
}
