/*
 * Turns touches into sniper controls: one dragging finger looks around, a second finger pinches to
 * zoom, and a short, nearly still tap shoots. A shot holds the trigger for the time the input
 * manager returns, Update releases it when that runs out, and disabling releases it at once.
 */
using UnityEngine;

public class SniperArea : TouchArea {
	public float deadZone = 0.01f;
	public float minTime = 0.2f;
	public float minDistance = 0.1f;
    protected Vector3 firstInitialPosition;
    protected Vector3 firstPosition;
    protected float firstTime;
    /// <summary>
    /// Screen diagonal in pixels, refreshed in OnEnable; tap movement and zoom are measured as
    /// fractions of it.
    /// </summary>
    private float screen = 1000.0f;
    private float timer;

    protected override void OnEnable () {
		base.OnEnable ();
        screen = new Vector2(Screen.width, Screen.height).magnitude;
    }

    protected override void OnDisable () {
        base.OnDisable();
        timer = 0.0f;
        inputManager.Trigger(false);
    }
    
    protected override bool OnTouch (CombinedTouch touch) {
		if (base.OnTouch(touch)) {
            if (touch.fingerId == ids[0]) {
                firstInitialPosition = touch.position;
                firstPosition = touch.position;
                firstTime = Time.time;
            }
            return true;
		} else {
			return false;
		}
	}

	protected override bool OnDrag (CombinedTouch touch) {
		if (base.OnDrag(touch)) {
            if (ids.Count == 1) {
                // Deltas are scaled by 0.1 and any axis not above deadZone is zeroed, so (0.05, 3)
                // gives (0, 0.3).
                float x = touch.deltaPosition.x * 0.1f;
                float y = touch.deltaPosition.y * 0.1f;
                
                x = Mathf.Abs(x) > deadZone ? x : 0;
                y = Mathf.Abs(y) > deadZone ? y : 0;
                
                Look(new Vector2(x, y));
            } else if (touch.fingerId != ids[0]) {
                Zoom(touch.position);
            } else {
                // Moves of the first finger while another is down update the pinch's reference
                // point.
                firstPosition = touch.position;
            }
            return true;
		} else {
			return false;
		}
	}

    protected override bool OnTouching (CombinedTouch touch) {
        if (base.OnTouching(touch)) {
            if (ids.Count == 1) {
                Look(Vector2.zero);
            } else if (touch.fingerId != ids[0]) {
                Zoom(touch.position);
            } else {
                firstPosition = touch.position;
            }
            return true;
        } else {
            return false;
        }
    }
    
    protected override bool OnRelease (CombinedTouch touch) {
		if (base.OnRelease(touch)) {
            Look(Vector2.zero);
            
            float deltaTime = minTime;
            float deltaPosition = minDistance;

            // With two fingers down, the first finger is measured from firstTime and
            // firstInitialPosition, any other from the inherited time and initialPosition.
            if (ids.Count > 1) {
                if (touch.fingerId == ids[0]) {
                    deltaTime = Time.time - firstTime;
                    deltaPosition = Vector3.Distance(firstInitialPosition, touch.position) / screen;
                } else {
                    deltaTime = Time.time - time;
                    deltaPosition = Vector3.Distance(initialPosition, touch.position) / screen;
                }
            } else {
                deltaTime = Time.time - time;
                deltaPosition = Vector3.Distance(initialPosition, touch.position) / screen;
            }

            // With the defaults on a 1920x1080 screen (diagonal about 2203), a release within 0.2
            // s after moving under about 220 pixels shoots.
            if (deltaTime < minTime && deltaPosition < minDistance) {
                Shoot();
			}
            return true;
        } else {
            return false;
        }
    }

    void Shoot () {
        timer = inputManager.Trigger(true);
    }

    void Update() {
        // Repeats every frame while the timer is negative, keeping the trigger released until the
        // next shot.
        if (timer < 0.0f) {
            inputManager.Trigger(false);
        } 

        timer -= Time.deltaTime;
    }
	
	protected void Zoom(Vector3 position) {
        Look(Vector2.zero);

        // Zoom is the current gap between the first finger and this one, minus the gap between
        // firstInitialPosition and initialPosition, over the screen diagonal; a widening gap is
        // positive.
        float initDistance = Vector3.Distance(firstInitialPosition, initialPosition);
        float distance = Vector3.Distance(firstPosition, position);
        
        float screen = new Vector2(Screen.width, Screen.height).magnitude;
        float zoom = (distance - initDistance) / screen;

        inputManager.Zoom(zoom);
	}

	protected void Look(Vector2 inputVector) {
		inputManager.Look(inputVector);
	}
}
