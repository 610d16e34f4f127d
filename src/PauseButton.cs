/*
 * Toggles the pause menu. Pausing plays a sound, shows options and, once the sound has played,
 * slows time almost to a stop and lets the screen sleep. Resuming restores the saved time scale
 * and keeps the screen awake.
 */
using UnityEngine;
using System.Collections;

public class PauseButton : ButtonArea {
	public GameObject options;
    public AudioClip pauseSound;
	public AudioClip resumeSound;
    protected float lastTimeScale = 1.0f;

    void Update() {
		// Escape only pauses, since it is ignored while options are shown.
		if (Input.GetKeyUp(KeyCode.Escape) && !options.activeSelf) StartCoroutine("IButtonAction");
	}

	protected override void ButtonAction(CombinedTouch touch, ButtonType action) {
		// A pause still waiting for its sound is dropped, so a resume is not undone by it.
		StopCoroutine("IButtonAction");
		StartCoroutine("IButtonAction");
    }

	protected IEnumerator IButtonAction() {
		AudioSource audioSource = transform.root.GetComponent<AudioSource>();
		if (!options.activeSelf) {
			audioSource.PlayOneShot(pauseSound, GameManager.instance.GetVolume(1.0f));
			lastTimeScale = Time.timeScale;
			options.SetActive(true);
            // The pause sound finishes at the saved time scale before time is nearly stopped.
            yield return new WaitForSeconds(pauseSound.length);
            Time.timeScale = 0.005f;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			audioSource.PlayOneShot(resumeSound, GameManager.instance.GetVolume(1.0f));
			options.SetActive(false);
			Time.timeScale = lastTimeScale;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}
