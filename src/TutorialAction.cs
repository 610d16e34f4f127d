/*
 * Shows a tutorial panel on the player's GUI, then slows time to 0.005 for duration real seconds
 * before restoring normal speed.
 */
using UnityEngine;
using System.Collections;

public class TutorialAction : TriggerAction {
	public GameObject guiPanel;
	public float duration = 3;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		FPSController fps = other.transform.root.GetComponent<FPSController>();
		if (fps) {
			guiPanel.SetActive(true);
			guiPanel.transform.parent = fps.gui.transform;
			guiPanel.transform.localPosition = Vector3.zero;
			guiPanel.transform.localRotation = Quaternion.identity;
			guiPanel.transform.localScale = Vector3.one * 1.556813f;
			StartCoroutine ("ManipularTiempo");
		}
	}

	protected IEnumerator ManipularTiempo() {
		Time.timeScale = 0.005f;
		// WaitForSeconds counts scaled time, so waiting duration times 0.005 at a scale of 0.005
		// lasts duration real seconds, which is 3 for the default.
		yield return new WaitForSeconds(duration * Time.timeScale);
		Time.timeScale = 1;
	}
}
