/*
 * Shows a clipped overlay on the parent tk2dButton while that button's action or spell is cooling
 * down. Start asks the parent button whether it sends a spell or executes an action, then fetches
 * the matching TamagotchiSimpleAction from SpellManager or GameActionsController. Update polls
 * that object's currentCooldown each frame.
 */
using UnityEngine;

public class CooldownFeedback : MonoBehaviour {
	//public
	public TamagotchiSimpleAction myCooldown;//currentCooldown
	public bool isAction;
	public ExecutableActions action;
	public bool isSpell;
	public Spell spell;

	//private
	void Start () {
		if (transform.parent.gameObject.GetComponent<tk2dButton> ().sendSpell) {
			isSpell = true;
			spell = transform.parent.gameObject.GetComponent<tk2dButton> ().spellToSend;
			
		} else {
			isAction = true;
			action = transform.parent.gameObject.GetComponent<tk2dButton> ().actionToExecute;
		}

		if (isAction) {
			myCooldown = GameActionsController.instance.GetActionParameters (action);
		} else if(isSpell) {
			myCooldown = SpellManager.instance.GetSpellAttributes(spell).action;
		}
	}

	void Update () {
		// A zero currentCooldown means ready, so the overlay is hidden.
		if (myCooldown != null && myCooldown.currentCooldown != 0) {
			GetComponent<Renderer> ().enabled = true;
			// The lower clip edge is one minus the remaining fraction, so the overlay shrinks as
			// the cooldown runs out.
			GetComponent<tk2dClippedSprite> ().clipBottomLeft = new Vector2 (0f, 1f - myCooldown.currentCooldown / myCooldown.cooldown);
		} else {
			GetComponent<Renderer> ().enabled = false;
		}
	}
}
