/*
 * Any button action switches to the weapon index set in weapon.
 */
using UnityEngine;

public class WeaponButton : ButtonArea {
	public int weapon;
	
	protected override void ButtonAction (CombinedTouch touch, ButtonType action) {
		inputManager.SwitchWeapon(weapon);
	}
}
