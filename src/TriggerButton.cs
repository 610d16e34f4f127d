/*
 * Holds the trigger while the action is OnTouch and releases it on any other action.
 */
using UnityEngine;

public class TriggerButton : ButtonArea {
	protected override void ButtonAction (CombinedTouch touch, ButtonType action) {
        inputManager.Trigger(action == ButtonType.OnTouch);
    }
}
