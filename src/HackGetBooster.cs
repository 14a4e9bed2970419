/*
 * Each time getBooster is ticked, puts the assigned booster pack into the first slot whose state
 * is Empty, then clears the flag so it acts once.
 */
using UnityEngine;

public class HackGetBooster : MonoBehaviour
{
    public BoosterPackInfo booster;
    public bool getBooster;

    void Update()
    {
        if (getBooster)
        {
            getBooster = false;
            // If no slot is Empty, nothing is filled, but the flag stays cleared.
            foreach (var slot in SlotManager.slotList)
            {
                if (slot.slotState == SlotManager.slotStates.Empty)
                {
                    slot.FillSlot(booster);
                    break;
                }
            }
        }
    }
}
