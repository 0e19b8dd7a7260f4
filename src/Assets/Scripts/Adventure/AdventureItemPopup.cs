/*
 * Shows the prize found in an event. Setup must run first: it takes the prize from the linked
 * EventManager and shows its sprite. OnPopFinish then fires the animator trigger for the prize
 * type, and Close tells the event the popup closed and hides it.
 */
using UnityEngine;

public class AdventureItemPopup : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer itemRenderer;
    [SerializeField]
    private Animator itemAnimation;
    [SerializeField]
    private TextMesh title;
    [SerializeField]
    private TextMesh description;
    [SerializeField]
    private EventManager myEvent;

    private PrizeItem itemReceived;

    public void Setup()
    {
        itemReceived = myEvent.GetPrizeInfo();
        itemRenderer.sprite = itemReceived.sprite;
    }

    public void OnPopFinish()
    {
        // COINS_BRONZE and any other unlisted type fire no trigger.
        switch (itemReceived.item.myType)
        {
            case TamagotchiItem.ItemType.COINS_GOLD:
                itemAnimation.SetTrigger("coins_gold");
                break;
            case TamagotchiItem.ItemType.COINS_SILVER:
                itemAnimation.SetTrigger("coins_silver");
                break;
            case TamagotchiItem.ItemType.XP_HALF_UP:
                itemAnimation.SetTrigger("xp_half_up");
                break;
            case TamagotchiItem.ItemType.XP_LEVEL_UP:
                itemAnimation.SetTrigger("xp_level_up");
                break;
            case TamagotchiItem.ItemType.WAND_MAGNIFIER:
                itemAnimation.SetTrigger("wand_magnifier");
                break;
        }
    }

    public void Close()
    {
        myEvent.CloseItemPopup();
        this.gameObject.SetActive(false);
    }
}
