/*
 * Builds the banner scene: a camera, a canvas with the splash image, and an AdmobBanner given that
 * image as its splash.
 */
using UnityEngine;
using UnityEngine.UI;

public static class AdmobBannerScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		var canvas = Scenes.Object("Canvas");
		canvas.AddComponent<Canvas>();
		var splash = Scenes.Object("Splash", canvas.transform).AddComponent<Image>();
		splash.sprite = Scenes.Sprite("splash");
		var banner = Scenes.Object("AdmobBanner").AddComponent<AdmobBanner>();
		Scenes.Set(banner, "splash", splash);
	}
}
