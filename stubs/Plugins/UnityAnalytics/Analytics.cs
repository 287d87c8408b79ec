// Stand-in for the engine's analytics service (UnityEngine.Analytics): a custom event is logged, not sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			string entry = customEventName;
			if (eventData != null && eventData.Count > 0)
				entry += " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}";
			Debug.Log("Analytics: " + entry);
		}
	}
}
