/*
 * Destroys the assigned GameObject whenever the trigger fires, whatever collider caused it.
 */
using UnityEngine;

public class DeleteAction : TriggerAction {
	public GameObject go;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Destroy(go);
	}
}
