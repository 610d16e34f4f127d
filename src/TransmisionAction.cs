/*
 * Hands the collider to the target Trigger, which runs its own checks and actions.
 */
using UnityEngine;

public class TransmisionAction : TriggerAction {
	public Trigger target;
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		target.Transmision(other);
	}
}
