/*
 * Turns a touch pad into directional melee attacks: each pad vector is snapped to one of eight
 * directions, places a joystick knob, and fires a melee trigger only when the snapped direction
 * changes. While held, the view turns toward that direction, and releasing clears both.
 */
using UnityEngine;

public class MeleeArea : PadArea {
	public Transform joystick;

    protected Vector2 lastAttack;
    protected float lookTimer = 0.0f;
    protected bool released = true;

    void LateUpdate () {
        lookTimer += Time.deltaTime;
        // Look runs only after one direction has been held for 0.25 seconds.
        if (!released && lookTimer > 0.25f) inputManager.Look(lastAttack.normalized * Time.deltaTime * 3.0f);
    }

    protected override void PadAction(Vector2 inputVector) {
        released = false;

        PackMA packMA = ProcessVector(inputVector);
        joystick.localPosition = packMA.inputVector.normalized * 0.6f;

        // Holding one direction attacks once; a new sector, or a release and a new press, fires
        // again.
        if (packMA.inputVector != lastAttack) {
            lookTimer = 0.0f;
            if (packMA.animTrigger != null) inputManager.MeleeAttack(packMA.animTrigger);
        }

        lastAttack = packMA.inputVector;
    }

    protected override bool OnRelease (CombinedTouch touch) {
		if (base.OnRelease(touch)) {
            PadAction(Vector2.zero);
            released = true;
            inputManager.Look(Vector2.zero);
            return true;
        } else {
            return false;
        }
    }

    protected PackMA ProcessVector(Vector2 inputVector) {
        string animTrigger = null;

        // Vector2.Angle is unsigned, 0 to 180 from up, so x > 0 picks the side; sectors are 45
        // degrees wide around each direction. For example, (0.5, 0.5) is 45 degrees, under 67.5,
        // so it becomes up plus right with AbajoIzquierda. Length 0.03 or less gives zero and no
        // trigger.
        if (inputVector.magnitude > 0.03f) {
            bool right = inputVector.x > 0.0f;
            float angle = Vector2.Angle(Vector2.up, inputVector);
            float offset = 22.5f;

            if (angle < 0.0f + offset) {
                inputVector = Vector2.up;
                animTrigger = "AbajoCentro";

            } else if (angle < 45.0f + offset) {
                inputVector = right ? Vector2.up + Vector2.right : Vector2.up - Vector2.right;
                animTrigger = right ? "AbajoIzquierda" : "AbajoDerecha";

            } else if (angle < 90.0f + offset) {
                inputVector = right ? Vector2.right : -Vector2.right;
                animTrigger = !right ? "CentroDerecha" : "CentroIzquierda";

            } else if (angle < 135.0f + offset) {
                inputVector = right ? - Vector2.up + Vector2.right : -Vector2.up - Vector2.right;
                animTrigger = right ? "ArribaIzquierda" : "ArribaDerecha";

            } else {
                inputVector = -Vector2.up;
                animTrigger = "ArribaCentro";
            }
        } else {
            inputVector = Vector3.zero;
        }

        return new PackMA(animTrigger, inputVector);
    }

    protected class PackMA {
        public PackMA(string animTrigger, Vector2 inputVector) {
            this.animTrigger = animTrigger;
            this.inputVector = inputVector;
        }

        public string animTrigger;
        public Vector2 inputVector;
    }
}
