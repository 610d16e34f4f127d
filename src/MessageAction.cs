/*
 * Shows the message on the collider's own GUIManager, or on the first GUIManager found in the
 * scene when the collider has none.
 */
using UnityEngine;

public class MessageAction : TriggerAction {
	public string message = string.Empty;
	public float speed = 1;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		GUIManager guiManager = other.GetComponentInChildren<GUIManager>();
		if (guiManager) {
			guiManager.SetMessage(message, speed);
		}
		else {
			guiManager = FindObjectOfType<GUIManager>();
			if (guiManager) {
				guiManager.SetMessage(message, speed);
			}
		}
	}
}
