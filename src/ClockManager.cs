using System;
using UnityEngine;

/// <summary>
/// Counts real time down from the last RestartTime. The start time is saved under the object's
/// name, so a wait goes on while the game is closed.
/// </summary>
public class ClockManager : MonoBehaviour
{
    public int hours;
    public TimeSpan totalTime;

    // OnFinishWait is raised once per run-out, and RestartTime arms it again.
    bool finishNotified;

    DateTime startTime
    {
        get { return new DateTime(long.Parse(SerializationManager.ReadFileString("clock_" + gameObject.name, "0"))); }
        set { SerializationManager.SaveFile("clock_" + gameObject.name, value.Ticks.ToString()); }
    }

    /// <summary>
    /// Never below zero.
    /// </summary>
    public TimeSpan timeLeft
    {
        get
        {
            TimeSpan left = totalTime - (DateTime.UtcNow - startTime);
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }
    }

    public delegate void EventHandler();
    public event EventHandler OnFinishWait;
    public void NotifyFinishWait()
    {
        if (OnFinishWait != null)
        {
            OnFinishWait();
        }
    }

    public void SetTotalTime(int hours, int minutes, int seconds)
    {
        this.hours = hours;
        totalTime = new TimeSpan(hours, minutes, seconds);
    }

    public void RestartTime()
    {
        startTime = DateTime.UtcNow;
        finishNotified = false;
    }

    /// <summary>
    /// Time left as text, e.g. "1h 5m 30secs" with seconds and "1h 5m" without.
    /// </summary>
    public string GetCurrentTime(bool showSeconds)
    {
        TimeSpan left = timeLeft;
        string text = (int)left.TotalHours + "h " + left.Minutes + "m";
        return showSeconds ? text + " " + left.Seconds + "secs" : text;
    }

    void Update()
    {
        if (finishNotified || timeLeft > TimeSpan.Zero) return;

        // Set before the event, because a listener may restart the clock.
        finishNotified = true;
        NotifyFinishWait();
    }
}
