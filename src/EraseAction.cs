/*
 * Stops any AIController on the collider's root, then destroys that root after this action's
 * delay.
 */
using UnityEngine;

public class EraseAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Transform t = other.transform.root;
		AIController ai = t.GetComponent<AIController>();
		if (ai) {
			ai.Stop();
		}
		GameObject.Destroy(t.gameObject, delay);
	}
}
