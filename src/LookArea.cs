/*
 * Forwards this pad's processed input vector to the input manager's Look.
 */
using UnityEngine;

public class LookArea : PadArea {
	protected override void PadAction (Vector2 inputVector)
	{
		inputManager.Look(inputVector);
	}
	
}
