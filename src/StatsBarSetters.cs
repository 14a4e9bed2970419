/*
 * Draws the selected item's three stat bars from the item selector: card type names, a base bar
 * and a bar boosted by card levels. It follows the level events of the current item's cards, so an
 * upgrade redraws the bars, and it moves those subscriptions when the selected item changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatsBarSetters : MonoBehaviour
{
    public ItemArrowSetter car;
    public List<Text> statNames;
    public List<Image> statBars;
    public List<Image> baseStatBars;

    /// <summary>
    /// Null until the first item change, so the first OnEnable has no cards to subscribe to.
    /// </summary>
    ItemInfo currentItem;

    void OnEnable()
    {
        car.OnChangeItem += SetSkin;
        SuscribeCards();
    }

    void OnDisable()
    {
        car.OnChangeItem -= SetSkin;
        UnsuscribeCards();
    }

    void SetSkin()
    {
        // Moves the card subscriptions only when a different item is selected, which prevents
        // adding the same handler twice.
        if (currentItem == null || currentItem != car.items[car.currentItem])
        {
            UnsuscribeCards();
            currentItem = car.items[car.currentItem];
            SuscribeCards();
        }

        for (int i = 0; i < statNames.Count; i++)
        {
            statNames[i].text = currentItem.cards[i].cardType.ToString() + ":";
        }

        // Indexes 0, 1 and 2 map to speed, brakes and accel in that order. The bar labels come
        // from cards[i], so the cards list must follow the same order.
        for (int i = 0; i < statBars.Count; i++)
        {
            switch (i)
            {
                case 0:
                    // An unlocked item adds card level minus one to its base, out of 10: base 4
                    // with level 3 fills 0.6 over a base bar of 0.4. A locked item shows only its
                    // base.
                    statBars[i].fillAmount = currentItem.unlocked ?
                        (float)(currentItem.cards[i].level - 1 + currentItem.speed) / 10f :
                        (float)currentItem.speed / 10;

                    baseStatBars[i].fillAmount = (float)currentItem.speed / 10;
                    break;
                case 1:
                    statBars[i].fillAmount = currentItem.unlocked ?
                        (float)(currentItem.cards[i].level - 1 + currentItem.brakes) / 10f :
                        (float)currentItem.brakes / 10;

                    baseStatBars[i].fillAmount = (float)currentItem.brakes / 10;
                    break;
                case 2:
                    statBars[i].fillAmount = currentItem.unlocked ?
                        (float)(currentItem.cards[i].level - 1 + currentItem.accel) / 10f :
                        (float)currentItem.accel / 10;

                    baseStatBars[i].fillAmount = (float)currentItem.accel / 10;
                    break;
            }
        }
    }

    void SuscribeCards()
    {
        if (currentItem == null) return;

        for (int i = 0; i < currentItem.cards.Count; i++)
        {
            currentItem.cards[i].OnChangeLevel += SetSkin;
        }
    }

    void UnsuscribeCards()
    {
        if (currentItem == null) return;

        for (int i = 0; i < currentItem.cards.Count; i++)
        {
            currentItem.cards[i].OnChangeLevel -= SetSkin;
        }
    }
}
