/*
 * Builds the introduction: a camera, the shared sound and transition managers, and an
 * IntroductionManager holding three spoken lines. Each line pairs a character's Animator, a voice
 * clip, its text and an inactive balloon. A touch-to-continue prompt starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IntroScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();

		var intro = Scenes.Object("IntroductionManager").AddComponent<IntroductionManager>();
		intro.introTag = "/tutorial/detetives";
		intro.introDialogue = new List<IntroductionManager.SpeakerInfo>
		{
			Line("Mila", ClipID.VOICE_INTRO_1, "Olá! Que bom que você chegou. Eu sou a Mila e este é o Capim."),
			Line("Capim", ClipID.VOICE_INTRO_2, "Esta casa é de um aprendiz de feiticeiro, e agora o aprendiz é você!"),
			Line("Tom", ClipID.VOICE_INTRO_3, "Cuide bem dele, estude feitiços e divirta-se. Vamos lá?"),
		};
		intro.touchToPassText = Scenes.Text("TouchToPass", null, "Toque para continuar");
		// The same text object serves as touchToPassText and, once made inactive, as touchToPass.
		intro.touchToPass = Scenes.Inactive(intro.touchToPassText.gameObject);
	}

	// A talking character: its animator speaks while its balloon shows the line and its voice plays.
	static IntroductionManager.SpeakerInfo Line(string speaker, ClipID voice, string text)
	{
		var character = Scenes.Sprite(speaker, null);
		var balloon = Scenes.Sprite("Balloon", character.transform, "balao");
		// The balloon's Text child starts empty. The line's text is kept in the SpeakerInfo
		// instead.
		Scenes.Text("Text", balloon.transform);
		return new IntroductionManager.SpeakerInfo
		{
			clip = voice,
			speaker = character.gameObject.AddComponent<Animator>(),
			text = text,
			baloon = Scenes.Inactive(balloon.gameObject),
		};
	}
}
