/*
 * Static forwarders that turn whole-second counts into TimeSpan values and pass them on to
 * LocalNotification, together with the caller's id, title and message; cancelNotification later
 * takes the same id.
 */
using System;

/// <summary>
/// Local notifications for Lua (bound by XPushWaperWrap). Delays and intervals are in seconds.
/// </summary>
public class XPushWaper
{
    public static void SendNotification(int delay, int id, string title, string message)
    {
        LocalNotification.SendNotification(id, TimeSpan.FromSeconds(delay), title, message);
    }

    public static void SendNotificationWithIcon(int delay, int id, string title, string message, string smallIcon)
    {
        LocalNotification.SendNotification(id, TimeSpan.FromSeconds(delay), title, message, smallIcon);
    }

    public static void SendRepeatingNotification(int delay, int id, int interval, string title, string message)
    {
        // Both counts are seconds: a delay of 60 and an interval of 3600 pass TimeSpans of one
        // minute and one hour.
        LocalNotification.SendRepeatingNotification(id, TimeSpan.FromSeconds(delay), TimeSpan.FromSeconds(interval), title, message);
    }

    public static void cancelNotification(int id)
    {
        LocalNotification.CancelNotification(id);
    }

    public static void clearAllNotifications()
    {
        LocalNotification.ClearNotifications();
    }
}
