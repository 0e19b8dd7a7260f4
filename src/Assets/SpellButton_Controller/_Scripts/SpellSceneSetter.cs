/*
 * Carries a spell across a scene change. SetSpellScene records the spell and starts a transition
 * to the spell's scene. After the load, a coroutine waits for the transition to end plus one more
 * second, then casts through SpellManager.SetSpell. Only the first instance is kept, and it
 * persists across loads.
 */
using System.Collections;
using UnityEngine;

public class SpellSceneSetter : MonoBehaviour {
    public bool hasSpellToCast;
    public Spell spellToCast;
    public static SpellSceneSetter instance;

    private void Awake()
    {
        if (instance)
            Destroy(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void OnLevelWasLoaded()
    {
        if (hasSpellToCast)
        {
            // Runs only when a spell was queued before the load.
            StartCoroutine("WaitForTransitionAndCast");
        }
    }

    private IEnumerator WaitForTransitionAndCast()
    {
        while (TransitionManager.instance.doingTransition)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);

        // The flag is cleared before casting. Otherwise a later load would cast the same spell
        // again.
        hasSpellToCast = false;
        SpellManager.instance.SetSpell(spellToCast);
    }

    public void SetSpellScene(SpellDetails spell)
    {
        spellToCast = spell.spellIndentifier;
        hasSpellToCast = true;
        TransitionManager.instance.TransitionIn(spell.screenToGo, true, false, false);      
    }
}
