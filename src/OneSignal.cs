using UnityEngine;

#if UNITY_IPHONE && !UNITY_EDITOR
#endif

using NotificationOpened = OneSignal.NotificationOpened;
using UnityEngine.SceneManagement;

public enum ItemEffect
{
    Pulsing,
    Fade,
    None
}
public enum OSNotificationPermission {
    NotDetermined,
    Authorized,
    Denied
}
