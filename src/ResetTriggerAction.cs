/*
 * Clears the enter and exit visit lists of the Trigger on the same GameObject.
 */
using UnityEngine;

public class ResetTriggerAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		GetComponent<Trigger>().ResetVisitors();
	}
}
