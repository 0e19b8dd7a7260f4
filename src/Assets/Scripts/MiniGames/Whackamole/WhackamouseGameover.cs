/*
 * End screen for the bat game. It shows score and coins and credits those coins, and offers exit,
 * replay and screenshot buttons that each log an analytics event and play a sound.
 */
using System.Collections;
using UnityEngine;

public class WhackamouseGameover : MonoBehaviour {
	public SpriteRenderer flashEffect;

	
	public TextMesh score;
	public TextMesh coins;

    public void SetTag (string gameTag) {
	}
			
	public void SetScore(int currentScore, int currentCoins){
		score.text = currentScore.ToString();
		coins.text = currentCoins.ToString();	
		
		// Coins are passed to the pet controller at the moment the score is shown.
		TamagotchiController.CoinsToAdd(currentCoins);
	}
	
	public void Exit(){
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);

        AnalyticsController.static_LogEvent("/sala/encontre-o-morcego/fim/sair", "botao");

        Application.LoadLevel("MainRoom");
	}
	
	public void Replay(){
        SoundController.Static_PlaySound(ClipID.SFX_CLICK, false, 0f);
        AnalyticsController.static_LogEvent("/sala/encontre-o-morcego/fim/jogar", "botao");

        Application.LoadLevel(Application.loadedLevelName);
	}

	public void Screenshot(){
        AnalyticsController.static_LogEvent("/sala/encontre-o-morcego/fim/foto", "botao");

        SoundController.Static_PlaySound(ClipID.SFX_SCREENSHOT, false, 0);
        
		StartCoroutine(ScreenshotManager.Save("screenshot_name", "album_name", false));		
		// Stopping first restarts the flash from the beginning if the button is pressed during
		// one.
		StopCoroutine("FlashEffect");
		StartCoroutine("FlashEffect");
	}

	IEnumerator FlashEffect()
	{
		// Returns the flash enumerator so the coroutine can be started and stopped by name.
		return ScreenFlash.Flash(flashEffect);
	}
}
