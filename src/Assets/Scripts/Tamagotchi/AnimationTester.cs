/*
 * Drives an Animator from a TamagotchiAnimationState and exposes parameterless methods that each
 * play one sound clip or set Leocadia's state. SetAnimationState writes the state integer and
 * raises AnimationChanged, and a coroutine clears that flag a frame later, so the flag acts as a
 * one-shot pulse. Ticking changeAnim replays the current animState on the next Update.
 */
using UnityEngine;
using System.Collections;

public class AnimationTester : MonoBehaviour {
	public TamagotchiController.TamagotchiAnimationState animState;
		
	public Animator anim;	
	public bool changeAnim;	
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Waits one frame before clearing the flag, so the Animator sees it set during at least one
	/// update.
	/// </summary>
	IEnumerator AnimationStateSet()
	{
		yield return null;
		anim.SetBool("AnimationChanged",false);
	}
	
	public void SetAnimationState(TamagotchiController.TamagotchiAnimationState stateToSet)
	{
		
		this.animState = stateToSet;
		anim.SetInteger("AnimState",(int)animState);
		anim.SetBool("AnimationChanged",true);
		anim.SetBool("IsHuman",true);
		anim.SetBool("IsMouseBunny",false);
		anim.SetBool("IsBat",false);
		
		// Stopping by name first restarts the wait when states are set in quick succession.
		// Without it, an older coroutine could clear the flag raised by the newer call.
		this.StopCoroutine("AnimationStateSet");
		this.StartCoroutine("AnimationStateSet");
		
		this.animState = stateToSet;
	}

	public void PlayChangePage()
	{
		SoundController.Static_PlaySound (ClipID.SFX_TURNPAGE, false, 0);
	}
	
	public void PlaySpellExplode()
	{
		SoundController.Static_PlaySound(ClipID.SFX_EXPLOSION1,false,0);
	}
	
	public void PlaySpellSuccess()
	{
		SoundController.Static_PlaySound(ClipID.SFX_MAGIC,false,0);
	}

	public void PlayPuff()
	{
		SoundController.Static_PlaySound(ClipID.SFX_PUFF,false,0);
	}

	public void MagicShower()
	{
		SoundController.Static_PlaySound(ClipID.SFX_MAGIC_SHOWER,false,0);
	}

	public void MagicBrush()
	{
		SoundController.Static_PlaySound(ClipID.SFX_MAGIC_BRUSH,false,0);
	}

	public void PlayGrandmaBertaSuccess()
	{
		// The Leocadia controller may not exist in the current scene, so the call is skipped when
		// its instance is null.
		if (LeocadiaAnimController.instance) {
			LeocadiaAnimController.instance.SetAnimationState(LeocadiaAnimController.LeocadiaAnimationState.SPELLRIGHT);
		}
	}
	
	public void PlayGrandmaBertaFail()
	{
		if (LeocadiaAnimController.instance) {
			LeocadiaAnimController.instance.SetAnimationState(LeocadiaAnimController.LeocadiaAnimationState.SPELLFAIL);
		}
	}
	
	public void PlaySpellFail()
	{
		SoundController.Static_PlaySound(ClipID.SFX_FAIL,false,0);
	}
	
	void Update() {
		
		if(changeAnim)
		{
			SetAnimationState(animState);
			changeAnim = false;
		}
		
	}
}
