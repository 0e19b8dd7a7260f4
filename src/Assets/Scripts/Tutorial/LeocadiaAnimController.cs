/*
 * Animates the Leocadia character. SetAnimationState writes the state integer and raises
 * AnimChanged, plays a sound only for POKE, logs an analytics interaction and clears the flag two
 * frames later. The static instance is set in Awake so other scripts, such as AnimationTester, can
 * reach it.
 */
using UnityEngine;
using System.Collections;

public class LeocadiaAnimController : MonoBehaviour {
	
	//--------ANIMATION STATES
	public enum LeocadiaAnimationState{
		IDLE = 0,
		SPELLFAIL = 1,
		SPELLRIGHT = 2,
		POKE = 3
	};

	//-------COMPONENTS
	public Animator anim;	
	public static LeocadiaAnimController instance;

    void Awake()
    {
        instance = this;
		anim = GetComponent<Animator>();
    }

	public void SetAnimationState(LeocadiaAnimationState stateToSet)
	{
		anim.SetInteger("AnimState",(int)stateToSet);
		anim.SetBool("AnimChanged", true);

		if (stateToSet == LeocadiaAnimationState.POKE) {
			SoundController.Static_PlaySound (ClipID.SFX_POKE_LEOCADIA, false, 0);
		}
		AnalyticsController.static_LogEvent("/biblioteca/leocadia", "interacao");

		StartCoroutine ("AnimationStateSet");
	}

	
	IEnumerator AnimationStateSet()
	{
		yield return null;
		yield return null;
		anim.SetBool("AnimChanged",false);
	}

	public void Poke()
	{
		SetAnimationState (LeocadiaAnimationState.POKE);
	}
}
