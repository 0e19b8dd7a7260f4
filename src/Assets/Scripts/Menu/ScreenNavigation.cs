/*
 * Main menu controller. Start records in PlayerPrefs when the Lobby scene is loaded and starts the
 * theme music. Play sends a player with no save to Customization. Otherwise it loads the save and
 * picks Room, setting the sleep-warning flag, or MainRoom, based on sleep time, last sleep state,
 * last login day and tutorial completion. Update lights the play button effect while the mouse is
 * held over it, and a coroutine turns the effect off once holding stops.
 */
using UnityEngine;
using System;
using System.Collections;

public class ScreenNavigation : MonoBehaviour
{
	public HourTime sleepStartTime;

	public HourTime sleepEndTime;

	public GameObject playButtonEffect;
	
	public GameObject playButton;
	
	public GameObject creditsScreen;
	
	private bool openInRoom;
	
	private void Start()
	{
		if(Application.loadedLevelName == "Lobby")
		{
			PlayerPrefs.SetInt("GameWasOnLobby", 1);
		}
		
		SoundController.Static_PlayBGMusic(ClipID.THEME1, false);
	}

	public void Play()
	{
		if(!PlayerPrefs.HasKey("SavedData"))
		{
			TransitionManager.instance.TransitionIn("Customization", true, false, false);
		}else
		{
			MemoryCard.Load();
			
			System.DateTime lastLoggedTime = MemoryCard.GetLastLoggedTime();
			
			// Any change of calendar day since the last login forces the Room route; openInRoom is
			// not cleared anywhere here, so it stays set on this instance.
			if(System.DateTime.Now.Date != lastLoggedTime.Date)
			{
				openInRoom = true;
			}
			
			// The Room route applies only after the tutorial has ended; otherwise execution falls
			// through to MainRoom.
			if(IsInSleepTime() || PlayerPrefs.GetInt("LastTimeLoggedInWasSleeping") == 1 || openInRoom)
			{
				if(TutorialMasterManager.IsEnded)
				{
					PlayerPrefs.SetInt("ShowSleepWarning", 1);
					TransitionManager.instance.TransitionIn("Room", true, false, false);
					return;
				}
			}
			
			if(PlayerPrefs.HasKey("SavedData"))
			{
				PlayerPrefs.SetInt("ShowSleepWarning", 0);
				TransitionManager.instance.TransitionIn("MainRoom", true, false, false);
			}
		}
	}
	
	private void Update()
	{
			if(Input.GetKey(KeyCode.Mouse0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				RaycastHit raycasthit;
				if(playButton.GetComponent<Collider>().Raycast(ray, out raycasthit, 100000000f))
				{
					// The second ray stops 0.01 short of the button hit, so it reports only
					// colliders in front of the button, not the button itself.
					if(!Physics.Raycast(ray, raycasthit.distance - 0.01f))
					{
						if(playButtonEffect)
						{
							playButtonEffect.SetActive(true);
						}
						// Restarting the coroutine on every held frame means the effect turns off
						// only 0.1 s after the last frame the button is held.
						StopAllCoroutines();
						StartCoroutine("DesactivateBubblesIfButtonReleased");
					}
				}
			}
	}
	
	private IEnumerator DesactivateBubblesIfButtonReleased()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(!TransitionManager.instance.doingTransition)
		{
			if(playButtonEffect)
			{
				playButtonEffect.SetActive(false);
			}
		}
	}
	
	public bool IsInSleepTime()
	{
		TimeSpan now = DateTime.Now.TimeOfDay;
		
		TimeSpan start = new TimeSpan(sleepStartTime.hour, sleepStartTime.minutes, sleepStartTime.seconds);
		TimeSpan end = new TimeSpan(sleepEndTime.hour, sleepEndTime.minutes, sleepEndTime.seconds);
		
		
		// Handles windows that cross midnight: with start 22:00 and end 07:00, 23:00 returns true
		// and 12:00 false. Both boundaries count as sleep time.
		if (start < end)
		{
		    return start <= now && now <= end;
		}
		// start is after end, so do the inverse comparison
		return !(end < now && now < start);
	}
	
	public void CreditsScreen()
	{
	}
}
