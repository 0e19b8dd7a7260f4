/*
 * Exercises spells in a saved game. It covers studying from the Library's book, casting from the
 * action bar or the book, a spell whose scene differs from the current one, the fog effects, and
 * the book's ordering and level check. Spell(...) looks up a SpellDetails in SpellManager; inside
 * the class that method's name hides the Spell enum, hence global::Spell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellsTests
{
	static TamagotchiAttributes Attributes { get { return TamagotchiController.instance.myTamagotchiAttributes; } }
	static SpellDetails Spell(Spell spell) { return SpellManager.instance.GetSpellAttributes(spell); }

	[Fact]
	public void StudyingASpellInTheLibraryGivesItsAttributesOverItsTimeThenEnablesIt()
	{
		using (var play = Play.SavedGame("Library"))
		{
			play.Do("wait 1", "click Book");
			// The book opens on the spread numbered 1 and 2.
			Assert.Equal(new[] { "1", "2" }, new[] { "LeftPage", "RightPage" }.Select(n => play["SpellsScreen/" + n].GetComponent<TextMesh>().text));
			play.Do("click SpellsScreen/Transformar em Rato");
			Assert.Equal(("Transformar em Rato", "Magia nível 1"), (play["SpellsScreen/Title"].GetComponent<TextMesh>().text, play["SpellsScreen/Level"].GetComponent<TextMesh>().text));
			play.Do("click SpellsScreen/Study");
			Assert.Null(play["SpellsScreen"]);
			// Choosing Study closes the screen and puts the apprentice into study.
			Assert.True(TamagotchiController.instance.tamagotchiBehaviour.isStudying);
			play.Do("wait 7.5");
			// Halfway through the study, experience is near 5 of the 10 it gives, and the spell
			// stays disabled until the study ends.
			Assert.InRange(Attributes.experience, 4.5f, 5.5f);
			Assert.False(Spell(global::Spell.TRANSMORPHMOUSE).enabled);
			play.Do("wait 8");
			Assert.True(Spell(global::Spell.TRANSMORPHMOUSE).enabled);
			Assert.Equal(10f, Attributes.experience, 1);
			play.Do("click Book");
			// Once the spell is enabled, its page offers Use.
			Assert.True(play["SpellsScreen/Use"] != null);
		}
	}

	[Fact]
	public void AConjureCastFromTheActionBarPutsItsFoodInTheFridgeThenItsCooldownRefusesIt()
	{
		using (var play = Play.SavedGame("Kitchen"))
		{
			play.Do("wait 1");
			// The spell and the level it needs are set by hand, skipping study.
			Spell(global::Spell.CONJUREFOOD).enabled = true;
			Attributes.level = 2;
			play.Do("click ActionButton", "wait 1", "click Conjurar Comida");
			// Mana is taken as soon as the cast starts.
			Assert.Equal(85f, Attributes.mana);
			play.Do("wait 3.1");
			// Once the cast completes, the fridge's 3 foods become 4.
			Assert.Equal(4, KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDFOOD).quantity);
			Assert.True(Spell(global::Spell.CONJUREFOOD).action.currentCooldown > 50);
			play.Do("click ActionButton", "wait 1", "click Conjurar Comida");
			// A second cast during the cooldown is refused with a popup telling the player to
			// wait.
			Assert.StartsWith("Você deve esperar", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
		}
	}

	[Fact]
	public void ATransformationCastFromTheBookChangesTheFormUntilTheHumanFormIsCast()
	{
		using (var play = Play.SavedGame("Library"))
		{
			play.Do("wait 1");
			// A chained assignment enables both the mouse form and the human form.
			Spell(global::Spell.TRANSMORPHMOUSE).enabled = Spell(global::Spell.TRANSFORMHUMAN).enabled = true;
			play.Do("click Book", "click SpellsScreen/Transformar em Rato", "click SpellsScreen/Use", "wait 3.1");
			Assert.Equal(Forms.MOUSE, TamagotchiController.instance.tamagotchiBehaviour.currentForm);
			Assert.True(play["Tamagotchi/Apprentice(Clone)/Mouse"] != null);
			Assert.True(TamagotchiController.instance.anim.GetBool("IsMouseBunny"));
			// Raises the apprentice's animation event by hand, which must make Leocadia play
			// SPELLRIGHT.
			play.Do("event Tamagotchi/Apprentice(Clone) PlayGrandmaBertaSuccess");
			Assert.Equal((int)LeocadiaAnimController.LeocadiaAnimationState.SPELLRIGHT, play["Leocadia"].GetComponent<Animator>().GetInteger("AnimState"));
			play.Do("click ActionButton", "wait 1", "click Forma Humana", "wait 3.1");
			Assert.Equal(Forms.HUMAN, TamagotchiController.instance.tamagotchiBehaviour.currentForm);
			Assert.Null(play["Tamagotchi/Apprentice(Clone)/Mouse"]);
		}
	}

	[Fact]
	public void ASpellOfAnotherSceneGoesThereFirstAndIsCastAfterTheTransition()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Spell(global::Spell.CONJUREDRINK).enabled = true;
			Attributes.level = 2;
			// Casting the drink spell from MainRoom first moves to the Kitchen. There
			// callSpellOnActionEnd marks the cast as pending, and it then adds one drink to the 3.
			play.Do("click ActionButton", "wait 1", "click Conjurar Bebida", "wait 4");
			Assert.Equal("Kitchen", Application.loadedLevelName);
			play.Do("wait 1.2");
			Assert.True(TamagotchiController.instance.tamagotchiBehaviour.callSpellOnActionEnd);
			play.Do("wait 3");
			Assert.Equal(4, KitchenFoodManager.instance.GetFridgeFood(FoodIdentifier.CONJUREDDRINK).quantity);
		}
	}

	[Fact]
	public void TheFogsShowUntilTheirSpellCancelsThem()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1");
			Attributes.level = 5;
			// Level 5 with every spell enabled makes both fog spells castable.
			foreach (var s in SpellManager.instance.spells) s.enabled = true;
			play.Do("click ActionButton", "wait 1", "click Névoa Vermelha", "wait 3.1");
			Assert.Equal(new Color(1f, 0.3f, 0.3f, 0.5f), play["ScreenEffectManager/Fog"].GetComponent<SpriteRenderer>().color);
			play.Do("click ActionButton", "wait 1", "click Dissipar Névoa", "wait 3.1");
			Assert.Null(play["ScreenEffectManager/Fog"]);
		}
	}

	[Fact]
	public void TheBookOrdersItsPagesByLevelAndRefusesASpellAboveTheLevel()
	{
		using (var play = Play.SavedGame("Library"))
		{
			play.Do("wait 1", "click Book");
			var levels = SpellManager.instance.spells.Select(s => s.attributesRequired.level).ToList();
			// The book's spells must come in non-decreasing order of required level.
			Assert.Equal(levels.OrderBy(l => l), levels);
			play.Do("click SpellsScreen/Next", "click SpellsScreen/Next");
			// Two Next clicks reach the last spread, whose left page is 5, with no Next button.
			Assert.Equal("5", play["SpellsScreen/LeftPage"].GetComponent<TextMesh>().text);
			Assert.Null(play["SpellsScreen/Next"]);
			play.Do("click SpellsScreen/Levitação", "click SpellsScreen/Study");
			// Levitação needs level 10, so Study is refused with a popup and no study starts.
			Assert.Contains("level 10", play["WarningPopUp/Text"].GetComponent<TextMesh>().text);
			Assert.False(TamagotchiController.instance.tamagotchiBehaviour.isStudying);
		}
	}
}
