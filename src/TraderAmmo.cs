/*
 * Ammo button that forwards its weapon, ammo type, index and position to the trader when clicked;
 * Trader.Start fills these fields.
 */
using UnityEngine;

public class TraderAmmo : MonoBehaviour {
	
	// Content
	public Trader trader;
	
	// Content
	public Weapon.WpnType wpnType;
	public Ammo.AmmoType ammoType;
	public int ammoIndex;
	
	// Events
	void OnMouseDown() {
		trader.SelectAmmo(wpnType, ammoType, ammoIndex, transform);
	}
}
