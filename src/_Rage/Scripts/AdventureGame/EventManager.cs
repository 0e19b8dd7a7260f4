/*
 * Handles a sublocation event once Enable runs. After 0.5 s it opens a battle announcement for the
 * objective, an item popup when the parent has a prize with nonzero chance, or a no-item popup.
 * isBusy blocks Return while one of these is pending. CloseItemPopup clears it and, for a prize,
 * credits it to PlayerPrefs and clears the parent's prize so it cannot be taken twice. Return
 * shows the parent again and hands control back to AdventureManager.
 */
using UnityEngine;
using States;

public class EventManager : MonoBehaviour
{
    #region Privates
    [SerializeField]
    private SublocationManager parent;
	#endregion

	#region Flags
	private bool giveItem;
	#endregion

	#region Effects
	[SerializeField]
	private GameObject treasureBox;
	#endregion

    /// <summary>
    /// Starts true so Return does nothing before Enable; only CloseItemPopup sets it back to false.
    /// </summary>
    private bool isBusy = true;

    [SerializeField]
    private string battleAnnounce = string.Empty;


    public void Enable()
	{
        isBusy = false;

        if (parent.isObjective)
        {
            isBusy = true;
            // The battle starts 2 s after the announcement, 2.5 s after Enable.
            Invoke("OpenBattleAnnounce", 0.5f);
        }
        else if (GetPrizeInfo() != null && GetPrizeInfo().chance != 0)
        {
            isBusy = true;
            giveItem = true;
            Invoke("OpenItemPopup", 0.5f);
            // The parent is hidden while the popup shows; Return turns it back on.
            parent.gameObject.SetActive(false);
        }
        else
        {
            isBusy = true;
            Invoke("OpenNoItemPopup", 0.5f);
            parent.gameObject.SetActive(false);
        }
    }

    public void UpdateTreasure()
    {
        if (treasureBox != null)
            treasureBox.SetActive(GetPrizeInfo() != null && GetPrizeInfo().chance != 0);
    }

    public PrizeItem GetPrizeInfo()
    {
        return parent.prize;
    }

    public void OpenBattleAnnounce()
    {
        Popup.AdventureBattle(battleAnnounce, AdventureManager.instance.isTutorialMode);
        Invoke("StartBattle", 2f);
    }

    public void StartBattle()
    {
        AdventureManager.instance.BattleStart();
    }

    public void OpenItemPopup()
    {
        AnalyticsController.static_LogEvent("/aventura/" + GetPrizeInfo().description.ClearSpecialLetters(), "aventura-item");
        Popup.AdventureItem(GetPrizeInfo().description, GetPrizeInfo().sprite, GetPrizeInfo().animation);
    }

    public void OpenNoItemPopup()
    {
        Popup.AdventureNoItem();
    }

    public void CloseItemPopup()
    {
        isBusy = false;

        if (giveItem)
        {
            // giveItem is set only when a prize existed, so parent.prize is present here.
            GiveItem(parent.prize.item);
            giveItem = false;
            treasureBox.SetActive(false);
        }
    }

    void GiveItem(TamagotchiItem item)
    {
        // Coin types are found by name; the three known ones convert to one unit: bronze x1,
        // silver x100 and gold x10000. Example: 3 gold adds 30000 to CoinsToAdd, while any other
        // coin type adds 0.
        if (item.myType.ToString().Contains("COINS"))
        {
            int totalCoins = 0;

            if (item.myType == TamagotchiItem.ItemType.COINS_BRONZE)
                totalCoins = item.quantity;
            if (item.myType == TamagotchiItem.ItemType.COINS_SILVER)
                totalCoins = item.quantity * 100;
            if (item.myType == TamagotchiItem.ItemType.COINS_GOLD)
                totalCoins = item.quantity * 10000;

            // GetInt returns 0 for a missing key, so both branches store the old total plus the
            // new coins.
            if (PlayerPrefs.GetInt("CoinsToAdd") != 0)
            {
                int totalCoinsToGive = PlayerPrefs.GetInt("CoinsToAdd") + totalCoins;
                PlayerPrefs.SetInt("CoinsToAdd", totalCoinsToGive);
            }
            else
            {
                PlayerPrefs.SetInt("CoinsToAdd", totalCoins);
            }
        }
        else
        {
            switch (item.myType)
            {
                // XP items pile up as counts; the wand magnifier is a single flag set to 1.
                case TamagotchiItem.ItemType.XP_HALF_UP:
                    if (PlayerPrefs.HasKey("XP_HALF_UP") && PlayerPrefs.GetInt("XP_HALF_UP") != 0)
                    {
                        int itemToGive = PlayerPrefs.GetInt("XP_HALF_UP") + item.quantity;
                        PlayerPrefs.SetInt("XP_HALF_UP", itemToGive);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("XP_HALF_UP", item.quantity);
                    }
                    break;
                case TamagotchiItem.ItemType.XP_LEVEL_UP:
                    if (PlayerPrefs.HasKey("XP_LEVEL_UP") && PlayerPrefs.GetInt("XP_LEVEL_UP") != 0)
                    {
                        int itemToGive = PlayerPrefs.GetInt("XP_LEVEL_UP") + item.quantity;
                        PlayerPrefs.SetInt("XP_LEVEL_UP", itemToGive);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("XP_LEVEL_UP", item.quantity);
                    }
                    break;

                case TamagotchiItem.ItemType.WAND_MAGNIFIER:
                    if (PlayerPrefs.HasKey("WAND_MAGNIFIER") && PlayerPrefs.GetInt("WAND_MAGNIFIER") == 1)
                        break;
                    else
                        PlayerPrefs.SetInt("WAND_MAGNIFIER", 1);
                    break;
            }
        }

        // A null prize makes UpdateTreasure hide the box and Enable pick the no-item path next
        // time.
        parent.prize = null;
    }

    public void Return()
    {
        if (isBusy)
            return;

        parent.gameObject.SetActive(true);
       AdventureManager.instance.EventReturn();
	}

    public void OnEventReturnFinish()
    {
        AdventureManager.instance.OnEventReturnFinish();
    }
}
