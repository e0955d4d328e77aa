// Stands in for Unity Cloud Analytics: a custom event prints its name and data.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> parts = new List<string>();
			if (eventData != null)
				foreach (KeyValuePair<string, object> p in eventData) parts.Add(p.Key + " = " + p.Value);
			Debug.Log("Analytics event " + customEventName + ": " + string.Join(", ", parts));
		}
	}
}
