/*
 * Plays a tk2d clip on demand and goes back to the clip that was current at Start after
 * animationTime. PlayAnim first logs an analytics event chosen by the object's name. When
 * activableInNightTime is false, the object stops responding during GameActionsController's sleep
 * time: Update disables itself, stops the animator, disables the button and shows the night frame.
 */
using UnityEngine;
using System.Collections;

public class Tk2dAnimCaller : MonoBehaviour {
	public string animToCall;
	public float animationTime;
	public bool activableInNightTime = true;
	public string frameToSetInNightTime = "vela_off011";
	private string initialAnim;
	private tk2dSpriteAnimator myAnim;

	void Start()
	{
		myAnim = GetComponent<tk2dSpriteAnimator>();
		// Without a tk2dSpriteAnimator, initialAnim stays unset and PlayAnim returns before
		// playing anything.
		if(myAnim == null)
		{
			return;
		}
		initialAnim = myAnim.CurrentClip.name;
	}

	public void PlayAnim()
	{
			switch (gameObject.name) {
		case "relogio":	
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/relogio", "interacao");
			break;

		case "saco_moedas":
			AnalyticsController.static_LogEvent("/" + AnalyticsController.GetCurrentScene() + "/moedas", "interacao");
			break;

		case "candle":
			AnalyticsController.static_LogEvent("/biblioteca/vela", "interacao");
			break;

		default:
			break;
			}


		if(!activableInNightTime && GameActionsController.instance.IsInSleepTime())
		{
			return;
		}

		if(myAnim == null)
		{
			return;
		}

		// Skipping a clip that is already playing stops repeated taps from restarting it and from
		// stacking extra return coroutines.
		if(!myAnim.IsPlaying(animToCall) && !string.IsNullOrEmpty(animToCall))
		{			
			myAnim.Play(animToCall);
			StartCoroutine("PlayInitialAnim");
		}

	}

	IEnumerator PlayInitialAnim()
	{
		yield return new WaitForSeconds(animationTime);
		if(myAnim != null)
		{
			myAnim.Play(initialAnim);
		}
	}

	void Update()
	{
		if(!activableInNightTime)
		{
			if(GameActionsController.instance.IsInSleepTime())
			{
				// Disabling this component stops Update, so the daytime branch below never enables
				// the button again for this object.
				this.enabled = false;
				if(myAnim != null)
				{
					myAnim.Stop();
				}
				if(GetComponent<tk2dButton>())
				{
					GetComponent<tk2dButton>().enabled = false;
				}
				if(GetComponent<tk2dSprite>())
				{
					GetComponent<tk2dSprite>().SetSprite(frameToSetInNightTime);
				}
			}
			else
			{
				if(GetComponent<tk2dButton>())
				{
					GetComponent<tk2dButton>().enabled = true;
				}
			}
		}
	}

	
}
