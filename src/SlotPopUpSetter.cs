/*
 * Shows one pop-up for whichever slot fires the static OnOpenPopUp. It sets which buttons and
 * panels appear for that slot's state, and it fills in the pack's name, time, reward ranges and
 * open-now price. While the slot is Working, Update refreshes the countdown and price every frame.
 * Its action button forwards to SlotButtton and its open-now button to OpenNow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotPopUpSetter : MonoBehaviour
{
    [Header("UI References")]
    public GameObject popUp;
    public Text title;
    public Button actionButton;
    public Button openNowButton;
    public Text openNowPrice;
    public Text coinsText;
    public Text hardCoinsText;
    public Text cardsText;
    public Text timeText;
    public List<GameObject> arrows;

    /// <summary>
    /// Both stay null until the first pop-up opens, and Update checks for that.
    /// </summary>
    SlotManager currentSlot;
    ClockManager clock;

    public delegate void EventHandlerSlot(SlotManager slot);
    public static event EventHandlerSlot OnOpenPopUp;
    public static void NotifyOpenPopUp(SlotManager slot)
    {
        if (OnOpenPopUp != null)
        {
            OnOpenPopUp(slot);
        }
    }

    void Start()
    {
        actionButton.onClick.AddListener(ButtonAction);
        openNowButton.onClick.AddListener(ButtonOpenNow);
    }

    void OnEnable()
    {
        OnOpenPopUp += SetSkin;
    }

    void OnDisable()
    {
        OnOpenPopUp -= SetSkin;
    }

    /// <summary>
    /// The action button appears only for Claim or Start, labelled "Open" or "Start". The open-now
    /// panel appears only while Working, and the time panel is hidden for Claim.
    /// </summary>
    public void SetSkin(SlotManager slot)
    {
        popUp.SetActive(true);
        currentSlot = slot;
        clock = slot.GetComponent<ClockManager>();

        actionButton.gameObject.SetActive(slot.slotState == SlotManager.slotStates.Claim || slot.slotState == SlotManager.slotStates.Start);
        actionButton.GetComponentInChildren<Text>().text = slot.slotState == SlotManager.slotStates.Claim ? "Open" : "Start";
        openNowButton.transform.parent.gameObject.SetActive(slot.slotState == SlotManager.slotStates.Working);
        timeText.transform.parent.gameObject.SetActive(slot.slotState != SlotManager.slotStates.Claim);

        for (int i = 0; i < arrows.Count; i++)
        {
            // Lights only the arrow whose index matches the slot id; "Slot2" shows arrows[2].
            arrows[i].SetActive(slot.slotId == "Slot" + i);
        }

        var currentBooster = GuiManager.GetBoosterPackById(slot.boosterPackInfoId);

        title.text = currentBooster.packName;
        if (slot.slotState == SlotManager.slotStates.Start)
        {
            timeText.text = currentBooster.hours + "h";
        }
        else if (slot.slotState == SlotManager.slotStates.Claim)
        {
            timeText.text = "0secs";
        }

        // Shows "0" when both bounds are zero, otherwise shows "min - max", such as "10 - 50".
        coinsText.text = (currentBooster.minCoins == 0 && currentBooster.maxCoins == 0) ? "0" : currentBooster.minCoins + " - " + currentBooster.maxCoins;
        hardCoinsText.text = (currentBooster.minHardCoins == 0 && currentBooster.maxHardCoins == 0) ? "0" : currentBooster.minHardCoins + " - " + currentBooster.maxHardCoins;
        cardsText.text = "x" + currentBooster.GetAmountOfCards();

        openNowPrice.text = slot.CalculatePriceToOpenNow().ToString();
        // Loads the "ButtonBad" sprite when hard coins fall below the open-now price, otherwise
        // "ButtonGood".
        openNowButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/" + (GuiManager.hardCoins < slot.CalculatePriceToOpenNow() ? "ButtonBad" : "ButtonGood"));
    }

    void ButtonAction()
    {
        // Checks the state again, since it may have changed while the pop-up stayed open.
        if (currentSlot.slotState != SlotManager.slotStates.Claim && currentSlot.slotState != SlotManager.slotStates.Start) return;

        currentSlot.SlotButtton();
    }

    void ButtonOpenNow()
    {
        if (currentSlot.slotState != SlotManager.slotStates.Working) return;

        currentSlot.OpenNow();
    }

    void Update()
    {
        // Skips the refresh when no slot has been shown yet, or when the shown slot is not
        // Working.
        if (currentSlot == null || clock == null || currentSlot.slotState != SlotManager.slotStates.Working) return;

        timeText.text = clock.GetCurrentTime(true);
        openNowPrice.text = currentSlot.CalculatePriceToOpenNow().ToString();
        openNowButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("UIReferences/" + (GuiManager.hardCoins < currentSlot.CalculatePriceToOpenNow() ? "ButtonBad" : "ButtonGood"));
    }
}
