/*
 * Builds the lobby and provides two helpers that the other scenes call: SoundManager and
 * Transitions. The lobby itself gets a ScreenNavigation with the sleep window from Scenes' shared
 * hours. It also gets a play button that sends Play to the navigation object and an effect child
 * that starts hidden.
 */
using System;
using UnityEngine;

public static class LobbyScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		SoundManager();
		Transitions();

		var navigation = Scenes.Object("ScreenNavigation").AddComponent<ScreenNavigation>();
		// These are the same hours as the forced sleep action in MainRoomScene, so both use one
		// window.
		navigation.sleepStartTime = new HourTime { hour = Scenes.SleepStartHour };
		navigation.sleepEndTime = new HourTime { hour = Scenes.SleepEndHour };
		var play = Scenes.Object("PlayButton", navigation.transform);
		play.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("play");
		play.AddComponent<BoxCollider>();
		// The button is wired by hand: its target is the navigation object and its message is
		// Play.
		var button = play.AddComponent<tk2dButton>();
		button.targetObject = navigation.gameObject;
		button.messageName = "Play";
		navigation.playButton = play;
		navigation.playButtonEffect = Scenes.Object("PlayButtonEffect", play.transform);
		navigation.playButtonEffect.SetActive(false);
	}

	// The sound manager, kept across scenes, with a blank clip for every sound of its library.
	public static SoundController SoundManager()
	{
		var sound = Scenes.Object("SoundController").AddComponent<SoundController>();
		sound.BGMusicAudioSource = Scenes.Object("BGMusic", sound.transform).AddComponent<AudioSource>();
		sound.SecondaryBgSource = Scenes.Object("SecondaryBG", sound.transform).AddComponent<AudioSource>();
		sound.SFXAudioSource = Scenes.Object("SFX", sound.transform).AddComponent<AudioSource>();
		// Enum.GetValues yields every ClipID. All of them except NONE get an entry.
		foreach (ClipID id in Enum.GetValues(typeof(ClipID)))
		{
			if (id == ClipID.NONE)
				continue;
			var clip = new ResourceAudioClip();
			// The path is "Sounds/" plus the enum name. For example, ClipID.VOICE_INTRO_1 gives
			// "Sounds/VOICE_INTRO_1".
			Scenes.Set(clip, "path", "Sounds/" + id);
			sound.SoundLib.Add(new ClipInfo { myID = id, audioClip = clip });
		}
		return sound;
	}

	// The scene transitions, kept across scenes: bats fly over the screen, the white screen and the key of the adventure.
	public static TransitionManager Transitions()
	{
		var transitions = Scenes.Object("TransitionManager").AddComponent<TransitionManager>();
		var t = transitions.transform;
		var bats = Scenes.Object("TransitionBats", t);
		bats.AddComponent<SpriteRenderer>().sprite = Scenes.Sprite("transition_bats");
		Scenes.Set(transitions, "transObject", bats);
		// The bats start at x = 40, pass through the root's origin, and end at x = -40. The outer
		// positions use z = -5.
		Scenes.Set(transitions, "intialTransPos", Position("InitialPosition", t, new Vector3(40, 0, -5)));
		Scenes.Set(transitions, "finalTransPosIn", Position("FinalPositionIn", t, Vector3.zero));
		Scenes.Set(transitions, "finalTransPosOut", Position("FinalPositionOut", t, new Vector3(-40, 0, -5)));
		Scenes.Set(transitions, "batsCloud", Scenes.Object("BatsCloud", t).AddComponent<ParticleSystem>());
		var white = Scenes.Object("WhiteScreen", t);
		// The white screen starts fully transparent and inactive.
		white.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		white.SetActive(false);
		Scenes.Set(transitions, "whitescreen", white);
		var key = Scenes.Object("AdventureKey", t);
		// The key starts scaled to zero in x and y, and inactive.
		key.transform.localScale = new Vector3(0, 0, 1);
		key.SetActive(false);
		Scenes.Set(transitions, "keyAnimation", key.AddComponent<Animator>());
		return transitions;
	}

	static Transform Position(string name, Transform parent, Vector3 position)
	{
		// A named child at a local offset. Only its Transform is returned, for use as a marker.
		var g = Scenes.Object(name, parent);
		g.transform.localPosition = position;
		return g.transform;
	}
}
