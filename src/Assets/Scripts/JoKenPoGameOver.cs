/*
 * Drives the end screen of the rock-paper-scissors game: SetScore shows the score and the
 * converted coins and credits those coins, and the Exit, Replay and Screenshot buttons each play a
 * sound, log an analytics event and act.
 */
using System.Collections;
using UnityEngine;

public class JoKenPoGameOver: MonoBehaviour {
    public SpriteRenderer flashEffect;

    public TextMesh scoreDisplay;
    public TextMesh coinDisplay;
    public float coinsPerPoint = 0.5f;

    public void SetScore(int score)
    {
        scoreDisplay.text   = score.ToString();
        // Coins are the score times coinsPerPoint, rounded down: a score of 25 at 0.5 gives 12.
        coinDisplay.text    = Mathf.FloorToInt(score * coinsPerPoint).ToString();
        
        GiveReward(Mathf.FloorToInt(score * coinsPerPoint));
    }

    public void SetTag(string gameTag) { }

    public void GiveReward(int score)
    {
        TamagotchiController.CoinsToAdd(score);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/pedra-fogo-e-terra/fim/sair", "botao");
        Application.LoadLevel("MainRoom");
    }

    public void Replay()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/pedra-fogo-e-terra/fim/jogar", "botao");
        // Reloads the scene that is currently loaded, restarting the match.
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void Screenshot()
    {
        AnalyticsController.static_LogEvent("/sala/pedra-fogo-e-terra/fim/foto", "botao");
        SoundController.Static_PlaySound(ClipID.SFX_SCREENSHOT);
        this.StartCoroutine(ScreenshotManager.Save("screenshot_name", "album_name"));
        // Stopping by name first restarts the flash rather than running two at once.
        this.StopCoroutine("FlashEffect");
        this.StartCoroutine("FlashEffect");
    }

    IEnumerator FlashEffect()
    {
        return ScreenFlash.Flash(flashEffect);
    }
}
