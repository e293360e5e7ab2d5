// Stand-in for the Simple Android Notifications plug-in (device notifications: a plain stand-in).
// It keeps and prints what is scheduled; CancelAll clears it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            EngineHost.Print("notification in " + notificationParams.Delay.TotalDays + " days: " + notificationParams.Message);
        }

        public static void CancelAll() { scheduled.Clear(); }
    }
}
