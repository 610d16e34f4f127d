/*
 * Makes a button action toggle aim mode through the shared input manager.
 */
using UnityEngine;

public class AimButton : ButtonArea {
	protected override void ButtonAction(CombinedTouch touch, ButtonType action){
		inputManager.SwitchAimMode();
	}
}
