/*
 * Contract for name-keyed messaging: observers register under a notification name, and posting
 * that name calls them with a Notification.
 */
namespace NotificationScripts
{
    public interface INotificationManager
    {
        void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName);
        void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName);
        void PostNotification(string p_notificationName, Notification p_notification);
        void PostNotification(string p_notificationName);
    }
}
