/*
 * Removes the last weapon from the first Inventory found in the collider's children, if there is
 * one.
 */
using UnityEngine;

public class RemoveLastWeapon : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Inventory inventory = other.GetComponentInChildren<Inventory>();
		if (inventory) {
			inventory.RemoveLastWeapon();
		}
	}
}
