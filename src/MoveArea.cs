/*
 * Forwards each pad vector unchanged to the input manager as movement.
 */
using UnityEngine;

public class MoveArea : PadArea {
    protected override void PadAction(Vector2 inputVector) {
        inputManager.Move(inputVector);
    }
}
