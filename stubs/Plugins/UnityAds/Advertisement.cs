// Stand-in for the video ads plug-in (UnityEngine.Advertisements): supported everywhere, initialized after
// Initialize, an ad is always ready, and Show plays it at once to its end.
using System;
using UnityEngine.Host;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		// The ad plays at once, so none is ever left on screen.
		public static bool isShowing { get { return false; } }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		// As with the plug-in, the result comes once the ad has closed: on the player loop's next pass over
		// its calls (the callback's component must still exist then); a callback of no component hears at once.
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad played: " + (placementId ?? "default placement"));
			if (options == null || options.resultCallback == null)
				return;
			Action<ShowResult> callback = options.resultCallback;
			Component owner = callback.Target as Component;
			if (owner != null)
				Loop.After(owner, 0f, () => callback(ShowResult.Finished));
			else
				callback(ShowResult.Finished);
		}
	}
}
