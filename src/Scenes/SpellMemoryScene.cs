/*
 * Builds the spell memory mini-game on top of the house scene from MainRoomScene.Home. A
 * SpellMemoryManager is given the home's apprentice, four of its animation states, and four
 * direction buttons, each sending its GameObject to the manager and carrying hidden right and
 * wrong feedback sprites. Status texts, a tutorial with a dismiss button, an exit button and a
 * game-over panel with score and coin texts complete it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SpellMemoryScene
{
	public static void Build()
	{
		// The apprentice shows the sequence with its animations, in the house's setting.
		var home = MainRoomScene.Home();
		var game = Scenes.Object("SpellMemoryManager").AddComponent<SpellMemoryManager>();
		var g = game.gameObject;
		// Set through Scenes.Set rather than assigned directly, unlike the fields below.
		Scenes.Set(game, "gameTag", "/sala/siga-o-mestre");
		game.tamagochiGO = home.apprentice.gameObject;
		// The manager is given exactly these four states: spell right, spell fail, wave and happy.
		game.availableClips = new List<TamagotchiController.TamagotchiAnimationState>
		{
			TamagotchiController.TamagotchiAnimationState.SPELLRIGHT, TamagotchiController.TamagotchiAnimationState.SPELLFAIL,
			TamagotchiController.TamagotchiAnimationState.WAVE, TamagotchiController.TamagotchiAnimationState.HAPPY,
		};
		game.sequenceNumber = Scenes.Text("SequenceNumber", g.transform);
		// The get-ready, start and next prompts are created inactive; the sequence number and
		// score texts start visible.
		game.getReady = Scenes.Inactive(Scenes.Text("GetReady", g.transform, "Preparar...").gameObject);
		game.startDisplay = Scenes.Inactive(Scenes.Text("Start", g.transform, "Já!").gameObject);
		game.nextDisplay = Scenes.Inactive(Scenes.Text("Next", g.transform, "Muito bem!").gameObject);
		game.scoreDisplay = Scenes.Text("Score", g.transform, "0");
		// White and gray are the colors for enabled and disabled player buttons.
		game.enableButtonColor = Color.white;
		game.disableButtonColor = Color.gray;
		game.playerButtons = Scenes.Object("Buttons", g.transform);
		game.allButtons = new List<GameObject>();
		foreach (var direction in new[] { "Up", "Down", "Left", "Right" })
		{
			// Each button's message is its direction plus "Button", for example "Up" sends
			// "UpButton" to the manager.
			var button = Scenes.SpriteButton(direction, game.playerButtons.transform, g, direction + "Button");
			button.sendGameObject = true;
			var feedback = button.gameObject.AddComponent<GeniusButtonRef>();
			feedback.right = Scenes.Inactive(Scenes.Sprite("Right", button.transform, "certo").gameObject);
			feedback.wrong = Scenes.Inactive(Scenes.Sprite("Wrong", button.transform, "errado").gameObject);
			game.allButtons.Add(button.gameObject);
		}
		// Greyed and disabled, as between rounds, until the first sequence is shown.
		game.isBusy = true;
		// The tutorial text has no parent, so it sits outside the manager's object; its
		// TutorialOff button still messages the manager.
		game.tutorial = Scenes.Text("Tutorial", null, "Repita os feitiços do aprendiz na mesma ordem!").gameObject;
		Scenes.SpriteButton("TutorialOff", game.tutorial.transform, g, "TutorialOff");
		Scenes.SpriteButton("ExitButton", null, g, "Exit");
		game.gameOver = Scenes.GameOver<SpellMemoryGameOver>();
		game.gameOver.score = Scenes.Text("Score", game.gameOver.transform);
		game.gameOver.coinScore = Scenes.Text("Coins", game.gameOver.transform);
	}
}
