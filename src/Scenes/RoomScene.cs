using UnityEngine;

public static class RoomScene
{
	public static void Build()
	{
		MainRoomScene.Home();
		// The night over the bedroom in the sleep window.
		var night = Scenes.Sprite("Night", null, "noite").gameObject.AddComponent<IAmTheNight>();
		night.nightRenderer = night.GetComponent<SpriteRenderer>();
		// The lamp, switched by a tap while the apprentice is awake.
		var lamp = Scenes.Sprite("Lamp", null, "luminaria").gameObject.AddComponent<RoomLight>();
		lamp.myLight = Scenes.Sprite("Light", lamp.transform, "luz").gameObject;
		var button = lamp.gameObject.AddComponent<SpriteButton>();
		button.targetObject = lamp.gameObject;
		button.messageName = "OnClick";
	}
}
