// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): scheduled notifications are kept in memory and logged.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

    public static class NotificationManager
    {
        static readonly List<object> _scheduled = new List<object>();

        // Copies of the params sent since the last CancelAll, in order: the stand-in's observable.
        public static IReadOnlyList<object> Scheduled { get { return _scheduled; } }

        public static void CancelAll()
        {
            _scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }

        // NotificationParams lives in the game's assembly, so it is taken as object. A copy is kept, since callers
        // change and re-send the same params; the result is its Id.
        public static int SendCustom(object notificationParams)
        {
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(notificationParams, null);
            _scheduled.Add(copy);
            FieldInfo[] fields = copy.GetType().GetFields();
            Debug.Log("Notification scheduled: " + string.Join(", ", fields.Select(f => f.Name + "=" + f.GetValue(copy))));
            FieldInfo id = copy.GetType().GetField("Id");
            return id != null ? (int)id.GetValue(copy) : 0;
        }
    }
}
