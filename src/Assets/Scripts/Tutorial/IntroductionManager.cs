/*
 * Plays the intro dialogue once. After a 2-second delay, each entry shows its balloon with wrapped
 * text, sets its speaker animating and plays its clip. It waits the clip's length before hiding
 * them. After the last line a pulsing touch prompt appears, and Update then sends the next click
 * to MainRoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroductionManager : MonoBehaviour
{
	[System.Serializable]
	public class SpeakerInfo
	{
		public ClipID clip;
		public Animator speaker;

		public string text;
		public GameObject baloon;
	}

	public List<SpeakerInfo> introDialogue;

	public int currentIndex;

	public string introTag;
	
	public GameObject touchToPass;
	
	public TextMesh touchToPassText;
	
	private void Start()
	{
		AnalyticsController.static_LogScreen("/tutorial/detetives");
		
		SoundController.Static_PlayBGMusic(ClipID.THEME1, false);
		
		StartCoroutine("SpeakIntroDialogue");
	}

	private IEnumerator SpeakIntroDialogue()
	{
		yield return new WaitForSeconds(2);

		// currentIndex is shared with Update, which accepts the tap only once it reaches the list
		// count.
		while(currentIndex < introDialogue.Count)
		{
			introDialogue[currentIndex].baloon.SetActive(true);
			introDialogue[currentIndex].speaker.SetBool("Speaking", true);

			SoundController.Static_PlaySound(introDialogue[currentIndex].clip, false, 0f);

			introDialogue[currentIndex].baloon.GetComponentInChildren<TextMesh>().text = 
				TextLineBreak.CheckLineBreak(introDialogue[currentIndex].text, 28);

			yield return new WaitForSeconds(SoundController.GetClipLength(introDialogue[currentIndex].clip));

			introDialogue[currentIndex].speaker.SetBool("Speaking", false);
			introDialogue[currentIndex].baloon.SetActive(false);

			currentIndex++;
		}
		
		touchToPass.SetActive(true);
		
		while(true)
		{
			// The absolute sine pulses alpha between 0 and 1 roughly every 3.14 seconds; this loop
			// runs until the object is destroyed.
			float colorAlpha = Mathf.Abs(Mathf.Sin(Time.time));
		
			touchToPassText.color = new Color(1, 1, 1, colorAlpha);
			
			yield return null;
		}
	}
	
	private void Update()
	{
		if(currentIndex >= introDialogue.Count)
		{
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				TransitionManager.instance.TransitionIn("MainRoom", false, false, false);
			}
		}
	}
}
