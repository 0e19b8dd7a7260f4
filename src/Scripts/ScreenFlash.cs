using System.Collections;
using UnityEngine;

// The white flash of a screenshot on a minigame's game-over screen (the broom game's and the others' FlashEffect).
public static class ScreenFlash
{
	public static IEnumerator Flash(SpriteRenderer flashEffect)
	{
		float alpha = 0;
		float flashSpeed = .14f;
		flashEffect.color = new Color(1, 1, 1, 0);
		while (alpha < 1)
		{
			yield return new WaitForEndOfFrame();
			alpha += flashSpeed;
			flashEffect.color = new Color(1, 1, 1, alpha);
		}
		alpha = 1;
		while (alpha > 0)
		{
			yield return new WaitForEndOfFrame();
			alpha -= flashSpeed;
			flashEffect.color = new Color(1, 1, 1, alpha);
		}
	}
}
