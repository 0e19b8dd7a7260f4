/*
 * Builds the bat-tapping minigame scene: a camera, the lobby's sound manager and transitions, then
 * a WhackamouseManager given its timings, a 50 percent chance of a bat and 1 coin per bat. It then
 * adds nine holes wired as tappable entities, three hearts, a score HUD, a tutorial text, an exit
 * button and a game-over screen with score and coin texts, and hands each of these to the
 * manager's fields.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WhackamouseScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var game = Scenes.Object("WhackamouseManager").AddComponent<WhackamouseManager>();
		Scenes.Set(game, "gameTag", "/sala/encontre-o-morcego");
		game.moleTime = new WhackamouseManager.MoleTime
		{
			moleCountIncreaseTime = 5f, moleAnimationTime = 0.5f, moleAnimationTimeAceleration = 0.01f, moleIdleTime = 1.5f, moleIdleAceleration = 0.02f,
		};
		game.moleAttributes = new WhackamouseManager.MoleAttributes { percentToBeBat = 50, coinsPerBat = 1 };
		game.tutorialTime = 3f;
		// Nine holes in three rows; a mole rises from each as a mouse or a bat.
		game.allMoles = new List<MouseEntity>();
		for (int i = 0; i < 9; i++)
		{
			var mole = Scenes.Sprite("Mole" + (i + 1), null, "toca").gameObject;
			// The holes form a 3 by 3 grid with x at -3, 0, 3 and y at -3, -1, 1; for example, i =
			// 4 gives (0, -1) and i = 8 gives (3, 1).
			mole.transform.position = new Vector3(i % 3 * 3 - 3, i / 3 * 2 - 3, 0);
			mole.AddComponent<Animator>();
			var entity = mole.AddComponent<MouseEntity>();
			entity.particles = Scenes.Object("Particles", mole.transform).AddComponent<ParticleSystem>();
			// A tap sends "OnClick" to the mole's own object, so it reaches every component there
			// with a method of that name.
			var tap = mole.AddComponent<SpriteButton>();
			tap.targetObject = mole;
			tap.messageName = "OnClick";
			game.allMoles.Add(entity);
		}
		game.errorHud = new List<GameObject>();
		// There are three hearts, named Heart1 to Heart3.
		for (int i = 1; i <= 3; i++)
			game.errorHud.Add(Scenes.Sprite("Heart" + i, null, "coracao").gameObject);
		game.hud = Scenes.Object("HUD").AddComponent<WhackamouseHUDManager>();
		game.hud.scoreDisplay = Scenes.Text("Score", game.hud.transform, "0");
		game.tutorialScreen = Scenes.Text("Tutorial", null, "Toque nos morcegos, deixe os ratos em paz!").gameObject;
		Scenes.SpriteButton("ExitButton", null, game.gameObject, "Exit");
		game.gameOverScreen = Scenes.GameOver<WhackamouseGameover>();
		game.gameOverScreen.score = Scenes.Text("Score", game.gameOverScreen.transform);
		game.gameOverScreen.coins = Scenes.Text("Coins", game.gameOverScreen.transform);
	}
}
