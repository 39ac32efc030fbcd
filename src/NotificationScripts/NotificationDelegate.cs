/*
 * Signature of an observer callback; it receives the posted Notification.
 */
namespace NotificationScripts
{
    public delegate void NotificationDelegate(Notification notification);
}
