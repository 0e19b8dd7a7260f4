/*
 * Fills in the memory game's end screen and handles its buttons, each of which logs an analytics
 * event; SetCoin both shows and credits the coins.
 */
using System.Collections;
using UnityEngine;

public class SpellMemoryGameOver: MonoBehaviour {
    public SpriteRenderer flashEffect;

    public TextMesh score;
    public TextMesh coinScore;

    public void SetScore(int score)
    {
        // Receives the sequence length, which includes the failed round, so a loss on round 3
        // shows 2.
        this.score.text = (score - 1).ToString();
    }

    public void SetCoin(int score)
    {
        coinScore.text = score.ToString();
        TamagotchiController.CoinsToAdd(score);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/siga-o-mestre/fim/sair", "botao");
        // Loads the main room scene directly; Replay reloads the current scene.
        Application.LoadLevel("MainRoom");
    }

    public void Replay()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/siga-o-mestre/fim/jogar", "botao");
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void Screenshot()
    {
        AnalyticsController.static_LogEvent("/sala/siga-o-mestre/fim/foto", "botao");
        SoundController.Static_PlaySound(ClipID.SFX_SCREENSHOT);
        this.StartCoroutine(ScreenshotManager.Save("screenshot_name", "album_name"));
        this.StopCoroutine("FlashEffect");
        // Stopping by name first restarts the flash instead of stacking two.
        this.StartCoroutine("FlashEffect");
    }

    IEnumerator FlashEffect()
    {
        return ScreenFlash.Flash(flashEffect);
    }
}
