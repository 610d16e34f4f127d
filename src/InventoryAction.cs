/*
 * Gives the first collider with an Inventory in its children every weapon the GameManager reports
 * as selected, and does so only once.
 */
using UnityEngine;

public class InventoryAction : TriggerAction {
	private bool finish = false;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		if (!finish) {
			Inventory inventory = other.GetComponentInChildren<Inventory>();
			if(inventory) {
				int[] arr = GameManager.instance.GetSelectedWeapons();
				for( int i = 0; i < arr.Length; i++ ) {
					inventory.AddWeapon(arr[i]);
				}
				finish = true;
			}
		}
	}
}
