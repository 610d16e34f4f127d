// Plain stand-in for the Unity engine: Time. Each frame lasts Host.FrameStep real seconds,
// scaled by timeScale; FixedUpdate runs every fixedDeltaTime of scaled time.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		static float frameDelta;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; private set; }

		/// <summary>The frame's scaled seconds; fixedDeltaTime inside FixedUpdate.</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0 ? 0 : value; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		/// <summary>The frame's real seconds, whatever the time scale.</summary>
		public static float unscaledDeltaTime { get; private set; }
		internal static bool inFixedStep;

		internal static void BeginFrame(float step)
		{
			unscaledDeltaTime = step;
			frameDelta = step * scale;
			time += frameDelta;
		}

		internal static void Reset()
		{
			scale = 1;
			frameDelta = 0;
			unscaledDeltaTime = 0;
			time = 0;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
