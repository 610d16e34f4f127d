/*
 * Each button action asks the input manager to fire the grenade launcher.
 */
using UnityEngine;

public class GrenadeButton : ButtonArea {
	protected override void ButtonAction(CombinedTouch touch, ButtonType action){
		inputManager.GrenadeLauncher();
	}
}
