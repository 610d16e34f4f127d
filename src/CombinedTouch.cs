using UnityEngine;

/// <summary>
/// One finger for the TouchAreas, in pixels with y up from the bottom: an engine touch, or the
/// mouse as a finger of its own (MOUSE). position stays on the screen; rawPosition is as reported.
/// </summary>
public class CombinedTouch {
	public const int MOUSE = -1;

	public int fingerId;
	public Vector3 position;
	public Vector3 rawPosition;
	public Vector2 deltaPosition;
	public TouchPhase phase;

	public CombinedTouch(Touch touch){
		Set(touch.fingerId, touch.position, touch.deltaPosition, touch.phase);
	}

	public CombinedTouch(Vector3 mousePosition, Vector3 lastMousePosition, TouchPhase phase){
		Set(MOUSE, mousePosition, new Vector2(mousePosition.x - lastMousePosition.x, mousePosition.y - lastMousePosition.y), phase);
	}

	/// <summary>
	/// A release of a finger known only by its id, where it is now if it is still down.
	/// </summary>
	public CombinedTouch(int fingerId){
		Vector3 now = Vector3.zero;
		if(fingerId == MOUSE){
			now = Input.mousePosition;
		}else{
			foreach(Touch touch in Input.touches){
				if(touch.fingerId == fingerId){
					now = touch.position;
				}
			}
		}
		Set(fingerId, now, Vector2.zero, TouchPhase.Canceled);
	}

	protected void Set(int fingerId, Vector3 rawPosition, Vector2 deltaPosition, TouchPhase phase){
		this.fingerId = fingerId;
		this.rawPosition = rawPosition;
		position = new Vector3(Mathf.Clamp(rawPosition.x, 0, Screen.width), Mathf.Clamp(rawPosition.y, 0, Screen.height), 0);
		this.deltaPosition = deltaPosition;
		this.phase = phase;
	}
}
