/*
 * Flags for the tamagotchi's current action state. ClearActions resets them to idle in human form
 * with no pending spell, but it leaves isInSleepTime unchanged.
 */
using UnityEngine;
using System;

[Serializable]
public class TamagotchiBehaviour {
	
	public bool isBusy = false;
	public bool isForcedAction = false;
	public bool isInSleepTime = false;
	public bool isExecutingSimpleAction = false;
	public bool isStudying = false;
	public Forms currentForm = Forms.HUMAN;
	public float currentActionTime = 0f;
	public bool callSpellOnActionEnd = false;
	public string spellMethodName = null;

	public void ClearActions () {
		this.isBusy = false;
		this.isForcedAction = false;
		this.isExecutingSimpleAction = false;
		this.isStudying = false;
		this.currentForm = Forms.HUMAN;
		this.callSpellOnActionEnd = false;
		this.currentActionTime = 0f;
		this.spellMethodName = null;
	}
	
}
