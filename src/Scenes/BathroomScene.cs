/*
 * Builds the bathroom on top of the home scene: a scrolling strip holding the toothpaste, sink,
 * shower and curtain, the toothbrush changer, the apprentice's sink and shower spots, and three
 * bubbles with the colours they pick from.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BathroomScene
{
	public static void Build()
	{
		MainRoomScene.Home();
		// The bathroom scrolls between the toothpaste, the sink and the shower; the apprentice keeps its place.
		var scroll = Scenes.Object("BathroomScroll").AddComponent<BathroomScroll>();
		// The toothpaste sits at local x -10 and the shower at 10, so BathroomScroll's positions
		// {10, 0, -10} bring each place to x 0: Next from the sink moves the strip to -10, and the
		// shower ends up at -10+10 = 0.
		Scenes.Sprite("Toothpaste", scroll.transform, "pasta_de_dente").transform.localPosition = new Vector3(-10, 0, 0);
		Scenes.Sprite("Sink", scroll.transform, "pia");
		Scenes.Sprite("Shower", scroll.transform, "chuveiro").transform.localPosition = new Vector3(10, 0, 0);
		// Next and Previous send those messages to the scroll, which ignores them while it moves
		// or when it is already at an end.
		Scenes.SpriteButton("Next", null, scroll.gameObject, "Next");
		Scenes.SpriteButton("Previous", null, scroll.gameObject, "Previous");
		var curtain = Scenes.Sprite("Curtain", scroll.transform, "cortina").gameObject.AddComponent<CurtainScroll>();
		curtain.curtainAnimator = curtain.gameObject.AddComponent<Animator>();
		var toothbrush = Scenes.Object("ToothbrushChanger").AddComponent<ToothbrushChanger>();
		toothbrush.toothbrush = Scenes.Sprite("Toothbrush", scroll.transform, "escova_no_copo");
		// The cup sprite is whatever sprite the toothbrush starts with.
		toothbrush.inCup = toothbrush.toothbrush.sprite;
		toothbrush.withToothpaste = Scenes.Sprite("escova_com_pasta");
		var place = Scenes.Object("ScrollTamagotchi").AddComponent<ScrollTamagotchi>();
		// Both spots sit at the same local point, (0, -1, 0).
		place.sinkPos = Scenes.Object("SinkPosition", place.transform, new Vector3(0, -1, 0)).transform;
		place.showerPos = Scenes.Object("ShowerPosition", place.transform, new Vector3(0, -1, 0)).transform;
		place.currentPlaceToStay = BathroomScroll.CurrentBathroomPlace.SINK;
		// The bubbles of the bath, plopping in turn in random colours.
		var bubbles = Scenes.Object("Bubbles").AddComponent<BubblesController>();
		var all = new List<BubbleController>();
		for (int i = 1; i <= 3; i++)
		{
			var bubble = Scenes.Sprite("Bubble" + i, bubbles.transform, "bolha").gameObject.AddComponent<BubbleController>();
			Scenes.Set(bubble, "myAnimator", bubble.gameObject.AddComponent<Animator>());
			Scenes.Set(bubble, "myRenderer", bubble.GetComponent<SpriteRenderer>());
			Scenes.Set(bubble, "myController", bubbles);
			all.Add(bubble);
		}
		Scenes.Set(bubbles, "allBubbles", all);
		// Three pale colours for the bubbles to pick from.
		Scenes.Set(bubbles, "allPossibleColors", new List<Color> { new Color(0.7f, 0.9f, 1f), new Color(1f, 0.8f, 0.9f), new Color(0.8f, 1f, 0.8f) });
	}
}
