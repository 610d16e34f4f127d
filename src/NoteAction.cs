/*
 * When the player's root enters, ends bullet time and slows time to 0.005. It then moves the note
 * onto the player's GUI with a fixed local placement and scale, and tells the level that a note
 * was found.
 */
using UnityEngine;

public class NoteAction : TriggerAction {
	public GameObject note;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		FPSController fps = other.transform.root.GetComponent<FPSController>();
		if (fps) {
			GameManager.instance.timeManager.EndBulletTime();
			Time.timeScale = 0.005f;
			note.SetActive(true);
			note.transform.parent = fps.gui.transform;
			note.transform.localPosition = Vector3.zero;
			note.transform.localRotation = Quaternion.identity;
			note.transform.localScale = Vector3.one * 1.573782f;
			GameManager.instance.GetLevelManager().NoteFounded();
		}
	}
}
