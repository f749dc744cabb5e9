/*
 * Schedules and cancels local notifications through a binder that the manager picks in its static
 * constructor. Here that is always EditorLocalNotificationBinder, whose methods only pass text to
 * an empty Log method and whose scheduled list is always empty. As a result, each cancel query in
 * NotificationManager matches nothing, and scheduling only builds a Notification object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Notifications
{

public class EditorLocalNotificationBinder : ILocalNotificationBinder
    {
        #region ILocalNotificationBinder implementation

        void Log(string msg)
        {
        }

        public void ScheduleNotification(Notification notification)
        {
            Log(string.Format("[ScheduleNotification {0}]", notification));
        }

        public void CancelNotification(Notification notification)
        {
            Log(string.Format("[CancelNotification {0}]", notification));
        }

        public List<Notification> ScheduledLocalNotifications
        {
            get {
                // A new empty list is returned on each read, so nothing scheduled through this
                // binder is ever found again.
                return new List<Notification>();
            }
        }

        public void CancelAllNotifications()
        {
            Log("[CancelAllNotifications]");
        }

        public void EraseBadgeCount()
        {
            Log("[EraseBadgeCount]");
        }

        public void AskPermissions()
        {
            Log("[AskPermissions]");
        }

        #endregion
}

    public class Notification
    {
        public string Title { get; set; }

        public System.DateTime FireDate { get; set;}

        /// <summary>
        /// Holds the notification type under NOTIFICATION_TYPE_KEY, which ShowLocalNotificationOnce
        /// compares.
        /// </summary>
        public Hashtable  UserInfo { get; set; }

        public int        ApplicationIconBadgeNumber { get; set; }

        #region object implementation

        public override string ToString ()
        {
            return string.Format ("[Notification: Title={0}, FireDate={1}, ApplicationIconBadgeNumber={2}]", Title, FireDate, ApplicationIconBadgeNumber);
        }

        #endregion
    }


    public static class NotificationManager
    {
        public const string NOTIFICATION_TYPE_KEY = "notification_type";
        private static ILocalNotificationBinder _binder;

        /// <summary>
        /// Runs once, before the first use of any member, so permission is requested as soon as the
        /// manager is first touched.
        /// </summary>
        static NotificationManager()
        {
            _binder = new EditorLocalNotificationBinder();
            AskForPermissions();
        }


        public static void AskForPermissions()
        {
            _binder.AskPermissions();
        }

        public static void ResetBadge()
        {
            _binder.EraseBadgeCount();
        }
			
        public static void CancelNotification(System.Func<Notification, bool> query)
        {
            CancelNotifications(query, count: 1);
        }

        public static void CancelAllNotifications(System.Func<Notification, bool> query)
        {
            CancelNotifications(query, count: -1);
        }

        /// <summary>
        /// Cancels matches in list order until count reaches zero. With count 2, the first two
        /// matches are cancelled. With -1, the count goes to -2, -3 and so on, never reaches zero,
        /// and every match is cancelled.
        /// </summary>
        public static void CancelNotifications(System.Func<Notification, bool> query, int count = 1)
        {
            foreach (var notification in Notifications)
            {	
                if (query(notification))
                {
                    _binder.CancelNotification(notification);
                    count--;
                    if (count == 0)
                    {
                        return;
                    }
                }
            }
        }

        public static void ShowLocalNotification(string body, int afterSeconds, Hashtable userInfo = null)
        {
            // The fire time is local clock time; an afterSeconds of 0 gives the current moment.
            ScheduleLocalNotification(body, System.DateTime.Now.AddSeconds(afterSeconds), userInfo);
        }

        public static void ShowLocalNotificationOnce(string body, int afterSeconds, Hashtable userInfo)
        {
            // Without a type key in userInfo, nothing is cancelled, and this behaves like
            // ShowLocalNotification.
            if (userInfo != null && userInfo.ContainsKey (NOTIFICATION_TYPE_KEY)) 
            {
                var type = userInfo [ NOTIFICATION_TYPE_KEY ];
                CancelAllNotifications (( Notification notification ) => {
                    // object.Equals compares the stored values, so boxed values such as two equal
                    // ints count as the same type.
                    return notification.UserInfo != null && notification.UserInfo.Contains (NOTIFICATION_TYPE_KEY) && object.Equals (notification.UserInfo [ NOTIFICATION_TYPE_KEY ], type);
                });
            }
            ShowLocalNotification (body, afterSeconds, userInfo);		
        }
			

        public static void ScheduleLocalNotification(string body, System.DateTime fireDate, Hashtable userInfo = null)
        {
            Notification notification = new Notification()
            {
                Title = body,
                FireDate = fireDate,
                ApplicationIconBadgeNumber = 1,
                UserInfo = userInfo
            };
            _binder.ScheduleNotification(notification);
        }

        public static List<Notification> Notifications
        {
            get 
            {
                return _binder.ScheduledLocalNotifications;
            }
        }
    }
}
