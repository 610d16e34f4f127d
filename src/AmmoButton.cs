/*
 * Each button action asks the input manager to switch to this component's ammo value.
 */
using UnityEngine;

public class AmmoButton : ButtonArea {
	public int ammo;
	protected override void ButtonAction(CombinedTouch touch, ButtonType action){
		inputManager.SwitchAmmo(ammo);
	}
}
