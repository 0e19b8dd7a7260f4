/*
 * Builds the fire, water and earth minigame: two fighter sprites that move from start markers to
 * fight markers, an Attack button that shows three option buttons, three hearts, score and outcome
 * texts, an outcome popup, a tutorial and a game-over panel. Every button sends its message to the
 * JoKenPoManager's object. The fighters and the popup share one list of attack sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public static class JoKenSpellScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var game = Scenes.Object("JoKenPoManager").AddComponent<JoKenPoManager>();
		var g = game.gameObject;
		Scenes.Set(game, "gameTag", "/sala/pedra-fogo-e-terra");
		// Fire, water and earth, and the neutral pose (index 3).
		var attacks = new List<Sprite> { Scenes.Sprite("fogo"), Scenes.Sprite("agua"), Scenes.Sprite("terra"), Scenes.Sprite("neutro") };
		// Both fighters and the outcome popup hold the same list instance, so an index names the
		// same sprite for all three.
		game.player = Fighter("Player", attacks);
		game.enemy = Fighter("Enemy", attacks);
		// The player moves from x = -5 to x = -1, and the enemy from x = 5 to x = 1.
		game.playerInitialPosition = Scenes.Object("PlayerStart", null, new Vector3(-5, 0, 0)).transform;
		game.playerFinalPosition = Scenes.Object("PlayerFight", null, new Vector3(-1, 0, 0)).transform;
		game.enemyInitialPosition = Scenes.Object("EnemyStart", null, new Vector3(5, 0, 0)).transform;
		game.enemyFinalPosition = Scenes.Object("EnemyFight", null, new Vector3(1, 0, 0)).transform;
		Scenes.SpriteButton("Attack", null, g, "ShowPlayerOptions");
		game.playerOptions = Scenes.Inactive(Scenes.Object("Options"));
		// OptionOne, OptionTwo and OptionThree follow the list's order of fire, water, earth.
		Scenes.SpriteButton("Fire", game.playerOptions.transform, g, "OptionOne");
		Scenes.SpriteButton("Water", game.playerOptions.transform, g, "OptionTwo");
		Scenes.SpriteButton("Earth", game.playerOptions.transform, g, "OptionThree");
		game.hearts = new List<GameObject>();
		// Three hearts are created, named Heart1 to Heart3, all with the same sprite.
		for (int i = 1; i <= 3; i++)
			game.hearts.Add(Scenes.Sprite("Heart" + i, null, "coracao").gameObject);
		game.scoreDisplay = Scenes.Text("Score", null, "0");
		game.outcomeDisplay = Scenes.Text("Outcome", null);
		game.outcomePopup = Scenes.Sprite("OutcomePopup", null, "resultado").gameObject.AddComponent<JoKenPoOutcomePopup>();
		game.outcomePopup.options = attacks;
		game.outcomePopup.myRenderer = game.outcomePopup.GetComponent<SpriteRenderer>();
		Scenes.Inactive(game.outcomePopup.gameObject);
		game.tutorial = Scenes.Text("Tutorial", null, "Fogo vence terra, terra vence água, água vence fogo!").gameObject;
		Scenes.SpriteButton("TutorialOff", game.tutorial.transform, g, "TutorialOff");
		Scenes.SpriteButton("ExitButton", null, g, "Exit");
		// The panel comes from the shared Scenes.GameOver helper. Only its score and coin texts
		// are added here.
		game.gameOver = Scenes.GameOver<JoKenPoGameOver>();
		game.gameOver.scoreDisplay = Scenes.Text("Score", game.gameOver.transform);
		game.gameOver.coinDisplay = Scenes.Text("Coins", game.gameOver.transform);
	}

	static GameObject Fighter(string name, List<Sprite> attacks)
	{
		// Each fighter starts by showing the neutral sprite.
		var fighter = Scenes.Sprite(name, null, "neutro").gameObject.AddComponent<JoKenPoSpriteManager>();
		fighter.options = attacks;
		return fighter.gameObject;
	}
}
