/*
 * Builds the splash scene: a tk2d sprite holding "splash_1" and "splash_2", handed with the main
 * camera to a SplashScreenManager that loads "AdmobBanner".
 */
using UnityEngine;

public static class SplashScene
{
	public static void Build()
	{
		var camera = Scenes.MainCamera();
		var splash = Scenes.Object("Splash");
		splash.AddComponent<MeshRenderer>();
		var sprite = splash.AddComponent<tk2dSprite>();
		sprite.collection = tk2dSpriteCollectionData.Blank("splash_1", "splash_2");
		var manager = Scenes.Object("SplashScreenManager").AddComponent<SplashScreenManager>();
		manager.splashes = sprite;
		manager.mainCamera = camera;
		manager.levelToLoad = "AdmobBanner";
	}
}
