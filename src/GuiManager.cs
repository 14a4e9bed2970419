using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu GUI: holds the game's vehicles and packs, finds cards and packs by id and shows the two
/// saved balances.
/// </summary>
public class GuiManager : MonoBehaviour
{
    public enum GameModes
    {
        Championship = 0
    }

    public static GameModes currentGameMode;

    static GuiManager instance;

    [Header("Data")]
    public List<ItemInfo> vehicles;
    public List<BoosterPackInfo> boosterPacks;

    [Header("UI References")]
    public Text coinsText;
    public Text hardCoinsText;

    public static int coins
    {
        get { return SerializationManager.ReadFileInt("coins", 0); }
        set { SerializationManager.SaveFile("coins", value); }
    }

    public static int hardCoins
    {
        get { return SerializationManager.ReadFileInt("hardCoins", 0); }
        set { SerializationManager.SaveFile("hardCoins", value); }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Rebuilt every frame so the balances follow what the shop and the slots spend.
        coinsText.text = coins.ToString();
        hardCoinsText.text = hardCoins.ToString();
    }

    /// <summary>
    /// Null for an unknown or empty id.
    /// </summary>
    public static CardInfo GetCardById(string id)
    {
        foreach (var vehicle in instance.vehicles)
        {
            CardInfo card = vehicle.cards.Find(c => c.id == id);
            if (card != null) return card;
        }
        return null;
    }

    public static BoosterPackInfo GetBoosterPackById(string id)
    {
        return instance.boosterPacks.Find(pack => pack.id == id);
    }

    /// <summary>
    /// Draws among the cards of the unlocked vehicles only.
    /// </summary>
    public static CardInfo GetRandomUnlockedCardByRarity(CardInfo.Rarities rarity)
    {
        var cards = new List<CardInfo>();
        foreach (var vehicle in instance.vehicles)
        {
            if (vehicle.unlocked) cards.AddRange(vehicle.cards.FindAll(c => c.rarity == rarity));
        }
        return cards[Random.Range(0, cards.Count)];
    }
}
