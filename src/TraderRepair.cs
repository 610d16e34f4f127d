/*
 * Repair button that sends its slot and position to the trader on click; the default 2 is the
 * melee slot.
 */
using UnityEngine;

public class TraderRepair : MonoBehaviour {
	
	// Content
	public Trader trader;
	public int slot = 2;
	
	// Events
	void OnMouseDown() {
		trader.Repair(transform, slot);
	}
}
