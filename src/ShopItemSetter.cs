/*
 * Draws one shop offer from its ShopItemManager on the same object: icon, name, level,
 * owned/required count, progress bar and the price of the next single card. It redraws on enable,
 * half a second after Start, and on every OnChangeProperties event while enabled. Its button opens
 * the buy pop-up for that offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemSetter : MonoBehaviour
{
    ShopItemManager shopItem;

    [Header("UI References")]
    public Image icon;
    public Text cardName;
    public Text level;
    public Text amount;
    public Image bar;
    public Text price;
    public Button button;

    void Awake()
    {
        shopItem = GetComponent<ShopItemManager>();
        button.onClick.AddListener(ButtonAction);
    }

    void Start()
    {
        Invoke("SetSkin", 0.5f);
    }
    void OnEnable()
    {
        SetSkin();
        shopItem.OnChangeProperties += SetSkin;
    }

    void OnDisable()
    {
        shopItem.OnChangeProperties -= SetSkin;
    }

    /// <summary>
    /// Returns without drawing while the offer has no card that GuiManager can find.
    /// </summary>
    void SetSkin()
    {
        CardInfo currentCard = GuiManager.GetCardById(shopItem.cardId);
        if (currentCard == null)
            return;

        icon.sprite = currentCard.icon;
        cardName.text = currentCard.cardName;
        level.text = currentCard.level.ToString();
        amount.text = currentCard.amount + "/" + currentCard.GetRequiredAmount();

        // Fills the bar by the share of required cards owned. For example, 3 of 12 cards gives
        // 0.25.
        bar.fillAmount = (float)currentCard.amount / currentCard.GetRequiredAmount();
        price.text = shopItem.GetCurrentPriceForOneCard().ToString();
    }

    void ButtonAction()
    {
        // Redraws before opening the pop-up so the shown price matches the current stock.
        SetSkin();

        BuyPopUpSetter.NotifyOpenPopUp(shopItem);
    }
}
