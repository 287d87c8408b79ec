// Stand-in for the engine's analytics service (UnityEngine.Analytics): a custom event is recorded here and logged,
// not sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// Every event sent this run, as logged: its name, then its parameters.
		public static readonly List<string> events = new List<string>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			string entry = customEventName;
			if (eventData != null && eventData.Count > 0)
				entry += " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}";
			events.Add(entry);
			Debug.Log("Analytics: " + entry);
		}
	}
}
