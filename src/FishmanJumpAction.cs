/*
 * Makes a Fishman root jump only while it faces within 45 degrees of this trigger's forward
 * direction.
 */
using UnityEngine;

public class FishmanJumpAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Fishman fish = other.transform.root.GetComponent<Fishman>();
		if (fish && Vector3.Angle(fish.transform.forward, this.transform.forward) < 45) {
			fish.Jump();
		}
	}
}
