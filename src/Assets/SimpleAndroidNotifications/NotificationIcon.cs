/*
 * Names the six notification icons; their order sets the underlying values 0 to 5.
 */
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Notification icons list.
    /// </summary>
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star

    }
}
