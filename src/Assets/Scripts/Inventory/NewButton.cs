/*
 * Shows newSprite until the caller reports the section opened, and oldSprite after that.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent( typeof(SpriteRenderer) )]

public class NewButton : MonoBehaviour
{
	public Sprite newSprite;
	public Sprite oldSprite;

	public void UpdateSprite(bool opened)
	{
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		if (!opened)
		{
			spr.sprite = newSprite;
			
			// Logs an analytics event only for the object named AdventureButton, and only before
			// the tutorial ends.
			if (!TutorialMasterManager.IsEnded && gameObject.name == "AdventureButton")
				AnalyticsController.static_LogEvent( "/tutorial/" + AnalyticsController.GetCurrentScene() + "/inventario-aventura", "botao" );
		}
		else
		{
			spr.sprite = oldSprite;
		}
	}

}
