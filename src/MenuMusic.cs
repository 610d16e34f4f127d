using UnityEngine;

/// <summary>
/// MenuMusic
/// </summary>
public class MenuMusic : MonoBehaviour {

	/// <summary>
	/// SILENCIO
	/// </summary>
	protected const float SILENCIO = 1f;

	/// <summary>
	/// audioSource
	/// </summary>
	protected AudioSource audioSource;

	/// <summary>
	/// timer
	/// </summary>
	protected float timer = 0f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		audioSource.volume = GameManager.instance.GetMusicVolume(1f);
		if(audioSource.enabled && !audioSource.isPlaying) {
			// A timer of zero marks the first frame after the clip stops. Starting at clip length
			// means the check below fires after SILENCIO seconds of silence.
			if(timer == 0f) {
				timer = audioSource.clip.length;
			}
			else {
				timer += Time.deltaTime;
			}
			if(timer >= audioSource.clip.length + SILENCIO) {
				timer = 0f;
				// Replays start 12.375 s into the clip instead of from the beginning.
				audioSource.time = 12.375f;
				audioSource.Play();
			}
		}
	}

}
