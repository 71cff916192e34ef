// Stand-in for the device's local notification plug-in (LocalNotification), which is not here:
// it records the scheduled and cancelled notifications and prints them. Only the members the
// game calls.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact
    }

    /// <summary>The notifications now scheduled, by id: seconds from scheduling, title, message.</summary>
    public static readonly Dictionary<int, (long delay, string title, string message)> scheduled = new Dictionary<int, (long, string, string)>();

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        scheduled[id] = (delay, title, message);
        Debug.Log("notification: scheduled " + id + " in " + delay + " s: " + title + " - " + message);
    }

    public static void CancelNotification(int id)
    {
        scheduled.Remove(id);
        Debug.Log("notification: cancelled " + id);
    }
}
