/*
 * Raises the car controller's boost, brake force and top speed from the selected bike's card
 * levels. It uses fixed maximum bonuses instead where StatRewardSetter's reward flags are set.
 * Invoking the static SetStats applies this on every enabled instance.
 */
using UnityEngine;

public class StatsSetter : MonoBehaviour
{
    int accel;
    int brakes;
    int speed;

    RGSK.Car_Controller cc;

    /// <summary>
    /// Each enabled instance adds its SetStat here and removes it on disable. Invoking SetStats
    /// while nothing is enabled throws, because the delegate is then null.
    /// </summary>
    public static Delegator SetStats;

    public delegate void Delegator();

    void Awake()
    {
        cc = GetComponent<RGSK.Car_Controller>();
    }

    void OnEnable()
    {
        SetStats += SetStat;
    }

    void OnDisable()
    {
        SetStats -= SetStat;
    }

    /// <summary>
    /// Card types that are missing keep their earlier value, which starts at 0.
    /// </summary>
    void GetStat(ItemInfo item)
    {
        foreach (var card in item.cards)
        {
            switch (card.cardType)
            {
                case CardInfo.cardTypes.ACCEL:
                    accel = card.level;
                    break;
                case CardInfo.cardTypes.BRAKES:
                    brakes = card.level;
                    break;
                case CardInfo.cardTypes.SPEED:
                    speed = card.level;
                    break;
            }
        }
    }

    void SetStat()
    {
        GetStat(ItemSetter.GetSelectedBike());
        Apply();
    }

    /// <summary>
    /// Adds to the controller's current values instead of setting them, so every call raises them
    /// again.
    /// </summary>
    void Apply()
    {
        // Accel level 3 adds 300 boost; the reward flag adds 1000 regardless of level.
        cc.boost += StatRewardSetter.maxAccel ? 1000 : (accel * 100);
        cc.brakeForce += StatRewardSetter.maxBrakes ? 2000 : (brakes * 200);
        cc.topSpeed += StatRewardSetter.maxSpeed ? 100 : (speed * 10);
    }
}
