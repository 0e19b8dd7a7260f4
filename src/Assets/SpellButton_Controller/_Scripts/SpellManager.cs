/*
 * Keeps the list of spells loaded from MemoryCard and turns a spell request into an action for the
 * tamagotchi. SetSpell checks, in order, that no transition is running, that the required
 * attributes are met, and that the cooldown has expired. It then sends the player to the spell's
 * scene through SpellSceneSetter if needed, checks the tamagotchi is awake and not busy, and
 * finally hands over the action and spell method name, logs analytics and closes the UI. The
 * remaining public methods are the spell effects themselves, each guarded by the same awake check,
 * except CancelFog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds per-spell data and progress: learning time, the flags for new-spell effects, a target
/// scene, attribute requirements and rewards, and the action to run.
/// </summary>
[System.Serializable]
public class SpellDetails
{
    public Spell spellIndentifier;
    public string spellName;
    public string spellDescription;
    public string spellMethodName;
    public bool enabled;
    public float timeToLearn;
    public float currentTimeStudied;
    public bool recentEnabled;
    public bool showNewSpellBarEffect;
    public bool showNewSpellButtonEffect;
    public string screenToGo;
    public AttributesRequired attributesRequired;
    public AttributesModifier attributesAlreadyGiven;
    public AttributesModifier attributes;
    public TamagotchiSimpleAction action;
}
public class SpellManager : MonoBehaviour
{
    public static SpellManager instance;
    public List<SpellDetails> spells;

    public ParticleSystem kitchenFridgeEffect;

    void Awake()
    {
        // The first SpellManager wins, and any later one is destroyed before touching the spell
        // list.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        // Loads saved data on first use, so the spell list comes from the memory card.
        if(MemoryCard.IsLoaded == false)
        {
            MemoryCard.Load();
        }

        spells = MemoryCard.GetSpells();
    }

    void Start()
    {
        for (int i = 0; i < spells.Count; i++)
        {

            // Removes the owl and geographer conjure spells from the list. The i-- re-checks the
            // index that now holds the next element. For example, removing index 2 moves old index
            // 3 to 2, and the loop visits 2 again.
            if (spells[i].spellIndentifier == Spell.CONJUREGEOGRAPHER || spells[i].spellIndentifier == Spell.CONJUREOWL)
            {
                spells.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Returns the first entry with a matching identifier, or null when the spell is not in the
    /// list.
    /// </summary>
    public SpellDetails GetSpellAttributes(Spell requiredSpell)
    {
        foreach (SpellDetails spell in spells)
        {
            if (requiredSpell == spell.spellIndentifier)
            {
                return spell;
            }
        }

        return null;
    }

    public void SetBookSpell(Spell spellIndent)
    {
        SetSpell(spellIndent);
    }

    public void SetSpell(Spell spellIndent)
    {
        if (TransitionManager.instance.doingTransition)
            return;

        SpellDetails spell = GetSpellAttributes(spellIndent);

        if (!GameActionsController.instance.HasRequiredAttributes(spell.action.attributesRequired))
            return;

        // A positive cooldown, in seconds, blocks the spell and shows how long to wait. For
        // example, 3725 s gives 1 hour and 2 minutes, and 0.4 s gives Seconds 0, shown as 1
        // second.
        if (spell.action.currentCooldown > 0)
        {
            System.TimeSpan ts = System.TimeSpan.FromSeconds(spell.action.currentCooldown);
            SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE);
            string text = "Você deve esperar \n\n";
            if (ts.Hours > 0)
                text += ts.Hours + " horas " + ((ts.Minutes > 0) ? (" e " + ts.Minutes + " minutos") : string.Empty);
            else if(ts.Minutes >= 1)
                text += ts.Minutes + " minutos";
            else
                text += (ts.Seconds + 1) + " segundos";

            text += "\n\nparar fazer isso.";
            InterfaceController.instance.CreateWarningScreen(text, null, "Close", false);
            return;
        }

        // The new-spell highlights are cleared before the scene check, so they go off even when
        // the cast is deferred to another scene.
        spell.showNewSpellButtonEffect = false;
        spell.showNewSpellBarEffect = false;

        

        // A spell tied to another scene is handed to SpellSceneSetter, which loads that scene and
        // calls SetSpell again there.
        if (!string.IsNullOrEmpty(spell.screenToGo) && spell.screenToGo != Application.loadedLevelName)
        {
            SpellSceneSetter.instance.SetSpellScene(spell);
            return;
        }

        if (!GameActionsController.instance.IsAwake(true) || TamagotchiController.instance.tamagotchiBehaviour.isBusy)
        {
            SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE);
            return;
        }

        SoundController.Static_PlaySound(ClipID.SFX_CLICK);

        // The tamagotchi receives the action to perform and the name of the spell method to run.
        TamagotchiController.instance.SetSimpleAction(spell.action);
        TamagotchiController.instance.SetSpellToCast(spell.spellMethodName);

        AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/" + spell.spellName.ClearSpecialLetters(), "feitico");

        List<Spell> transformList = new List<Spell>
        {
            Spell.TRANSFORMBAT,
            Spell.TRANSFORMBUNNY,
            Spell.TRANSFORMHUMAN,
            Spell.TRANSMORPHMOUSE
        };

        // Transformation spells log a second analytics event on top of the general spell event.
        if (transformList.Contains(spell.spellIndentifier))
        {
            AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/" + spell.spellName.ClearSpecialLetters(), "transformacao");
        }

        // An open action bar is folded away before the interface closes.
        if(TamagotchiHUDController.instance.toggleActionBar)
            TamagotchiHUDController.instance.ToggleActionBar();

        InterfaceController.instance.Close();
    }

    #region Função dos feitiços

    public void ConjureFood()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        // The fridge effect is optional and plays only if the scene assigned one.
        if(kitchenFridgeEffect != null)
            kitchenFridgeEffect.Play();

        SoundController.Static_PlaySound(ClipID.SFX_MAGIC_FOOD);

        KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDFOOD, 1);
    }

    public void ConjureDrink()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        if (kitchenFridgeEffect != null)
            kitchenFridgeEffect.Play();

        SoundController.Static_PlaySound(ClipID.SFX_MAGIC_FOOD);

        KitchenFoodManager.instance.UpdateMyFoodList(FoodIdentifier.CONJUREDDRINK, 1);
    }

    public void TransmorphMouse()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        BodyPartsManager.instance.SetMouse();
        TamagotchiController.instance.OnTransmorph(Forms.MOUSE);
    }

    public void TransmorphBat()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;
        BodyPartsManager.instance.SetBat();
        TamagotchiController.instance.OnTransmorph(Forms.BAT);
    }

    public void TransmorphBunny()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;
        BodyPartsManager.instance.SetBunny();
        TamagotchiController.instance.OnTransmorph(Forms.BUNNY);
    }

    public void TransmorphHuman()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;
        // Turning back to human restores the body parts for the saved gender before switching
        // form.
        BodyPartsManager.instance.SetGender(TamagotchiController.instance.myCustomization.isMale);
        TamagotchiController.instance.OnTransmorph(Forms.HUMAN);
    }

    public void MagicShower()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;
    }

    public void MagicBrush()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;
    }

    public void ConjureOwl()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        PetManager.instance.ConfigurationPopup(PetEntity.PetType.OWL);
    }

    public void ConjureGeographer()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        PetManager.instance.ConfigurationPopup(PetEntity.PetType.GEOGRAPHER);

    }

    public void ConjureFogRed()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.REDFOG);
    }
    public void ConjureFogGreen()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.GREENFOG);
    }
    public void ConjureFogBlue()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.BLUEFOG);
    }
    public void ConjureFogYellow()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.YELLOWFOG);
    }

    public void Earthquake()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.EARTHQUAKE);
    }

    public void FloatingObject()
    {
        if (!GameActionsController.instance.IsAwake(true))
            return;

        ScreenEffectManager.instance.ActivateEffect(ScreenEffectManager.ActiveEffect.Active.FLOATING);
    }

    /// <summary>
    /// Cancelling fog skips the awake check that the other spell methods use.
    /// </summary>
    public void CancelFog()
    {
        ScreenEffectManager.instance.DeactivateFog();
    }
    #endregion
}
