/*
 * Plays a sequence of splash frames from one sprite collection: each is faded in, held for
 * splashTimeInSeconds, faded out, and then the sprite id is advanced. Awake starts the sprite
 * transparent, scales it relative to screen width and places it at the configured position. When
 * the sprite counter reaches the collection count, the configured level loads.
 */
using UnityEngine;

public class SplashScreenManager : MonoBehaviour
{

	public tk2dSprite splashes;
	public float splashTimer;
	public float splashTimeInSeconds = 3f;
	public float fade;
	private bool fadeOut;
	public float fadeStep = 0.5f;
	public string levelToLoad = "MainMenu";
	
	private int spriteCount;
	
	internal float widthScale, heightScale;
	
	public Camera mainCamera;
	public float rezizedSplashXPos;
	public float rezizedSplashYPos;
	
	public string splashTag;
	
	void Awake ()
	{
		Color colour = splashes.color;
		colour.a = 0;
		splashes.color = colour;
		
		Vector3 extentsOnScreen = mainCamera.WorldToScreenPoint(splashes.GetBounds().extents);
		if(splashes.GetComponent<Renderer>().bounds.max.x < Screen.width)
		{
			widthScale = extentsOnScreen.x/Screen.width/3f;
		}
		else
		{
			widthScale = Screen.width/extentsOnScreen.x/3f;
		}
		
		splashes.transform.localScale = new Vector2(widthScale,widthScale);
		splashes.transform.localPosition = new Vector3(rezizedSplashXPos, rezizedSplashYPos, 0f);
	}

	private void Update()
	{
		if(spriteCount == splashes.Collection.Count)
		{
			Application.LoadLevel(levelToLoad);
		}
		
		if(!fadeOut)
		{
			if(fade < 1)
			{
				// Lerping toward 2 rather than 1 keeps the eased approach from stalling just below
				// 1, so fade reaches the hold branch; the fade-out lerps toward -1 so that it
				// passes 0.
				fade = Mathf.Lerp (fade, 2f, fadeStep*Time.deltaTime);
				Color colour = splashes.color;
				colour.a = fade;
				splashes.color = colour;
			}
			else if(fade >= 1)
			{
				if(splashTimer >= splashTimeInSeconds)
				{
					splashTimer = 0;
					
					fadeOut = !fadeOut;
				}
				
				splashTimer += Time.deltaTime;
			}
		}
		else
		{
			if(fade >= 0)
			{
				fade = Mathf.Lerp (fade, -1f, fadeStep*Time.deltaTime);
				Color colour = splashes.color;
				colour.a = fade;
				splashes.color = colour;
			}
			else if(fade <= 0)
			{
				splashTimer = 0;
				
				fadeOut = !fadeOut;
				
				splashes.SetSprite(++spriteCount);
			}
		}
	}
}
