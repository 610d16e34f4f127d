/*
 * Opens, closes or toggles the assigned Door when the trigger fires, passing on a speed modifier.
 */
using UnityEngine;

public class DoorAction : TriggerAction {
	public enum DoorState {
		Open,
		Close,
		Switch,
	}
	public Door door;
	public DoorState action;
	public float speedModifier = 1;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		switch(action) {
		case DoorState.Open:
			// The second argument is false only when the owning trigger's type is OnStay, because
			// Trigger passes its own type rather than the phase.
			door.Set(true, triggerType != Trigger.TriggerType.OnStay, speedModifier);
			break;
		case DoorState.Close:
			door.Set(false, triggerType != Trigger.TriggerType.OnStay, speedModifier);
			break;
		case DoorState.Switch:
			door.Set(!door.open, triggerType != Trigger.TriggerType.OnStay, speedModifier);
			break;
		}
	}
}
