/*
 * Plays background music and sound effects from a library that maps clip ids to audio clips. A
 * single instance survives scene loads and is reached through static helpers. Background music
 * uses two sources and crossfades between them over one second when a track is already loaded.
 * One-shot effects are played on temporary clones of the SFX source, while looping effects use the
 * shared SFX source itself. Further helpers set volumes and mute or unmute the owned sources, or
 * every other AudioSource in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Pairs a clip id with the resource wrapper that supplies its AudioClip through Get().
/// </summary>
[System.Serializable]
public class ClipInfo
{
	public ClipID myID;
	public ResourceAudioClip audioClip;
}

public class SoundController : MonoBehaviour 
{
	[SerializeField] public AudioSource BGMusicAudioSource;

    [SerializeField] public AudioSource SecondaryBgSource;

    [SerializeField] public AudioSource SFXAudioSource;

	public List<ClipInfo> SoundLib = new List<ClipInfo>();

	public static SoundController instance;

	/// <summary>
	/// The last background music id started. CheckPlay skips any request whose id equals it, so it
	/// is set only when music changes.
	/// </summary>
	private ClipID currentClipId;
	private ClipInfo currentSFX;

    internal static float maxBgVolume = 1f;
    internal static float maxSFXVolume = 1f;

    public bool doingTransition;

    private bool adjustMusicTimer;

	void Awake()
	{
		// If an instance already exists, this duplicate is destroyed, and the return keeps it from
		// registering or persisting.
		if(SoundController.instance != null && SoundController.instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		SoundController.instance = this;

		DontDestroyOnLoad(this.gameObject);
	}

	public static void Static_PlayBGMusic(ClipID bgMusicId, bool setSameBgTime = false)
	{
		if(instance != null)
			instance.CheckPlay(bgMusicId, true, setSameBgTime);
	}

	public static void Static_PlaySound(ClipID soundId, bool loop = false, float duration = 0)
	{
		if (instance != null)
		{     
		    // One-shot sounds reset the global listener volume to 1 and go through CheckPlay. A
		    // duration of 0 means the clone lives for the clip's full length.
		    if (loop == false)
            {
                AudioListener.volume = 1.0f;
                if (duration == 0)
                    instance.CheckPlay(soundId, false);
                else
                    instance.CheckPlay(soundId, false, false, duration);
            }
            else 
            {
                // Looping sounds bypass CheckPlay and replace whatever the shared SFX source
                // holds. Every matching library entry is applied, so the last match is the one
                // heard.
                foreach (ClipInfo c in instance.SoundLib)
                {
                    if (c.myID == soundId)
                    {
                        instance.SFXAudioSource.clip = c.audioClip.Get();
                        instance.SFXAudioSource.loop = true;
                        instance.SFXAudioSource.Play();
                    }
                }
            }			
		}
	}

	public void PlayClickSound()
	{
		SoundController.Static_PlaySound(ClipID.SFX_CLICK);
	}

	/// <summary>
	/// Returns the length of the first library entry with this id, or 0 when none matches. It needs
	/// a live instance.
	/// </summary>
	public static float GetClipLength(ClipID clipID)
	{
		foreach(ClipInfo c in instance.SoundLib)
		{
			if(c.myID == clipID)
			{
				return c.audioClip.Get().length;
			}
		}

		return 0;
	}

	public static void StopSFX()
	{
		if(instance != null)
			instance.SFXAudioSource.Stop();
	}

	private void CheckPlay(ClipID clipID, bool isBGMusic, bool setCorrectBgTime = false, float duration = 0)
	{
		// NONE is never played. The currentClipId check keeps a music track from restarting when
		// the same id is requested again.
		if(clipID != ClipID.NONE && currentClipId != clipID)
		{
			foreach(ClipInfo c in SoundLib)
			{
				if(clipID == c.myID)
				{
					if(c.audioClip.Get() != null)
					{
						if(isBGMusic)
						{
							currentClipId = clipID;

                            adjustMusicTimer = setCorrectBgTime;

							// If the main source already has a clip, the new track crossfades. The
							// string-named StopCoroutine halts any running fade first, so two
							// fades never fight over the volumes. Otherwise the track starts at
							// full volume with no fade.
							if(BGMusicAudioSource.clip)
							{
								StopCoroutine("FadeSounds");
								StartCoroutine("FadeSounds", c.audioClip.Get());
							}
							else
							{
								SecondaryBgSource.Stop();
								BGMusicAudioSource.Stop();
								BGMusicAudioSource.clip = c.audioClip.Get();
								BGMusicAudioSource.Play();
                                SecondaryBgSource.volume = 0f;
								BGMusicAudioSource.volume = maxBgVolume;
							}
						}
						else
						{
							// Each effect is played on a fresh clone of the SFX source, so
							// overlapping effects do not cut each other off. Each clone is
							// destroyed after its clip length or after the given duration.
							GameObject g = GameObject.Instantiate(SFXAudioSource.gameObject) as GameObject;
							g.GetComponent<AudioSource>().loop = false;
							g.GetComponent<AudioSource>().clip = c.audioClip.Get();
							g.GetComponent<AudioSource>().Play();
                            
                            if (duration == 0)
                                Destroy(g, g.GetComponent<AudioSource>().clip.length);
                            else
                                Destroy(g, duration);
						}
					}
				}
			}
		}
	}

	private IEnumerator FadeSounds(AudioClip clipToPlay)
	{
		doingTransition = true;

		AudioSource main;
		AudioSource secondary;

		// Whichever source is currently playing fades out, and the other fades in. This lets the
		// two music sources swap roles on each change.
		if(BGMusicAudioSource.isPlaying)
		{
			main = BGMusicAudioSource;
			secondary = SecondaryBgSource;
		}
		else
		{
			main = SecondaryBgSource;
			secondary = BGMusicAudioSource;
		}

		secondary.clip = clipToPlay;
		secondary.Play();

        // When requested, the new track starts at the old track's playback position, so matching
        // arrangements stay in sync.
        if (adjustMusicTimer)
        {
            secondary.time = main.time;
        }
        
		secondary.volume = 0;

		bool done = false;

		float curTime = 0;
		float totalTime = 1;

		while(done == false)
		{
			curTime += Time.deltaTime;

			// The fade runs over totalTime seconds. At curTime 0.5, both sources sit at half of
			// maxBgVolume. At the end, the outgoing source is stopped and left at volume 0.
			main.volume = Mathf.Lerp(maxBgVolume, 0, curTime/totalTime);

			secondary.volume = Mathf.Lerp(0, maxBgVolume, curTime/totalTime);

			if(curTime >= totalTime)
			{
				secondary.volume = maxBgVolume;
				main.Stop();
				main.volume = 0;

				done = true;
			}

			yield return new WaitForEndOfFrame();
		}

		doingTransition = false;
	}

    public static void ChangeAllVolume()
    {
        ChangeVolumeBGMusic();
        ChangeSFXSound();
    }

    public static void ChangeVolumeBGMusic()
    {
        if (instance != null)
        {
            // Both music sources are set to maxBgVolume, including the one not currently heard.
            instance.BGMusicAudioSource.volume = maxBgVolume;
            instance.SecondaryBgSource.volume = maxBgVolume;
        }
    }

    public static void ChangeSFXSound()
    {
        if (instance != null)
        {
            instance.SFXAudioSource.volume = maxSFXVolume;
        }
    }

    public static void MuteOtherSources()
    {
        // Acts on every AudioSource in the scene except the controller's three. With no instance,
        // every source is affected.
        AudioSource[] sounds = (AudioSource[])GameObject.FindObjectsOfType(typeof(AudioSource));

        foreach (AudioSource s in sounds)
        {
            if(instance == null || (s != instance.BGMusicAudioSource && s != instance.SecondaryBgSource && s != instance.SFXAudioSource))
                s.mute = true;
        }
    }

    public static void UnMuteOtherSources()
    {
        AudioSource[] sounds = (AudioSource[])GameObject.FindObjectsOfType(typeof(AudioSource));

        foreach (AudioSource s in sounds)
        {
            if(instance == null || (s != instance.BGMusicAudioSource && s != instance.SecondaryBgSource && s != instance.SFXAudioSource))
                s.mute = false;
        }
    }

    /// <summary>
    /// The mute and unmute helpers below read instance without a null check, so they need a live
    /// SoundController.
    /// </summary>
    public static void MuteBGSource()
    {
        instance.BGMusicAudioSource.mute = true;
        instance.SecondaryBgSource.mute = true;
    }

    public static void UnmuteBGSource()
    {
        instance.BGMusicAudioSource.mute = false;
        instance.SecondaryBgSource.mute = false;
    }

    public static void MuteSFXSource()
    {
        instance.SFXAudioSource.mute = true;
    }

    public static void UnmuteSFXSource()
    {
        instance.SFXAudioSource.mute = false;
    }
}
