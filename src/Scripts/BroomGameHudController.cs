/*
 * Refreshes the minigame HUD every frame from the broom's coin count and life. It also handles the
 * end-of-game buttons: a screenshot with a flash overlay, exit, and exit with coins saved. Each
 * button logs an analytics path chosen by whether the tutorial has ended.
 */
using UnityEngine;
using System.Collections;
public class BroomGameHudController : MonoBehaviour
{
    public tk2dUIProgressBar lifeBar;
    public TextMesh coinCount;
    public SpriteRenderer flashEffect;

    void Update()
    {
        coinCount.text = "" + BroomController.instance.coins;
        // Gives a fill from 0 to 1, because BroomController keeps life clamped between 0 and
        // maxLife.
        lifeBar.Value = BroomController.instance.life / BroomController.instance.maxLife;
    }

    public void Screenshot()
    {
        if (TutorialMasterManager.IsEnded) AnalyticsController.static_LogEvent("/sala/voo-de-vassoura/fim/foto", "botao");
        else AnalyticsController.static_LogEvent("/tutorial/voo-de-vassoura/fim/foto", "botao");

        SoundController.Static_PlaySound (ClipID.SFX_SCREENSHOT);
        StartCoroutine(ScreenshotManager.Save("screenshot_name"));

        // Stopping before starting means repeated taps restart the flash and do not stack.
        StopCoroutine("FlashEffect");
        StartCoroutine("FlashEffect");
    }

    IEnumerator FlashEffect()
    {
        return ScreenFlash.Flash(flashEffect);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);

        if (TutorialMasterManager.IsEnded) AnalyticsController.static_LogEvent("/sala/voo-de-vassoura/fim/sair", "botao");
        else AnalyticsController.static_LogEvent("/tutorial/voo-de-vassoura/fim/sair", "botao");
        // Undoes the timeScale of 0 set by GameOver, so the next scene does not start frozen.
        Time.timeScale = 1;

        TransitionManager.instance.TransitionIn("MainRoom");
    }

    public void ExitAndSaveCoins()
    {
        if (TutorialMasterManager.IsEnded) AnalyticsController.static_LogEvent("/sala/voo-de-vassoura/sair", "botao");
        else AnalyticsController.static_LogEvent("/tutorial/voo-de-vassoura/sair", "botao");

        // Hands this round's coins to TamagotchiController, not to the PlayerPrefs total that
        // GameOver writes.
        TamagotchiController.CoinsToAdd(BroomController.instance.coins);
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        TransitionManager.instance.TransitionIn("MainRoom");
    }
}
