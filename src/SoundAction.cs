/*
 * Plays the clip at the volume GameManager returns for 1, with pitch matched to the current time
 * scale.
 */
using UnityEngine;

public class SoundAction : TriggerAction {
	public AudioSource audioSource;
	public AudioClip sound;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		audioSource.pitch = Time.timeScale;
		audioSource.PlayOneShot(sound, GameManager.instance.GetVolume(1));
	}
}
