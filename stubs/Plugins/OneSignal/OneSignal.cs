// Stand-in for the push-notification plug-in (the OneSignal class and its state and result types); no push service
// is reached. After EndInit the device registers under a user id derived from SystemInfo.deviceUniqueIdentifier
// and, a frame later, the subscription observer hears of it once; tags are kept and logged; the host opens a
// notification by sending Open (its additional data as JSON) to the "OneSignal" object: `send OneSignal Open {...}`. The plug-in's enums are in src/OneSignal.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class OneSignal : MonoBehaviour
{
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

	public class Builder
	{
		NotificationOpened opened;

		public Builder HandleNotificationOpened(NotificationOpened handler)
		{
			opened = handler;
			return this;
		}

		public void EndInit()
		{
			openedHandler = opened;
			if (FindObjectOfType<OneSignal>() != null)
				return;
			GameObject runner = new GameObject("OneSignal");
			DontDestroyOnLoad(runner);
			runner.AddComponent<OneSignal>().StartCoroutine(Register());
		}
	}

	public static event SubscriptionObservable subscriptionObserver;
	public static readonly Dictionary<string, string> tags = new Dictionary<string, string>();
	static NotificationOpened openedHandler;
	static OSSubscriptionState subscription = new OSSubscriptionState();

	public static Builder StartInit(string appId)
	{
		Debug.Log("OneSignal: init " + appId);
		return new Builder();
	}

	static IEnumerator Register()
	{
		yield return null;
		Guid id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)));
		subscription = new OSSubscriptionState { userId = id.ToString() };
		Debug.Log("OneSignal: registered, user id " + subscription.userId);
		if (subscriptionObserver != null)
			subscriptionObserver(new OSSubscriptionStateChanges { to = subscription });
	}

	public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
	{
		return new OSPermissionSubscriptionState();
	}

	public static void SendTag(string key, string value)
	{
		tags[key] = value;
		Debug.Log("OneSignal: tag " + key + " = " + value);
	}

	// The host's way to open a notification: json is its additional data (an object); anything else opens one
	// without data.
	void Open(string json)
	{
		Dictionary<string, object> data = null;
		Hashtable table = easy.JSON.JsonDecode(json) as Hashtable;
		if (table != null)
		{
			data = new Dictionary<string, object>();
			foreach (DictionaryEntry entry in table)
				data[(string)entry.Key] = entry.Value;
		}
		Debug.Log("OneSignal: notification opened " + json);
		if (openedHandler != null)
			openedHandler(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { additionalData = data } } });
	}
}

public class OSSubscriptionState
{
	public string userId;
}

public class OSSubscriptionStateChanges
{
	public OSSubscriptionState to;
}

public class OSPermissionSubscriptionState
{
}

public class OSNotificationPayload
{
	public Dictionary<string, object> additionalData;
}

public class OSNotification
{
	public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
}
