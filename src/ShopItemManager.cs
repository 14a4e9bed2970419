/*
 * Runs one shop offer: a card id, its stock and the price of the remaining stock, all saved
 * through SerializationManager under keys built from id. SetItem fills the offer at maxStock and
 * computes the whole stock's price. BuyOneCard and BuyAllStock take coins, add cards and reduce
 * the stored stock and price. While enabled, the component follows the offered card's amount and
 * level events and passes every change, and its own changes, to OnChangeProperties listeners.
 */
using UnityEngine;

public class ShopItemManager : MonoBehaviour
{
    /// <summary>
    /// Makes each saved key unique to this offer, so every shop item needs a different id.
    /// </summary>
    public string id;
    public CardInfo.Rarities rarity;
    public int maxStock;

    /// <summary>
    /// Reads and writes storage on every access; an empty string means no card has been set yet.
    /// </summary>
    public string cardId
    {
        get { return SerializationManager.ReadFileString("cardId_" + id, string.Empty); }
        set
        {
            // Moves the card event subscriptions from the old card to the new one; a disabled slot
            // subscribes in OnEnable.
            if (cardId != string.Empty) Unsuscribe(GuiManager.GetCardById(cardId));

            SerializationManager.SaveFile("cardId_" + id, value);
            if (isActiveAndEnabled) Suscribe(GuiManager.GetCardById(value));
        }
    }

    /// <summary>
    /// Number of cards left to buy, which starts at maxStock and goes down by one for each single
    /// purchase.
    /// </summary>
    public int currentStock
    {
        get { return SerializationManager.ReadFileInt("stock_" + id, 0); }
        set { SerializationManager.SaveFile("stock_" + id, value); }
    }

    /// <summary>
    /// Coins needed for all remaining stock; each single purchase subtracts what it cost, so this
    /// matches the sum of the prices still to come.
    /// </summary>
    public int currentPriceStock
    {
        get { return SerializationManager.ReadFileInt("currentPriceStock_" + id, 0); }
        set { SerializationManager.SaveFile("currentPriceStock_" + id, value); }
    }

    public delegate void EventHandler();
    public event EventHandler OnChangeProperties;
    public void NotifyChangeProperties()
    {
        if (OnChangeProperties != null)
        {
            OnChangeProperties();
        }
    }

    /// <summary>
    /// Each card already bought raises the price by one base price: the price is base × (1 +
    /// maxStock − currentStock). With base 10, maxStock 3 and stock 3, 2 or 1 left, the price is
    /// 10, 20 or 30.
    /// </summary>
    public int GetCurrentPriceForOneCard()
    {
        int price = GuiManager.GetCardById(cardId).price;
        int aux = price;

        for (int i = 0; i < maxStock - currentStock; i++)
        {
            price += aux;
        }

        return price;
    }

    /// <summary>
    /// Sums base × 1 up to base × stock, so stock 3 at base 10 gives 10 + 20 + 30 = 60. This
    /// matches the single prices in order.
    /// </summary>
    int GetCurrentPriceForTotalStock(int stock)
    {
        int price = GuiManager.GetCardById(cardId).price;
        int aux = price;
        int total = aux;

        for (int i = 0; i < stock - 1; i++)
        {
            price += aux;
            total += price;
        }
        return total;
    }

    public void BuyOneCard()
    {
        int price = GetCurrentPriceForOneCard();

        // Does nothing when coins are short or the stock is used up.
        if (GuiManager.coins < price || currentStock <= 0) return;

        GuiManager.coins -= price;
        GuiManager.GetCardById(cardId).amount++;
        // Keeps the all-stock price equal to the sum of the later single prices. In the 60
        // example, buying one at 10 leaves 50 = 20 + 30.
        currentPriceStock -= price;
        currentStock--;
        NotifyChangeProperties();

        AnalyticsManager.instance.SendEvent("Shop", "BuyOne " + cardId, string.Empty, -1);
    }

    public void BuyAllStock()
    {
        // Does nothing when coins are short or the stock is used up.
        if (GuiManager.coins < currentPriceStock || currentStock <= 0) return;

        GuiManager.coins -= currentPriceStock;
        GuiManager.GetCardById(cardId).amount += currentStock;

        currentPriceStock = 0;
        currentStock = 0;
        NotifyChangeProperties();

        AnalyticsManager.instance.SendEvent("Shop", "BuyAll " + cardId, string.Empty, -1);
    }
    
    /// <summary>
    /// Sets cardId first, because both the subscription move in its setter and the total-price
    /// calculation look up the card by that id.
    /// </summary>
    public void SetItem(CardInfo card) //Used to add items and restock
    {
        cardId = card.id;
        currentStock = maxStock;
        currentPriceStock = GetCurrentPriceForTotalStock(maxStock);
        NotifyChangeProperties();
    }

    void Suscribe(CardInfo card)
    {
        card.OnChangeAmount += ChangeProperties;
        card.OnChangeLevel += ChangeProperties;
    }

    void Unsuscribe(CardInfo card)
    {
        card.OnChangeAmount -= ChangeProperties;
        card.OnChangeLevel -= ChangeProperties;
    }

    void ChangeProperties()
    {
        NotifyChangeProperties();
    }

    /// <summary>
    /// On re-enable, follows again the card's events that OnDisable dropped. Nothing is subscribed
    /// until a card id exists.
    /// </summary>
    void OnEnable()
    {
        if (cardId != string.Empty)
            Suscribe(GuiManager.GetCardById(cardId));
    }

    void OnDisable()
    {
        if (cardId != string.Empty)
            Unsuscribe(GuiManager.GetCardById(cardId));
    }
}
