using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buy popup for one shop tile. Any tile opens it through the static OnOpenPopUp event, and it
/// redraws whenever that tile's card, stock or price changes.
/// </summary>
public class BuyPopUpSetter : MonoBehaviour
{
    [Header("UI References")]
    public GameObject popUp;
    public Image icon;
    public Text cardName;
    public Text level;
    public Text amount;
    public Text stock;
    public Text priceOne;
    public Text priceAll;
    public Button buyOneButton;
    public Button buyAllButton;

    ShopItemManager currentItem;

    public delegate void EventHandlerItem(ShopItemManager item);
    public static event EventHandlerItem OnOpenPopUp;
    /// <summary>
    /// Does nothing when no popup instance is currently enabled and subscribed.
    /// </summary>
    public static void NotifyOpenPopUp(ShopItemManager item)
    {
        if (OnOpenPopUp != null)
        {
            OnOpenPopUp(item);
        }
    }

    void Awake()
    {
        buyOneButton.onClick.AddListener(() => currentItem.BuyOneCard());
        buyAllButton.onClick.AddListener(() => currentItem.BuyAllStock());
    }

    void OnEnable()
    {
        OnOpenPopUp += SetItem;
    }

    void OnDisable()
    {
        OnOpenPopUp -= SetItem;
        if (currentItem != null) currentItem.OnChangeProperties -= SetSkin;
    }

    void SetItem(ShopItemManager item)
    {
        // Moves the redraw subscription from the last tile to this one.
        if (currentItem != null) currentItem.OnChangeProperties -= SetSkin;
        currentItem = item;
        currentItem.OnChangeProperties += SetSkin;

        popUp.SetActive(true);
        SetSkin();
    }

    void SetSkin()
    {
        CardInfo card = GuiManager.GetCardById(currentItem.cardId);

        icon.sprite = card.icon;
        cardName.text = card.cardName;
        level.text = card.level.ToString();
        amount.text = card.amount + "/" + card.GetRequiredAmount();
        stock.text = "x" + currentItem.currentStock;
        priceOne.text = currentItem.GetCurrentPriceForOneCard().ToString();
        priceAll.text = currentItem.currentPriceStock.ToString();
    }
}
