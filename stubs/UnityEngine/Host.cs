// Plain stand-in for the Unity engine: Host, the entry a host program or a test drives the engine
// through - scenes, frames, input, prefabs - and the engine's settings.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static partial class Host
	{
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<Exception> exceptions = new List<Exception>();
		static readonly List<string> openedUrls = new List<string>();
		static readonly List<string> screenshots = new List<string>();
		static readonly List<string> labels = new List<string>();
		static int pendingLevel = -1;
		static bool sceneLoaded;
		static string prefsPath;

		static Host() { LoadSettings(); }

		// ---- settings ----

		/// <summary>The file PlayerPrefs live in (env UNITY_PLAYERPREFS, default PlayerPrefs.txt
		/// in the current folder). Setting it reloads PlayerPrefs from that file.</summary>
		public static string PlayerPrefsPath
		{
			get { return prefsPath; }
			set { prefsPath = value; PlayerPrefs.Reload(); }
		}

		/// <summary>Screen size in pixels (env UNITY_SCREEN_WIDTH / UNITY_SCREEN_HEIGHT, default 1280 x 720).</summary>
		public static int ScreenWidth { get; set; }
		public static int ScreenHeight { get; set; }

		/// <summary>What Application.internetReachability answers (env UNITY_INTERNET, default NotReachable).</summary>
		public static NetworkReachability InternetReachability { get; set; }

		/// <summary>Real seconds each frame lasts before timeScale (env UNITY_FRAME_STEP, default 1/30).</summary>
		public static float FrameStep { get; set; }

		static void LoadSettings()
		{
			prefsPath = Env("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt";
			ScreenWidth = int.Parse(Env("UNITY_SCREEN_WIDTH") ?? "1280", CultureInfo.InvariantCulture);
			ScreenHeight = int.Parse(Env("UNITY_SCREEN_HEIGHT") ?? "720", CultureInfo.InvariantCulture);
			InternetReachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Env("UNITY_INTERNET") ?? "NotReachable", true);
			FrameStep = float.Parse(Env("UNITY_FRAME_STEP") ?? (1 / 30f).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		static string Env(string name)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? null : v;
		}

		// ---- what the game asked for ----

		/// <summary>Exceptions the game's messages and coroutines threw (logged, and the frame goes on, as in the engine).</summary>
		public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }

		/// <summary>URLs Application.OpenURL was asked to open.</summary>
		public static IReadOnlyList<string> OpenedUrls { get { return openedUrls; } }

		/// <summary>Files Application.CaptureScreenshot was asked to write.</summary>
		public static IReadOnlyList<string> Screenshots { get { return screenshots; } }

		/// <summary>The texts GUI.Label drew in the last frame's OnGUI.</summary>
		public static IReadOnlyList<string> Labels { get { return labels; } }

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get; private set; }

		internal static void RecordUrl(string url) { openedUrls.Add(url); }
		internal static void RecordScreenshot(string file) { screenshots.Add(file); }
		internal static void RecordLabel(string text) { labels.Add(text); }
		internal static void RequestQuit() { QuitRequested = true; }

		// ---- scenes ----

		/// <summary>Registers the scene of a build index: its name and the code that creates its objects.
		/// While that code runs, Awake and OnEnable wait until it returns.</summary>
		public static void RegisterScene(int index, string name, Action build)
		{
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		internal static bool HasScene(int index) { return scenes.ContainsKey(index); }
		internal static void RequestLoad(int index) { pendingLevel = index; }

		/// <summary>Loads a registered scene now: destroys every root object not kept by
		/// DontDestroyOnLoad (prefabs stay), then builds the scene.</summary>
		public static void LoadScene(int index)
		{
			KeyValuePair<string, Action> scene = scenes[index];
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentRef == null && !go.keepOnLoad && !go.isPrefab) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			sceneLoaded = true;
			if (scene.Value != null) Build(scene.Value);
		}

		/// <summary>Runs code that makes objects as a scene's builder does: Awake and OnEnable wait until
		/// it returns, so it can add components and then set their fields.</summary>
		public static void Build(Action build)
		{
			suspended++;
			try { build(); }
			finally { suspended--; }
			SyncAll();
		}

		// ---- running ----

		/// <summary>Runs frames until Application.Quit or maxFrames; loads scene 0 first when no scene
		/// is loaded. Answers the number of frames run.</summary>
		public static int Run(int maxFrames)
		{
			if (!sceneLoaded) LoadScene(0);
			int n = 0;
			while (n < maxFrames && !QuitRequested) { Frame(); n++; }
			return n;
		}

		/// <summary>Runs the given number of frames.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>The input of the coming frames (held until set again): the mouse/pointer position in
		/// pixels, whether its button is down, the keys held and the fingers on the screen (fingerId and
		/// position; the engine works out each touch's phase and deltaPosition).</summary>
		public static void SetInput(Vector3 mousePosition = default(Vector3), bool mouseButton = false, KeyCode[] keys = null, Touch[] touches = null)
		{
			Input.Set(mousePosition, mouseButton, keys, touches);
		}

		/// <summary>Calls a function by name, with the event's parameter if any, on the behaviours of an
		/// object, as an animation clip's event does (the stand-in plays no clips).</summary>
		public static void AnimationEvent(GameObject target, string function, params object[] args)
		{
			SendToObject(target, function, args);
		}

		/// <summary>Makes a root GameObject an asset (a prefab): outside the scene, no messages,
		/// kept through loads; Instantiate of it gives a live object. Mark it before adding components.</summary>
		public static GameObject MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		/// <summary>The screen pixel of an object's position through Camera.main.</summary>
		public static Vector3 ScreenPoint(GameObject go) { return Camera.main.WorldToScreenPoint(go.transform.position); }

		/// <summary>Tears everything down, as leaving play mode does: objects (OnDisable and OnDestroy sent),
		/// scenes, coroutines, time, input, the quit flag and the records; settings back to their defaults;
		/// PlayerPrefs reloaded.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentRef == null) DestroyNow(go);
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			routines.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			scenes.Clear();
			exceptions.Clear();
			openedUrls.Clear();
			screenshots.Clear();
			labels.Clear();
			suspended = 0;
			frameCount = fixedCount = 0;
			fixedAccumulator = 0;
			mouseTarget = null;
			pendingLevel = -1;
			sceneLoaded = false;
			QuitRequested = false;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.Reseed();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			LoadSettings();
			PlayerPrefs.Reload();
		}
	}
}
