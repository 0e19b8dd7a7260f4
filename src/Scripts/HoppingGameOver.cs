/*
 * Fills in the hopping game's result screen and gives its coin reward. It also handles the replay,
 * exit and screenshot buttons, each logging an analytics event.
 */
using UnityEngine;

public class HoppingGameOver : MonoBehaviour
{
    public TextMesh score;
    public TextMesh coins;
    public Camera screenshotCamera;

    public int platPerCoin = 3;
    public int platPerBonus = 50;
    public int bonusAmmount = 100;

    public void SetCoins(float currentCoins)
    {
        coins.text = currentCoins.ToString();
    }

    public void SetHighscore(float highScore)
    {
        score.text = highScore.ToString();
    }

    public void GiveReward(int highScore)
    {
        int coinsGiven = CoinsForPlatforms(highScore);
        SetCoins(coinsGiven);
        TamagotchiController.CoinsToAdd(coinsGiven);
    }

    /// <summary>
    /// Pays in tiers of 15 platforms, with each tier worth one coin more per platform than the
    /// last. Example: 40 platforms give 15×1 + 15×2 + 10×3 = 75. A count below 15, including a
    /// negative one, returns plats × level.
    /// </summary>
    private int CoinsForPlatforms(int plats, int level = 1)
    {
        if (plats < 15)
        {
            return plats * level;
        }
        else
        {
            return 15 * level + CoinsForPlatforms(plats - 15, level + 1);
        }
    }

    public void Replay()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/coelho-saltitante/fim/jogar", "botao");
        // Reloads the scene that is loaded now, so the round starts from its initial state.
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void Exit()
    {
        SoundController.Static_PlaySound(ClipID.SFX_CLICK);
        AnalyticsController.static_LogEvent("/sala/coelho-saltitante/fim/sair", "botao");
        Application.LoadLevel("MainRoom");
    }

    public void Screenshot()
    {
        AnalyticsController.static_LogEvent("/sala/coelho-saltitante/fim/foto", "botao");

        SoundController.Static_PlaySound(ClipID.SFX_SCREENSHOT);
        StartCoroutine(ScreenshotManager.Save("screenshot"));
    }
}
