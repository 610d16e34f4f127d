using UnityEngine;

public class LadderAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		// Puts the player who entered on this ladder; the player measures its collider to climb.
		FPSController fps = other.transform.root.GetComponent<FPSController>();
		if (fps) {
			fps.OnLadderEnter(gameObject);
		}
	}
}
