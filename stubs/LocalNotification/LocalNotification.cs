// Stands in for the device's local notifications (the Android notification plugin): no device
// here, so it keeps what is scheduled (id, title, message, icon, when, repeat) until it is
// cancelled or cleared.
using System;
using System.Collections.Generic;

public static class LocalNotification
{
    public class Scheduled
    {
        public int id;
        public string title;
        public string message;
        public string smallIcon;
        public DateTime when;
        public TimeSpan repeat;
    }

    /// <summary>The notifications waiting, by id.</summary>
    public static readonly Dictionary<int, Scheduled> Pending = new Dictionary<int, Scheduled>();

    public static void SendNotification(int id, TimeSpan delay, string title, string message, string smallIcon = "")
    {
        SendRepeatingNotification(id, delay, TimeSpan.Zero, title, message, smallIcon);
    }

    public static void SendRepeatingNotification(int id, TimeSpan delay, TimeSpan timeout, string title, string message, string smallIcon = "")
    {
        Pending[id] = new Scheduled { id = id, title = title, message = message, smallIcon = smallIcon, when = DateTime.Now + delay, repeat = timeout };
    }

    public static void CancelNotification(int id)
    {
        Pending.Remove(id);
    }

    public static void ClearNotifications()
    {
        Pending.Clear();
    }
}
