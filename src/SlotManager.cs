/*
 * Runs one booster-pack slot as a small state machine stored in SerializationManager: the pack id
 * held, a finished flag and one "slotWorking" key shared by all slots. Only one slot can have its
 * ClockManager countdown running at a time. Every state change fires the static OnChangeState, and
 * every enabled slot and SlotSetter recomputes or redraws on it. The usual path goes FillSlot →
 * SlotButtton starts it → the clock finishes → SlotButtton opens it. OpenNow skips the wait for
 * hard coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SlotManager : MonoBehaviour
{
    [Header("Setup")]
    public string slotId;
    /// <summary>
    /// slotList holds every slot that has run Start, in the order they started, and is shared
    /// across all instances.
    /// </summary>
    [Header("References")]
    public static List<SlotManager> slotList;

    ClockManager clock;

    /// <summary>
    /// Backing field for slotState; write through slotState so that listeners get notified.
    /// </summary>
    public slotStates slotStateR;
    /// <summary>
    /// Notifies only when the value really changes. As a result, the StateSetter calls that each
    /// notification triggers on every slot end once no slot changes any more.
    /// </summary>
    public slotStates slotState
    {
        get { return slotStateR; }
        set
        {
            bool changestate = slotStateR != value;
            slotStateR = value;
            if (changestate) NotifyChange();
        }
    }

    /// <summary>
    /// "none" means the slot holds no booster pack.
    /// </summary>
    public string boosterPackInfoId
    {
        get { return SerializationManager.ReadFileString("booster_" + slotId, "none"); }
        set { SerializationManager.SaveFile("booster_" + slotId, value); }
    }

    /// <summary>
    /// Saved under the bare slotId. Setting it to true also frees the shared working key, so
    /// another slot can start.
    /// </summary>
    bool finished
    {
        get { return SerializationManager.ReadFileBool(slotId, false); }
        set
        {
            SerializationManager.SaveFile(slotId, value);
            if (value)
                slotWorking = "none";
        }
    }

    /// <summary>
    /// One key for all slots, holding the id of the slot that is running, or "none".
    /// </summary>
    string slotWorking
    {
        get { return SerializationManager.ReadFileString("slotWorking", "none"); }
        set
        {
            SerializationManager.SaveFile("slotWorking", value);
            if (value == slotId)
                clock.RestartTime();
        }
    }

    public bool IsWorking()
    {
        return slotWorking == slotId;
    }

    public bool IsAvailable()
    {
        return boosterPackInfoId == "none";
    }

    /// <summary>
    /// Startable only when no slot is running and this one holds a pack.
    /// </summary>
    public bool CanBeStarted()
    {
        return slotWorking == "none" && !IsAvailable();
    }

    void StartSlot()
    {
        slotWorking = slotId;
        clock.RestartTime();
        // The notification delay is the pack time in seconds plus one: a 3-hour pack gives 10801.
        NotificationsManager.CreateNotification(slotId, "Your research is ready!", "You can already collect your reward.", (GuiManager.GetBoosterPackById(boosterPackInfoId).hours * 3600) + 1);
    }

    /// <summary>
    /// Acts only when the slot is finished (opens it) or can be started. In every other case it
    /// returns before any state refresh.
    /// </summary>
    public void SlotButtton()
    {
        if (finished)
        {
            OpenBoosterPack();
        }
        else
        {
            if (IsWorking())
            {
                return;
            }
            else if (CanBeStarted())
            {
                StartSlot();
            }
            else if (IsAvailable())
            {
                return;
            }
            else
            {
                return;
            }
        }
        StateSetter();
    }

    void StateSetter()
    {
        // The checks run in priority order. A slot that holds a pack while another slot is running
        // falls through to Locked.
        if (finished)
            slotState = slotStates.Claim;
        else if (IsWorking())
            slotState = slotStates.Working;
        else if (CanBeStarted())
            slotState = slotStates.Start;
        else if (IsAvailable())
            slotState = slotStates.Empty;
        else
            slotState = slotStates.Locked;
    }

    void SlotFinish()
    {
        // Clock finish events are ignored unless this slot is the running one.
        if (!IsWorking()) return;
        finished = true;
        StateSetter();
    }

    public void FillSlot(BoosterPackInfo booster)
    {
        // A null pack empties the slot.
        boosterPackInfoId = booster != null ? booster.id : "none";
        InitClock();
        StateSetter();
    }

    void OpenBoosterPack()
    {
        finished = false;
        // The reward comes before the id is reset, because GetReward looks up the pack by that id.
        GetReward();
        boosterPackInfoId = "none";
        slotWorking = "none";
        StateSetter();
        NotificationsManager.CancelNotification(slotId);
    }

    /// <summary>
    /// Costs one hard coin per minute left.
    /// </summary>
    public void OpenNow() //Funcion del boton
    {
        if (GuiManager.hardCoins < CalculatePriceToOpenNow()) return;

        GuiManager.hardCoins -= CalculatePriceToOpenNow();
        OpenBoosterPack();
    }

    void GetReward()
    {
        GuiManager.GetBoosterPackById(boosterPackInfoId).OpenBoosterPack();
    }

    void InitList()
    {
        if (slotList == null) slotList = new List<SlotManager>();
        slotList.Add(this);
    }

    void DestroyList()
    {
        slotList = null;
    }

    public int CalculatePriceToOpenNow()
    {
        // Rounds the remaining minutes to the nearest whole number, with halves going to the even
        // number: 150.5 minutes costs 150.
        return Convert.ToInt32(clock.timeLeft.TotalMinutes);
    }

    /// <summary>
    /// Sets the countdown length from the held pack's hours; it does nothing for an empty slot.
    /// </summary>
    void InitClock()
    {
        if (IsAvailable() || boosterPackInfoId == "none") return;

        int hours = GuiManager.GetBoosterPackById(boosterPackInfoId).hours;
        clock.hours = hours;
        clock.totalTime = new TimeSpan(hours, 0, 0);
    }

    #region State Machine
    public enum slotStates
    {
        Empty = 0, //Grey Arrow
        Start = 1,
        Working = 2,
        Claim = 3, //Blue arrow
        Locked = 4
    }

    public delegate void EventHandler();
    public static event EventHandler OnChangeState;
    /// <summary>
    /// Static, so one call makes every enabled slot run StateSetter.
    /// </summary>
    public static void NotifyChange()
    {
        if (OnChangeState != null)
        {
            OnChangeState();
        }
    }
    #endregion

    /// <summary>
    /// Refreshes the countdown length in case the pack changed while disabled.
    /// </summary>
    void OnEnable()
    {
        InitClock();
        clock.OnFinishWait += SlotFinish;
        OnChangeState += StateSetter;
    }

    void OnDisable()
    {
        clock.OnFinishWait -= SlotFinish;
        OnChangeState -= StateSetter;
    }

    /// <summary>
    /// Sets the shared list to null for every slot, not only this one.
    /// </summary>
    void OnDestroy()
    {
        DestroyList();
    }

    /// <summary>
    /// The clock must be fetched here, because OnEnable uses it right after Awake.
    /// </summary>
    void Awake()
    {
        clock = GetComponent<ClockManager>();
        InitClock();
    }

    /// <summary>
    /// Registers in slotList, then makes all slots recompute their state.
    /// </summary>
    void Start()
    {
        InitList();
        NotifyChange();
    }
}
