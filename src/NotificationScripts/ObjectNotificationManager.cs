/*
 * Keeps one multicast delegate per notification name: adding combines a handler into it, removing
 * takes one copy out, and posting invokes the whole chain synchronously before returning.
 */
using System.Collections.Generic;

namespace NotificationScripts
{
    /// <summary>
    /// Observers by notification name; a post calls every observer of that name in the order they
    /// were added.
    /// </summary>
    public class ObjectNotificationManager : INotificationManager
    {
        private readonly Dictionary<string, NotificationDelegate> _observers = new Dictionary<string, NotificationDelegate>();

        public void AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            NotificationDelegate observers;
            // For an unknown name, observers stays null, and null + handler yields just the
            // handler, so the first add needs no special case.
            _observers.TryGetValue(p_notificationName, out observers);
            _observers[p_notificationName] = observers + p_notificationDelegate;
        }

        public void RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            NotificationDelegate observers;
            if (_observers.TryGetValue(p_notificationName, out observers))
            {
                // Removing the last handler stores null under the name instead of deleting the
                // key; removing a handler that was never added changes nothing.
                _observers[p_notificationName] = observers - p_notificationDelegate;
            }
        }

        public void PostNotification(string p_notificationName, Notification p_notification)
        {
            NotificationDelegate observers;
            // The null check covers names whose handlers were all removed.
            if (_observers.TryGetValue(p_notificationName, out observers) && observers != null)
            {
                observers(p_notification);
            }
        }

        public void PostNotification(string p_notificationName)
        {
            PostNotification(p_notificationName, Notification.Empty);
        }
    }
}
