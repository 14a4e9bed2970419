/*
 * Draws one slot from its SlotManager and ClockManager. It shows the pack icon, turns on the one
 * skin object that matches the state, and while Working shows the countdown and open-now price.
 * The price text is red when hard coins are short. It redraws on every static slot state change
 * and each frame while Working. All its buttons open the slot pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotSetter : MonoBehaviour
{
    [Header("UI References")]
    public Text timeText;
    public Text priceText;
    public List<Image> icons;
    public List<Button> buttons;
    public GameObject emptySkin;
    public GameObject openSkin;
    public GameObject lockedSkin;
    public GameObject startSkin;
    public GameObject workingSkin;

    SlotManager slotManager;
    ClockManager clock;

    /// <summary>
    /// Awake has already fetched slotManager, so drawing straight away on enable works.
    /// </summary>
    void OnEnable()
    {
        SetSlot();
        SlotManager.OnChangeState += SetSlot;
    }

    void OnDisable()
    {
        SlotManager.OnChangeState -= SetSlot;
    }

    void Awake()
    {
        slotManager = GetComponent<SlotManager>();
        clock = GetComponent<ClockManager>();

        foreach (var item in buttons)
        {
            item.onClick.AddListener(ButtonAction);
        }
    }

    void SetSlot()
    {
        BoosterPackInfo booster = null;

        // Icons and price are only updated when a pack is held. An empty slot keeps whatever
        // sprites it last had.
        if (slotManager.boosterPackInfoId != "none")
        {
            booster = GuiManager.GetBoosterPackById(slotManager.boosterPackInfoId);

            foreach (var item in icons)
            {
                item.sprite = booster.icon;
            }

            if (slotManager.slotState == SlotManager.slotStates.Working)
            {
                priceText.color = GuiManager.hardCoins < slotManager.CalculatePriceToOpenNow() ? Color.red : Color.white;
                priceText.text = slotManager.CalculatePriceToOpenNow().ToString();
            }
        }

        // The states are exclusive, so exactly one of these five skin objects ends up active.
        emptySkin.SetActive(slotManager.slotState == SlotManager.slotStates.Empty);
        openSkin.SetActive(slotManager.slotState == SlotManager.slotStates.Claim);
        lockedSkin.SetActive(slotManager.slotState == SlotManager.slotStates.Locked);
        startSkin.SetActive(slotManager.slotState == SlotManager.slotStates.Start);
        workingSkin.SetActive(slotManager.slotState == SlotManager.slotStates.Working);
    }

    /// <summary>
    /// Only a running slot has a changing countdown and price, so other states skip the per-frame
    /// work.
    /// </summary>
    void Update()
    {
        if (slotManager.slotState != SlotManager.slotStates.Working) return;

        timeText.text = clock.GetCurrentTime(false);
        priceText.color = GuiManager.hardCoins < slotManager.CalculatePriceToOpenNow() ? Color.red : Color.white;
        priceText.text = slotManager.CalculatePriceToOpenNow().ToString();
    }

    /// <summary>
    /// Every button in the list does the same thing: open the pop-up for this slot.
    /// </summary>
    void ButtonAction()
    {
        SlotPopUpSetter.NotifyOpenPopUp(slotManager);
    }
}
