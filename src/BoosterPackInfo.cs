using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward pack: its wait in hours, its coin ranges and the rarities of the cards it gives.
/// </summary>
public class BoosterPackInfo : ScriptableObject
{
    public string id;
    public string packName;
    public Sprite icon;
    public int hours;
    public int minCoins;
    public int maxCoins;
    public int minHardCoins;
    public int maxHardCoins;
    /// <summary>
    /// One entry per card, the rarity it is drawn from.
    /// </summary>
    public List<CardInfo.Rarities> cards;

    public int GetAmountOfCards()
    {
        return cards.Count;
    }

    /// <summary>
    /// Adds coins and hard coins within the ranges, both ends included, and one random unlocked
    /// card of each listed rarity.
    /// </summary>
    public void OpenBoosterPack()
    {
        GuiManager.coins += Random.Range(minCoins, maxCoins + 1);
        GuiManager.hardCoins += Random.Range(minHardCoins, maxHardCoins + 1);

        foreach (var rarity in cards)
        {
            GuiManager.GetRandomUnlockedCardByRarity(rarity).amount++;
        }
    }
}
