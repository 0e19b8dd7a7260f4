/*
 * Shows one store item as a button. Setup stores the item's data and draws it: a thumbnail, grey
 * when the button is disabled, and a cost badge in one of three tiers. Setup must run before
 * OnClick, which needs the controller. In the inventory store, the blue pad goes through the
 * tutorial purchase popup; any other click logs an analytics event and opens the normal buy popup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StoreItemViewBehaviour : MonoBehaviour
{
    // ReSharper disable InconsistentNaming
    public class ItemInfo
    {
        public StoreController m_controller;
        public int m_storeIndex;
        public string m_name;
        public string m_description;
        public int m_cost;
        public int m_max;
        public Sprite m_spriteThumbItem;
        public Sprite m_spriteItemPopup;
        public bool isFood;
    }
    // ReSharper restore InconsistentNaming
    [SerializeField]
    private GameObject bgCostBronze;

    [SerializeField]
    private GameObject bgCostSilver;

    [SerializeField]
    private GameObject bgCostGold;

    [SerializeField]
    private Image thumbView;

    [SerializeField]
    private Text costText;


    private ItemInfo m_itemInfo;

    private StoreController m_controller;

    /// <summary>
    /// Caches the Button the first time. Unity's null check on a destroyed component fails, so the
    /// lookup then runs again.
    /// </summary>
    public Button GetButton
    {
        get
        {
            if (m_button)
            {
                return m_button;
            }
            m_button = gameObject.GetComponent<Button>();

            return m_button;
        }
    }
    private Button m_button;


    /// <summary>
    /// max defaults to -1, and isFood is only logged and stored.
    /// </summary>
    public void Setup(StoreController controller, int storeIndex, Sprite spriteThumbItem, Sprite spriteItemPopup, int cost, string name, string description, bool isEnabled = true, int max = -1, bool isFood = false)
    {
        // Set before FillView, which reads this flag to grey out the thumbnail.
        GetButton.enabled = isEnabled;
        
        if (isFood)
        {
            Debug.Log(name + " is food!");
        }
        
        m_itemInfo = new ItemInfo();
        m_itemInfo.m_controller = controller;
        m_itemInfo.m_storeIndex = storeIndex;
        m_itemInfo.m_spriteThumbItem = spriteThumbItem;
        m_itemInfo.m_spriteItemPopup = spriteItemPopup;
        m_itemInfo.m_cost = cost;
        m_itemInfo.m_name = name;
        m_itemInfo.m_description = description;
        m_itemInfo.m_max = max;
        m_itemInfo.isFood = isFood;

        FillView();
        m_controller = controller;
    }

    void FillView()
    {
        thumbView.sprite = m_itemInfo.m_spriteThumbItem;
        thumbView.SetNativeSize();
        thumbView.color = !GetButton.enabled ? Color.gray : Color.white;
        // Divides by 100 or 10000 for the silver and gold tiers, with integer division dropping
        // the remainder. Example: 250 shows "2" with the silver badge, 15000 shows "1" with gold,
        // and 99 shows "99" with bronze.
        if (m_itemInfo.m_cost >= 100)
        {
            if (m_itemInfo.m_cost >= 10000)
            {
                costText.text = (m_itemInfo.m_cost/10000).ToString();
            }
            else
            {
                costText.text = (m_itemInfo.m_cost/100).ToString();
            }
        }
        else
        {
            costText.text = m_itemInfo.m_cost.ToString();
        }
        
        // These ranges cover every cost with no overlap, so exactly one badge is shown. Negative
        // costs fall in bronze.
        bgCostBronze.SetActive( m_itemInfo.m_cost < 100 );
        bgCostSilver.SetActive(m_itemInfo.m_cost >= 100 && m_itemInfo.m_cost < 10000 );
        bgCostGold.SetActive( m_itemInfo.m_cost >= 10000 );
    }

    public void OnClick()
    {
        if (m_controller.storeType == StoreController.StoreType.INVENTORY)
        {
            // storeIndex must be a valid index into the controller's inventoryStoreItem.
            TamagotchiItem.ItemType item = m_controller.inventoryStoreItem[m_itemInfo.m_storeIndex];

            if (item == TamagotchiItem.ItemType.PAD_BLUE)
            {
                // Advances the tutorial step before the popup opens. Both popup callbacks log the
                // same event, and the return skips the normal buy flow.
                TutorialMasterManager.TryCompleteCurrStep("lilac_cushion");
                PopupDatabase.TutorialBuy(m_itemInfo,
                () => AnalyticsController.static_LogEvent("/tutorial/loja/geral/compra-almofada" ,"compra"),
                () => AnalyticsController.static_LogEvent("/tutorial/loja/geral/compra-almofada" ,"compra"),
                "Popups");
                return;
            }
        }

        // The analytics path is built from the store's tag and the item's name with special
        // letters cleared.
        AnalyticsController.static_LogEvent(
            "/loja/" + m_controller.analyticsTag + "/" + StringPlus.ClearSpecialLetters(m_itemInfo.m_name),
            "popup");
        // The first callback does nothing. The second logs a "/sair" event under the same item
        // path.
        PopupDatabase.Buy(m_itemInfo, () => { }, () => AnalyticsController.static_LogEvent(
            "/loja/" + m_controller.analyticsTag + "/" + StringPlus.ClearSpecialLetters(m_itemInfo.m_name) + "/sair",
            "botao"), "Popups");
    }
}
