// Stands in for Unity Ads (UnityEngine.Advertisements): supported everywhere, an ad is ready once
// Initialize has run, and Show plays it to the end and reports Finished to the options' callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string gameId;

		public static bool isSupported { get { return true; } }
		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode = false)
		{
			gameId = appId ?? "";
			Debug.Log("Ads: initialised for game " + gameId + (testMode ? " in test mode" : ""));
		}

		public static bool isReady(string zoneId = null)
		{
			return gameId != null;
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			ShowResult result = ShowResult.Failed;
			if (isReady(zoneId))
			{
				Debug.Log("Ads: video ad shown" + (zoneId != null ? " in zone " + zoneId : "") + " and watched to the end");
				result = ShowResult.Finished;
			}
			else Debug.Log("Ads: no ad ready to show");
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
