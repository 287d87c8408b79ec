/*
 * Starts OneSignal push notifications and keeps this object across scene loads. The subscription
 * observer saves the user id to PlayerPrefs. When a notification is opened, its additional data is
 * checked for a URL, which is opened with Application.OpenURL. The static instance is looked up
 * only when first requested.
 */
using UnityEngine;

public class onesignalInstance : MonoBehaviour
{
	private static onesignalInstance _instance;
	public string onesignalAppID = "YOUR_ONESIGNAL_APP_ID";

	//     Use this for initialization
	void Start ()
	{
		OneSignal.StartInit(onesignalAppID).HandleNotificationOpened(NotificationOpened).EndInit ();
		OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;
		DontDestroyOnLoad (this);

		OSPermissionSubscriptionState subState = OneSignal.GetPermissionSubscriptionState();

		OneSignal.SendTag ("Platform", "Android");
	}

	public static onesignalInstance instance
	{
		get
		{

			if(_instance == null)
			{
				_instance = FindObjectOfType<onesignalInstance>();
				return _instance;
			}
			return _instance;

		}
	}

	private void OneSignal_subscriptionObserver (OSSubscriptionStateChanges stateChanges)
	{
		PlayerPrefs.SetString ("OnesignleUserId", stateChanges.to.userId);
	}
	static void NotificationOpened(OSNotificationOpenedResult result)
	{
		OSNotificationPayload payload = result.notification.payload;
		// Does nothing if the payload has no data, no URL key, or a null URL value.
		if (payload.additionalData == null || !payload.additionalData.ContainsKey ("URL") || payload.additionalData ["URL"] == null)
			return;
		Application.OpenURL (payload.additionalData ["URL"].ToString ());
	}
}
