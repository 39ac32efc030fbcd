/*
 * Carries a sender and an optional payload for posted notifications, and exposes a shared
 * notification manager that is created on demand. NotificationCenter.Instance creates one
 * ObjectNotificationManager on first access and returns that same object afterwards. The explicit
 * INotificationManager members forward every call to that static instance.
 */
using System.Collections;

namespace NotificationScripts
{    
    public class Notification 
    {
        private readonly object _sender;
        private object _data;

        public Notification(object p_sender, object data)
        {
            _data = data;
            _sender = p_sender;
        }
        public Notification(object p_sender)
        {
            _sender = p_sender;
        }

        public object Sender
        {
            get { return _sender; }
        }
        public object Data
        {
            get { return _data; }
        }
        /// <summary>
        /// Returns a new instance, with null sender and data, on each access, so two Empty values
        /// are never the same reference.
        /// </summary>
        public static Notification Empty
        {
            get { return new Notification(null, null); }
        }    
    }

    public class NotificationCenter : INotificationManager
    {
        private static ObjectNotificationManager _instance;
        readonly Hashtable _hashtable;

        private NotificationCenter()
        {            
        }
        /// <summary>
        /// Creates the manager on first read; every later read returns the same object.
        /// </summary>
        public static INotificationManager Instance
        {
            get {
                return (_instance ?? (_instance = new ObjectNotificationManager()));
            }
        }
        void INotificationManager.AddObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            _instance.AddObserver(p_notificationDelegate, p_notificationName);
        }
        void INotificationManager.RemoveObserver(NotificationDelegate p_notificationDelegate, string p_notificationName)
        {
            _instance.RemoveObserver(p_notificationDelegate, p_notificationName);
        }
        void INotificationManager.PostNotification(string p_notificationName, Notification p_notification)
        {
            _instance.PostNotification(p_notificationName, p_notification);            
        }
        void INotificationManager.PostNotification(string p_notificationName)
        {
            _instance.PostNotification(p_notificationName);
        }
    }
}
