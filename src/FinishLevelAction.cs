/*
 * Finishes the level through the first FPSController found in the scene, whatever collider fired.
 */
using UnityEngine;

public class FinishLevelAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		FindObjectOfType<FPSController>().Finish();
	}
}
