/*
 * Any button action on this area asks the input manager to reload.
 */
using UnityEngine;

public class ReloadButton : ButtonArea {
	protected override void ButtonAction (CombinedTouch touch, ButtonType action) {
		inputManager.Reload();
	}
}
