// Plain stand-in for the Unity engine: Application, Screen, Debug, QualitySettings, Resources.
using System;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Loads the scene of a build index at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			if (!Host.HasScene(index))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Host.RequestLoad(index);
		}

		/// <summary>Ends the host loop after the current frame.</summary>
		public static void Quit() { Host.RequestQuit(); }

		public static void OpenURL(string url) { Host.RecordUrl(url); }

		public static void CaptureScreenshot(string filename, int superSize) { Host.RecordScreenshot(filename); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		internal static void LogError(object message) { Console.Error.WriteLine(message); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class QualitySettings
	{
		// Nothing is drawn, so no quality applies.
		public static void SetQualityLevel(int index) { }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
