// Stand-in for the device's local notifications: they are kept by id, with the seconds until they
// show, and logged.
using System.Collections.Generic;

public static class NotificationsManager
{
    public static readonly Dictionary<string, int> scheduled = new Dictionary<string, int>();

    public static void CreateNotification(string id, string title, string text, int seconds)
    {
        scheduled[id] = seconds;
        UnityEngine.Debug.Log("Notification " + id + " in " + seconds + "s: " + title + " " + text);
    }

    public static void CancelNotification(string id)
    {
        scheduled.Remove(id);
        UnityEngine.Debug.Log("Notification " + id + " cancelled");
    }
}
