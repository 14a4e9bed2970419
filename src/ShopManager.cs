/*
 * Refills every listed shop item with a random unlocked card of that item's rarity, then restarts
 * a ClockManager countdown of hours hours. The next refill runs when that countdown finishes, and
 * the first refill runs the first time the shop ever starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public int hours;

    public List<ShopItemManager> items;

    ClockManager clock;

    void OnEnable()
    {
        // Awake has already fetched clock by this point, because Unity runs Awake before OnEnable.
        clock.OnFinishWait += ResetShop;
    }

    void OnDisable()
    {
        clock.OnFinishWait -= ResetShop;
    }

    void Awake()
    {
        GetClock();
    }

    void Start()
    {
        // A saved flag limits this first refill to a single time, so later launches keep the saved
        // offers and wait for the clock.
        if (!SerializationManager.ReadFileBool("shopIsInited", false))
        {
            SerializationManager.SaveFile("shopIsInited", true);
            ResetShop();
        }
    }

    public void GetClock()
    {
        clock = GetComponent<ClockManager>();
        clock.SetTotalTime(hours, 0, 0);
    }

    /// <summary>
    /// SetItem refills stock to maxStock and recomputes prices, so this also acts as the restock.
    /// </summary>
    void ResetShop() //Resets the shop
    {
        //Take random card units from the cards
        foreach (var item in items)
        {
            CardInfo card = GuiManager.GetRandomUnlockedCardByRarity(item.rarity);
            item.SetItem(card);
        }

        clock.RestartTime();
    }
}
