using UnityEngine;

// The game's analytics: screens and events under paths such as "/quarto/dormir". The analytics service is not
// here, so they go to the log.
public class AnalyticsController
{
	public static void static_LogScreen(string screen)
	{
		Debug.Log("[analytics] screen " + screen);
	}

	public static void static_LogEvent(string path, string category = "")
	{
		Debug.Log("[analytics] event " + path + (string.IsNullOrEmpty(category) ? "" : " (" + category + ")"));
	}

	// The analytics name of the scene, as the paths use it.
	public static string GetCurrentScene()
	{
		switch (Application.loadedLevelName)
		{
			case "MainRoom": return "sala";
			case "Room": return "quarto";
			case "Bathroom": return "banheiro";
			case "Kitchen": return "cozinha";
			case "Library": return "biblioteca";
			case "Yard": return "quintal";
			case "Garden": return "jardim";
			case "Store": return "loja";
			case "Adventure": return "aventura";
			default: return Application.loadedLevelName.ClearSpecialLetters();
		}
	}

	public static string GetItemTag(TamagotchiItem.ItemType type)
	{
		return type.ToString().ToLowerInvariant().Replace('_', '-');
	}

	// A place of the adventure, named by its sprite.
	public static string GetAdventureReference(string spriteName)
	{
		return spriteName.Replace('_', '-').ClearSpecialLetters();
	}

	public static string colorName(Color color)
	{
		return color.ToHex().ToLowerInvariant();
	}
}
