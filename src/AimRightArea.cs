/*
 * Forwards this pad's processed input vector to the input manager's AimRight.
 */
using UnityEngine;

public class AimRightArea : PadArea {
	protected override void PadAction(Vector2 inputVector){
		inputManager.AimRight(inputVector);
	}
}
