using System.Collections.Generic;

namespace Notifications
{
    /// <summary>
    /// A platform's local notifications, used by NotificationManager.
    /// </summary>
    public interface ILocalNotificationBinder
    {
        void ScheduleNotification(Notification notification);

        void CancelNotification(Notification notification);

        /// <summary>
        /// The notifications scheduled and not yet fired or cancelled.
        /// </summary>
        List<Notification> ScheduledLocalNotifications { get; }

        void EraseBadgeCount();

        void AskPermissions();
    }
}
