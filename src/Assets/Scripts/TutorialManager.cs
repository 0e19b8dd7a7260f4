/*
 * Runs a phased tutorial in which each phase has a screen and a list of steps. Play sets up the
 * step at currentPhase and currentStep: a speech balloon, a bouncing arrow, and what ends the
 * step. That is either a click on a named or assigned collider, or any click on ScreenClick, which
 * sends NextStep. NextStep removes the balloon and arrow and advances, NextPhase moves to the next
 * phase's first step, and after the last phase the master manager is told the tutorial is over.
 * Steps with waitSeconds hide the screen behind the blocker until CancelBlockers runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	[System.Serializable]
	public class TutorialPhase
	{
		public GameObject tutorialScreen;
		public List<TutorialStep> steps;
	}
	
	[System.Serializable]
	public class TutorialStep
	{
		public string text;
		public TalkingChar talkingChar;
		public GameObject arrow;
		public GameObject handAnim;
		public GameObject specificClick;
		public string specificClickName;
		public string buttonName;
		public float waitSeconds;
		public bool feedTutorial;
		public bool spellTutorial;
	}
	
	public enum TalkingChar 
	{
		CHARBALLOON1,
		CHARBALLOON2,
		CHARBALLOON3,
		NONE
	}
	
	public List<TutorialPhase> tutorialPhases;
	public int currentPhase;
	public int currentStep;
	
	public string sceneRequired;
	public Transform positionBalloon1;
	public GameObject balloon1;
	public Transform positionBalloon2;
	public GameObject balloon2;
	public Transform positionBalloon3;
	public GameObject balloon3;
	
	private GameObject currentBalloon;
	
	public SpriteButton ScreenClick;
	
	public GameObject blocker;
	
	public GameObject tutorialHolder;
	
	private Collider colliderToCheck;
	
	public string tutorialPhase;
	
	public string requiresTutorialPhaseCompleted;
	
	public bool isLastTutorialPhase = false;
	
	public bool colliderToCheckWasClicked;
	
	private TutorialPhase thisPhase;
	private TutorialStep thisStep;
	
	
	public void Play()
	{
		// Every Play call writes 1 under the tutorialPhase key in PlayerPrefs.
		PlayerPrefs.SetInt(tutorialPhase, 1);
		
		thisPhase = tutorialPhases[currentPhase];
		thisPhase.tutorialScreen.SetActive(true);
		
		thisStep = thisPhase.steps[currentStep];
		
		if(thisStep.arrow != null)
		{
			thisStep.arrow.SetActive(true);
		}
		
		
		// When a scene object with this name is found, it replaces the inspector-assigned
		// specificClick for this step.
		if(thisStep.specificClickName != null)
		{
			GameObject go = GameObject.Find(thisStep.specificClickName);
			
			if(go)
			{
				thisStep.specificClick = go;
			}
		}
		
		GameObject talkingGameObj = null;
		
		Transform balloonTransform = null;
		
		// The line width for balloon text depends on the balloon: 20, 26 or 35 characters for
		// balloons 1 to 3. NONE creates no balloon.
		int charsPerLine = 0;
		
		switch(thisStep.talkingChar)
		{
		case TalkingChar.CHARBALLOON1:
			talkingGameObj = balloon1;
			charsPerLine = 20;
			balloonTransform = positionBalloon1;
			break;
		case TalkingChar.CHARBALLOON2:
			talkingGameObj = balloon2;
			balloonTransform = positionBalloon2;
			charsPerLine = 26;
			break;
		case TalkingChar.CHARBALLOON3:
			talkingGameObj = balloon3;
			balloonTransform = positionBalloon3;
			charsPerLine = 35;
			break;
		case TalkingChar.NONE:
			break;
		}
		
		if(talkingGameObj != null)
		{
			// The balloon is a new instance parented to its anchor with a zero local position, so
			// it sits exactly on the anchor; NextStep destroys it.
			currentBalloon = (GameObject)Instantiate(talkingGameObj, balloonTransform.position, Quaternion.identity);
			currentBalloon.transform.parent = balloonTransform;
			currentBalloon.transform.localPosition = Vector3.zero;
			currentBalloon.GetComponentInChildren<TextMesh>().text = TextLineBreak.CheckLineBreak(thisStep.text, charsPerLine);
		}
		
		Vector3 arrowOriginalPosition = thisStep.arrow != null ? thisStep.arrow.transform.position : Vector3.zero;
		
		colliderToCheck = null;
		
		// A click target can come from a scene object named buttonName or from specificClick. When
		// both have colliders, specificClick wins because it is assigned second. The chosen object
		// is sent SetObjectWaitingForClick with this GameObject.
		if(thisStep.specificClick && thisStep.specificClick.GetComponent<Collider>() || !string.IsNullOrEmpty(thisStep.buttonName))
		{
			if(!string.IsNullOrEmpty(thisStep.buttonName))
			{
				GameObject go = GameObject.Find(thisStep.buttonName);
				
				if(go != null)
				{
					colliderToCheck = go.GetComponent<Collider>();
					
					if(colliderToCheck)
					{
						colliderToCheck.gameObject.SendMessage("SetObjectWaitingForClick", gameObject);
					}
				
				}
			}
			
			if(thisStep.specificClick && thisStep.specificClick.GetComponent<Collider>())
			{
				colliderToCheck = thisStep.specificClick.GetComponent<Collider>();
			
				colliderToCheck.gameObject.SendMessage("SetObjectWaitingForClick", gameObject);
			}
			
		}
		
		// With no click target and no feed or spell flag, any screen click advances the step.
		// Otherwise ScreenClick is disabled, and progress relies on ColliderWasClicked or another
		// call to NextStep.
		if(colliderToCheck == null && thisStep.specificClick == null && !thisStep.feedTutorial && !thisStep.spellTutorial)
		{
			ScreenClick.enabled = true;
			ScreenClick.gameObject.SetActive(true);
			ScreenClick.targetObject = gameObject;
			ScreenClick.messageName = "NextStep";
		}else
		{
			ScreenClick.messageName = "DontDoAnything";
			ScreenClick.enabled = false;
			ScreenClick.gameObject.SetActive(false);
		}
		
		if(thisStep.arrow != null)
		{
			MoveArrowRight();
		}
		
		// For waitSeconds the step screen is hidden and the blocker shown; CancelBlockers then
		// restores the screen.
		if(thisStep.waitSeconds > 0)
		{
			thisPhase.tutorialScreen.SetActive(false);
			
			if(blocker != null)
			{
				blocker.SetActive(true);
			}
			
			Invoke("CancelBlockers", thisStep.waitSeconds);
		}
	}
	
	/// <summary>
	/// MoveArrowRight and MoveArrowLeft chain each other through iTween's oncomplete. They shift
	/// the arrow 0.1 units along its own left axis and then back along its right axis, 1 second
	/// each, so it oscillates until NextStep stops its tweens.
	/// </summary>
	public void MoveArrowRight()
	{
		Vector3 movePositionEnd = thisStep.arrow.transform.position + (thisStep.arrow.transform.TransformDirection(Vector3.left) * 0.1f);
		
		if(thisStep.arrow != null)
		{
			iTween.MoveTo(thisStep.arrow, iTween.Hash("position", movePositionEnd, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "MoveArrowLeft"));
		}
	}
	
	public void MoveArrowLeft()
	{
		Vector3 movePositionEnd = thisStep.arrow.transform.position + (thisStep.arrow.transform.TransformDirection(Vector3.right) * 0.1f);
		
		if(thisStep.arrow != null)
		{
			iTween.MoveTo(thisStep.arrow, iTween.Hash("position", movePositionEnd, "time", 1f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "MoveArrowRight"));
		}
	}
	
	public void NextStep()
	{
		// currentStep is advanced first, but thisStep still refers to the finished step, so its
		// arrow is the one stopped and hidden.
		currentStep ++;
		
		if(thisStep.arrow != null)
		{
			iTween.Stop(thisStep.arrow);
		}
		
		if(currentBalloon != null)
		{
			Destroy(currentBalloon);
		}
		
		if(thisStep.arrow != null)
		{
			thisStep.arrow.SetActive(false);
		}
		
		// For example, in a phase with 3 steps, finishing step 2 makes currentStep 3 and ends the
		// phase.
		if(currentStep >= thisPhase.steps.Count)
		{
			NextPhase();
		}
		else
		{
			Play();
		}
	}
	
	public void NextPhase()
	{
		thisPhase.tutorialScreen.SetActive(false);
		
		currentPhase ++;
		
		if(currentPhase >= tutorialPhases.Count)
		{
			OnTutorialOver();
		}else
		{
			// currentStep is reset only here; Play indexes the new phase's steps with it.
			currentStep = 0;
			Play();
		}
	}
	
	public void OnTutorialOver()
	{
		TutorialMasterManager.OnTutorialOver();
	}
	
	public void CancelBlockers()
	{
		if(blocker != null)
		{
			blocker.SetActive(false);
		}

		thisPhase.tutorialScreen.SetActive(true);		
	}
	
	/// <summary>
	/// Ignored when the current step set no collider to wait for.
	/// </summary>
	public void ColliderWasClicked()
	{
		if(colliderToCheck != null)
		{
			NextStep();
		}
	}
	
	public void DontDoAnything()
	{
	}
}
