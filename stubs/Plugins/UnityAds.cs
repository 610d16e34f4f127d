// Plain stand-in for the Unity Ads SDK calls the game's UnityAdsHelper makes: Initialize needs the
// network, every zone is ready once initialised, and Show plays nothing and reports its result to the
// callback on the next frame: Finished when the zone was ready, Failed when it was not.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
				isInitialized = true;
		}

		public static bool IsReady(string zoneId)
		{
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = IsReady(zoneId) ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null)
				PluginFrames.Later(() => options.resultCallback(result));
		}

		internal static void Reset()
		{
			isInitialized = false;
		}
	}
}
