/*
 * Carries the settings for one local notification as public fields that the caller fills in; the
 * class only holds data. Sound, vibration and light start switched on. Id, Delay, the text fields,
 * the icons and SmallIconColor keep their type defaults until set: zero, a zero-length span, null,
 * and fully transparent black.
 */
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        /// <summary>
        /// Unique notification id
        /// </summary>
        public int Id;

        /// <summary>
        /// Time after expiration of which notification will be fired.
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Notification title. Text will be shown at first row of notification.
        /// </summary>
        public string Title;

        /// <summary>
        /// Notification message. Text will be shown at second row of notification.
        /// </summary>
        public string Message;

        /// <summary>
        /// Text, appears in status bar right after notification is fired.
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Notification icon, will be shown at the left part of notification.
        /// Icon should be located at 'Plugins/Android/res' folder.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Color of small icon background. There is a bug with colors not equal to white and black (don't use them).         
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Large icon, will be shown at the right part of notification.
        /// Icon should be located at 'Plugins/Android/res/drawable' folder.
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Enable notification sound (default value - true).        
        /// </summary>
        public bool Sound = true;
        
        /// <summary>
        /// Enable notification vibration (default value - true).
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Enable led at the back of device (default value - true).
        /// </summary>
        public bool Light = true;
    }
}
