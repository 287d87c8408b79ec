/*
 * Gets the current Android activity from the UnityPlayer class's currentActivity static field on
 * first use and caches it for later calls.
 */
using UnityEngine;
public static class AndroidUtil 
{
	static AndroidJavaObject activity;
	static AndroidJavaObject analyticsManager;

	public static AndroidJavaObject Activity
	{
		get{
			if(activity == null)
				activity = GetActivity();
			return activity;
		}
	}

	static AndroidJavaObject GetActivity()
	{
		using(var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			return actClass.GetStatic<AndroidJavaObject>("currentActivity");	
		}
	}

}
