/*
 * Drives the tutorial through scripted player commands and checks the start of Mila's balloon text
 * after each one. Each stage pairs a list of commands with the expected opening of the balloon.
 * Stage runs a pair through Play.Do and compares the result with the text that Balloon reads from
 * the scene. The first test plays FirstHalf, then opens a second Play on the same data path. It
 * expects that second game to resume in the library and plays SecondHalf to the end. The second
 * test checks that a step does not advance on another step's code.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Returns an empty string when the balloon text object is missing, so the StartsWith check
	/// fails and reports the expected text instead of throwing. Line breaks are removed and double
	/// spaces collapsed, so "Olá!\n  Eu" becomes "Olá!  Eu" and then "Olá! Eu".
	/// </summary>
	static string Balloon(Play play) { var b = play["TutorialMasterManager/Balloon/Text"]; return b == null ? "" : b.GetComponent<TextMesh>().text.Replace("\n", "").Replace("  ", " "); }

	// Each stage: the commands a player gives, then the start of what Mila says.
	static readonly (string[] commands, string says)[] FirstHalf =
	{
		(new[] { "wait 6", "key Mouse0", "wait 4.5" }, "Olá! Eu sou a Mila."),
		(new[] { "click FULLSCREEN_SHOWUP(Clone)" }, "Aqui em cima"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Estas garrafas"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Toque no botão de ações"),
		(new[] { "click ActionButton", "wait 1" }, "Vamos brincar?"),
		(new[] { "click Minigames/BroomCard", "wait 6", "click ExitButton", "wait 4.5" }, "Muito bem! Tome estas moedas"),
		(new[] { "click FULLSCREEN_SHOWCASH(Clone)" }, "Toque aqui para ver os cômodos"),
		(new[] { "click Places", "wait 0.5" }, "Vamos ao quarto!"),
		(new[] { "click RoomButton", "wait 4" }, "Este é o quarto."),
		(new[] { "click ActionButton", "wait 1" }, "Toque em dormir"),
		(new[] { "click SLEEP" }, "Dormindo, a energia volta."),
		(new[] { "click FULLSCREEN_EMPTY(Clone)", "wait 31" }, "Abra os cômodos."),
		(new[] { "click Places", "wait 0.5" }, "Vamos ao banheiro!"),
		(new[] { "click BathroomButton", "wait 4" }, "Hora do banho!"),
		(new[] { "click ActionButton", "wait 1" }, "Toque em tomar banho"),
		(new[] { "click SHOWER" }, "Limpinho!"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)", "wait 7" }, "Abra os cômodos."),
		(new[] { "click Places", "wait 0.5", "click KitchenButton", "wait 4" }, "Está com fome?"),
		(new[] { "click ActionButton", "wait 1" }, "Toque na geladeira."),
		(new[] { "click Fridge" }, "Escolha uma comida."),
		(new[] { "click FridgeScreen/CONJUREDFOOD", "wait 4.2" }, "Barriga cheia!"),
		(new[] { "click Places", "wait 0.5", "click LibraryButton", "wait 4" }, "Esta é a biblioteca."),
	};

	/// <summary>
	/// The restarted game already shows the library balloon, so the first stage here is the click
	/// that follows it.
	/// </summary>
	static readonly (string[] commands, string says)[] SecondHalf =
	{
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Abra as ações."),
		(new[] { "click ActionButton", "wait 1" }, "Toque no livro"),
		(new[] { "click Book" }, "Escolha o feitiço Transformar em Rato"),
		(new[] { "click SpellsScreen/Transformar em Rato" }, "Toque em estudar"),
		(new[] { "click SpellsScreen/Study", "wait 16" }, "O aprendiz está estudando"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Abra as ações e use o feitiço novo!"),
		(new[] { "click ActionButton", "wait 1", "click Transformar em Rato", "wait 3.2" }, "Agora use Forma Humana"),
		(new[] { "click ActionButton", "wait 1", "click Forma Humana", "wait 3.2" }, "Os feitiços dão experiência"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Subindo de nível"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Tire uma foto"),
		(new[] { "click CameraButton", "wait 0.5" }, "Agora abra a mochila."),
		(new[] { "click InventoryButton", "wait 1" }, "Toque no álbum"),
		(new[] { "click Inventory/AlbumButton", "wait 4.5" }, "Aqui ficam todas as suas fotos."),
		(new[] { "click FULLSCREEN_ALBUM(Clone)" }, "Toque em voltar."),
		(new[] { "click PhotoAlbum/Back", "wait 4.5" }, "Na mochila ficam os seus itens."),
		(new[] { "click Inventory/StoreButton", "wait 4.5" }, "Bem-vindo à loja!"),
		(new[] { "click ItemShelf" }, "Passe a página."),
		(new[] { "click StoreItems/NextPage" }, "Toque na almofada lilás."),
		(new[] { "click StoreItems/Pages/Page_2/Slot3/StoreItem(Clone)", "wait 0.5" }, "Compre a almofada!"),
		(new[] { "click PopupBuyTutorial(Clone)/Canvas/Buy", "wait 0.5" }, "Muito bem!"),
		(new[] { "click PopupSuccessBuy(Clone)/Canvas/OkButton", "wait 0.5" }, "Agora volte para a sala."),
		(new[] { "click Back", "wait 4.5" }, "Olha a almofada nova"),
		(new[] { "click FULLSCREEN_EMPTY(Clone)" }, "Pronto!"),
	};

	static void Stage(Play play, (string[] commands, string says) stage)
	{
		play.Do(stage.commands);
		// Only a prefix is compared, so text after the quoted opening may change without failing
		// the stage.
		Assert.StartsWith(stage.says, Balloon(play));
	}

	[Fact]
	public void ANewGameIsPlayedThroughEveryTutorialStepToItsEndAndARestartResumesAtTheSavedGroup()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do(Play.NewGame);
			foreach (var stage in FirstHalf) Stage(play, stage);
			// After FirstHalf, the saved TutorialPhaseTurn must be 5. The restart below depends on
			// this stored value.
			Assert.Equal(5, PlayerPrefs.GetInt("TutorialPhaseTurn"));
			// Reuses the first game's DataPath, so this Play loads the saved state rather than
			// starting a new game. The outer Play is still open while it runs.
			using (var again = new Play("Lobby", play.DataPath))
			{
				again.Do("click PlayButton", "wait 3", "wait 0.1");
				// The restart must land in Library, the room where the first half ended.
				Assert.Equal("Library", Application.loadedLevelName);
				Assert.StartsWith("Esta é a biblioteca.", Balloon(again));
				foreach (var stage in SecondHalf) Stage(again, stage);
				// The last SecondHalf stage leaves the tutorial running. One more click ends it.
				Assert.False(TutorialMasterManager.IsEnded);
				again.Do("click FULLSCREEN_EMPTY(Clone)");
				Assert.True(TutorialMasterManager.IsEnded);
				Assert.Equal(TamagotchiItem.ItemType.PAD_BLUE, TamagotchiController.instance.GetUsingItemOf("pad"));
				again.Do("click InventoryButton", "wait 1");
				Assert.True(again["Inventory/Glow"] != null && again["Inventory/AdventureButton/Glow"] != null);
			}
		}
	}

	[Fact]
	public void AStepIsCompletedOnlyByItsOwnCode()
	{
		using (var play = new Play("Lobby"))
		{
			play.Do(Play.NewGame);
			// Replays the opening stage, but waits 3 seconds instead of 4.5.
			play.Do("wait 6", "key Mouse0", "wait 3");
			// the next step shows its balloon without Mila
			var group = UnityEngine.Object.FindObjectOfType<TutorialMasterManager>().tutorialGroups[0];
			// Moves forward one step, marks that step to hide the character, then moves back. The
			// current step is unchanged, and only the next step is altered.
			group.currStep++;
			group.CurrStep.hideCharacter = true;
			group.currStep--;
			// This click advances to the altered step. Its balloon text must still appear.
			play.Do("click FULLSCREEN_SHOWUP(Clone)");
			Assert.StartsWith("Aqui em cima", Balloon(play));
			play.Do("click FULLSCREEN_EMPTY(Clone)", "click FULLSCREEN_EMPTY(Clone)");
			// These clicks happen while the action-button step is current, so none of them are
			// that step's own action.
			play.Do("click Places", "click Minigames/BroomCard", "wait 0.5");
			// Offers the code "broom" to the current step. The balloon and the phase turn show
			// that the step did not complete.
			TutorialMasterManager.TryCompleteCurrStep("broom");
			Assert.StartsWith("Toque no botão de ações", Balloon(play));
			Assert.Equal(0, PlayerPrefs.GetInt("TutorialPhaseTurn"));
		}
	}
}
