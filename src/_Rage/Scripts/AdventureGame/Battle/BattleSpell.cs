/*
 * Moves a spawned spell in a straight line to its target over 1 s with iTween. On completion
 * iTween sends SpellFinished to this object, which tells the manager to resolve the hit and then
 * destroys the spell.
 */
using UnityEngine;

public class BattleSpell : MonoBehaviour
{
    public AdventureBattleManager myManager;

    public void ShootSpell(Transform target)
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", target.position, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "SpellFinished"));
    }

    public void SpellFinished()
    {
        // The manager is notified before the destroy, while randomSpell still holds this spell's
        // roll.
        myManager.OnSpellComplete();
        Destroy(gameObject);
    }
}
