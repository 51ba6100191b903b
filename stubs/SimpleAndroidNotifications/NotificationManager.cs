// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): scheduled notifications are written to the console.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public NotificationIcon SmallIcon;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        /// <summary>
        /// Only logs the request and returns its Id; the real plug-in schedules an Android
        /// notification.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            Debug.Log("Notification " + notificationParams.Id + " in " + notificationParams.Delay.TotalSeconds + "s: " + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }
        public static void CancelAll() { Debug.Log("Notifications cancelled"); }
    }
}
