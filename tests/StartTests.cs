/*
 * Checks the startup chain from Splash through the ad scene to Lobby, both by stepping single
 * frames and through Play's Loaded list. The second test sets GAME_INTERNET for the whole process
 * and clears it in finally.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashFadesEachSpriteInTurnThenTheAdScreenMovesOnToLobby()
	{
		using (var play = new Play("Splash"))
		{
			var sprite = play["Splash"].GetComponent<tk2dSprite>();
			var shown = new List<string>();
			// Steps at most 30 s worth of frames and stops as soon as the scene changes.
			for (int frame = 0; frame < 30 / Engine.FrameTime && Application.loadedLevelName == "Splash"; frame++)
			{
				Engine.Frame();
				// Unity's bool conversion makes sprite false once it is destroyed. A sprite name
				// is recorded when fully opaque, once per run of frames.
				if (sprite && sprite.color.a >= 1f && shown.LastOrDefault() != sprite.CurrentSprite.name) shown.Add(sprite.CurrentSprite.name);
			}
			Assert.Equal(new[] { "splash_1", "splash_2" }, shown);
			play.Do("wait 10");
			Assert.Equal(new[] { "Splash", "AdmobBanner", "Lobby" }, play.Loaded);
		}
	}

	[Fact]
	public void OnlineTheAdScreenMovesOnAsSoonAsTheAdFailsToLoad()
	{
		System.Environment.SetEnvironmentVariable("GAME_INTERNET", "lan");
		try
		{
			using (var play = new Play("AdmobBanner"))
			{
				play.Do("wait 0.1");
				Assert.Equal(new[] { "AdmobBanner", "Lobby" }, play.Loaded);
			}
		}
		finally { System.Environment.SetEnvironmentVariable("GAME_INTERNET", null); }
	}
}
