/*
 * Shows the battle result screen and, after a win, draws and grants a weighted random battle
 * prize. Activate records the winner and fills the background and texts. CloseWinPopup then runs
 * once: a win leads to DrawBattlePrize and an enemy win leads straight to Quit. DrawBattlePrize
 * asks AdventureManager for a cumulative weight table, picks a prize and opens the item popup.
 * GiveItem then adds the prize to PlayerPrefs counters or flags and leaves the adventure.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureGameOver : MonoBehaviour
{
    [SerializeField]
    private TextMesh title;
    [SerializeField]
    private TextMesh text;
    [SerializeField]
    private Sprite victoryBackground;
    [SerializeField]
    private Sprite loseBackground;
    [SerializeField]
    private SpriteRenderer myRenderer;

    /// <summary>
    /// Set by Activate and read later by CloseWinPopup to choose between the prize draw and
    /// quitting.
    /// </summary>
    private AdventureBattleManager.Turn winner;
    private PrizeItem battlePrize;
    private List<PrizeWeight> battleWeights;

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static AdventureGameOver instance;

    /// <summary>
    /// Never reset, so CloseWinPopup does its work at most once for the life of this component.
    /// </summary>
    private bool hasOpenedWindow;

    public void Awake()
    {
        instance = this;
    }

    public void Activate(AdventureBattleManager.Turn winner)
    {
        this.winner = winner;

        // A winner other than ENEMY or PLAYER changes nothing and leaves the object's active state
        // as it was.
        switch (winner)
        {
            case AdventureBattleManager.Turn.ENEMY:
                this.myRenderer.sprite = this.loseBackground;
                this.title.text = "Você perdeu!";
                this.text.text = "Mas que pena! Você foi derrotado!";
                this.gameObject.SetActive(true);
                break;
            case AdventureBattleManager.Turn.PLAYER:
                this.myRenderer.sprite = this.victoryBackground;
                this.title.text = "Você venceu!";
                this.text.text = "Muito bem! Você derrotou a bruxa!";
                this.gameObject.SetActive(true);
                break;
        }
    }

    public void CloseWinPopup()
    {
        if (hasOpenedWindow)
            return;

        hasOpenedWindow = true;

        switch (this.winner)
        {
            case AdventureBattleManager.Turn.PLAYER:
                DrawBattlePrize();
                break;
            case AdventureBattleManager.Turn.ENEMY:
                Quit();
                break;
        }
    }

    public void CloseGameOverPopup()
    {
        this.myRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns early when there is no AdventureManager or no weighted prizes, leaving battlePrize
    /// unset so that GiveItem simply quits.
    /// </summary>
    public void DrawBattlePrize()
    {
        if (AdventureManager.instance == null)
            return;

        CloseGameOverPopup();

        List<PrizeWeight> battleWeights = AdventureManager.instance.GetBattlePrizes();
        if (battleWeights == null || battleWeights.Count == 0)
            return;

        // Each entry's chanceRange is a running total, so the last entry holds the sum of all
        // weights.
        int lastRange = battleWeights[battleWeights.Count - 1].chanceRange;
        // The int overload of Random.Range excludes the upper bound. With ranges 5, 8, 10 the
        // value is 0–9, and a 6 picks the second entry because 6 < 8 and 6 is not < 5.
        int randomValue = Random.Range(0, lastRange);

        for (int i = 0; i < battleWeights.Count; i++)
        {
            if (randomValue < battleWeights[i].chanceRange)
            {
                battlePrize = battleWeights[i].item;
                break;
            }
        }

        AnalyticsController.static_LogEvent("/aventura/batalha/" + AnalyticsController.GetItemTag(battlePrize.item.myType) + "/" + battlePrize.item.quantity, "aventura-item");
        Popup.AdventureBattleItem(battlePrize.description, battlePrize.sprite, battlePrize.animation);
    }

    public void GiveItem()
    {
        if (battlePrize == null)
        {
            Quit();
            return;
        }

        TamagotchiItem item = battlePrize.item;
        // Coin types are recognised by their enum name and converted to one bronze-based total
        // added to the CoinsToAdd counter.
        if (item.myType.ToString().Contains("COINS"))
        {
            int coins = 0;

            if (item.myType == TamagotchiItem.ItemType.COINS_BRONZE)
                coins = item.quantity;

            // One silver is worth 100, so a quantity of 3 adds 300.
            if (item.myType == TamagotchiItem.ItemType.COINS_SILVER)
                coins = item.quantity * 100;

            // One gold is worth 10000, so a quantity of 2 adds 20000.
            if (item.myType == TamagotchiItem.ItemType.COINS_GOLD)
                coins = item.quantity * 10000;

            // Both branches give the same stored total, because PlayerPrefs.GetInt returns 0 for a
            // missing key.
            if (PlayerPrefs.GetInt("CoinsToAdd") != 0)
            {
                int coinsToAdd = PlayerPrefs.GetInt("CoinsToAdd") + coins;
                PlayerPrefs.SetInt("CoinsToAdd", coinsToAdd);
            }
            else
            {
                PlayerPrefs.SetInt("CoinsToAdd", coins);
            }
        }
        else
        {
            switch (item.myType)
            {
                case TamagotchiItem.ItemType.XP_HALF_UP:
                    if (PlayerPrefs.HasKey("XP_HALF_UP") && PlayerPrefs.GetInt("XP_HALF_UP") != 0)
                    {
                        int halfUpNum = PlayerPrefs.GetInt("XP_HALF_UP") + item.quantity;
                        PlayerPrefs.SetInt("XP_HALF_UP", halfUpNum);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("XP_HALF_UP", item.quantity);
                    }
                    break;
                case TamagotchiItem.ItemType.XP_LEVEL_UP:
                    if (PlayerPrefs.HasKey("XP_LEVEL_UP") && PlayerPrefs.GetInt("XP_LEVEL_UP") != 0)
                    {
                        int levelUpNum = PlayerPrefs.GetInt("XP_LEVEL_UP") + item.quantity;
                        PlayerPrefs.SetInt("XP_LEVEL_UP", levelUpNum);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("XP_LEVEL_UP", item.quantity);
                    }
                    break;
                // The magnifier is a one-time flag, not a counter. Once it is 1, GetBattlePrizes
                // removes the wand from the battle prize pool.
                case TamagotchiItem.ItemType.WAND_MAGNIFIER:
                    if (PlayerPrefs.HasKey("WAND_MAGNIFIER"))
                    {
                        if (PlayerPrefs.GetInt("WAND_MAGNIFIER") == 1)
                            break;
                        PlayerPrefs.SetInt("WAND_MAGNIFIER", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("WAND_MAGNIFIER", 1);
                    }
                    break;
            }
        }

        // Any item type not handled above is not stored, and the adventure still ends.
        Quit();
    }

    public void Quit()
    {
        if (AdventureManager.instance != null)
            AdventureManager.instance.Quit();
    }
}
