/*
 * Turns finger movement in the area into a 2D vector for PadAction: a Joypad reports the offset
 * from where the finger landed as a fraction of the screen, a Trackpad reports this frame's
 * movement scaled by 0.1. Small components are zeroed by deadZone, and release always sends zero.
 */
using UnityEngine;

public class PadArea : TouchArea {
	public enum AreaType{
		Trackpad,
		Joypad
	};
	public AreaType type;
	public float deadZone = 0.01f;
	protected override bool OnDrag (CombinedTouch touch)
	{
		if(base.OnDrag(touch)){
			// Joypad example: finger 192 px right of its start on a 1920 px wide screen gives x =
			// 0.1; Trackpad moving 5 px this frame gives x = 0.5.
			float x = (type == AreaType.Joypad)? direction.x/Screen.width:touch.deltaPosition.x * 0.1f;
            float y = (type == AreaType.Joypad)? direction.y/Screen.height:touch.deltaPosition.y * 0.1f;
			// Components with magnitude at or below deadZone become 0, so with 0.01 a joypad
			// offset under 1% of the screen is ignored.
			x = Mathf.Abs(x) > deadZone ? x : 0;
			y = Mathf.Abs(y) > deadZone ? y : 0;
			PadAction(new Vector2(x, y));
			return true;
		}
		return false;
	}
	
	protected override bool OnTouching (CombinedTouch touch)
	{
		if(base.OnTouching(touch)){
			// A still trackpad finger has no movement this frame, so zero is sent; a joypad sends
			// nothing while still.
			if(type == AreaType.Trackpad){
				PadAction(Vector2.zero);
			}
			return true;
		}
		return false;
	}
	
	protected override bool OnRelease (CombinedTouch touch)
	{
		if(base.OnRelease(touch)){
			PadAction(Vector2.zero);
			return true;
		}
		return false;
	}
	
	protected virtual void PadAction(Vector2 inputVector){
	}
}
