/*
 * Each button action asks the input manager to toggle the laser.
 */
using UnityEngine;

public class LaserButton : ButtonArea {
	
	protected override void ButtonAction(CombinedTouch touch, ButtonType action){
		inputManager.SwitchLaser();
	}
	
}
