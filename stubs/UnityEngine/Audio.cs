// Plain stand-in for the Unity engine: audio. Nothing is heard; a source plays its clip for the
// clip's length (in real time, by pitch), so isPlaying ends.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		bool playing;
		float oneShotLeft;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public float time { get; set; }
		public float maxDistance { get; set; } = 500;

		public bool isPlaying { get { return (playing || oneShotLeft > 0) && enabled && gameObject.activeInHierarchy; } }

		/// <summary>Plays from `time`, which Stop and the clip's end put back to 0.</summary>
		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			playing = clip;
		}

		public void Stop()
		{
			playing = false;
			oneShotLeft = 0;
			time = 0;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip && enabled && gameObject.activeInHierarchy)
				oneShotLeft = System.Math.Max(oneShotLeft, clip.length / System.Math.Max(System.Math.Abs(pitch), 1e-3f));
		}

		internal static void Tick(float dt)
		{
			foreach (AudioSource s in Host.Live<AudioSource>())
			{
				if (!s.enabled) continue;
				s.oneShotLeft -= dt;
				if (!s.playing) continue;
				s.time += dt * System.Math.Abs(s.pitch);
				if (!s.clip) s.playing = false;
				else if (s.time >= s.clip.length)
				{
					if (s.loop && s.clip.length > 0) s.time %= s.clip.length;
					else { s.playing = false; s.time = 0; }
				}
			}
		}
	}
}
