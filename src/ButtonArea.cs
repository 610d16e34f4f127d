/*
 * Turns claimed touches into button presses: TouchArea decides whether a finger belongs to this
 * area, and the configured ButtonType decides which touch events fire ButtonAction, which
 * subclasses override. Each handler returns true only when the action actually fired.
 */
using UnityEngine;

public class ButtonArea : TouchArea {
	
	public enum ButtonType{
		OnTouch,
		OnRelease,
		Both,
		OnTouching
	};
	public ButtonType type;
	protected override bool OnTouch (CombinedTouch touch)
	{
		if(base.OnTouch(touch)){
			// Both fires once on press and again on release.
			if(type == ButtonType.OnTouch || type == ButtonType.Both){
				ButtonAction(touch, ButtonType.OnTouch);
				return true;
			}
		}
		return false;
	}

	protected override bool OnRelease (CombinedTouch touch)
	{
		if(base.OnRelease(touch)){
			if(type == ButtonType.OnRelease || type == ButtonType.Both){
				ButtonAction(touch, ButtonType.OnRelease);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// OnTouching mode fires every frame the finger is held, whether still (here) or moving (OnDrag
	/// below).
	/// </summary>
	protected override bool OnTouching (CombinedTouch touch)
	{
		if(base.OnTouching(touch)){
			if(type == ButtonType.OnTouching){
				ButtonAction(touch, ButtonType.OnTouching);
				return true;
			}
		}
		return false;
	}
	protected override bool OnDrag (CombinedTouch touch)
	{
		if(base.OnDrag(touch)){
			if(type == ButtonType.OnTouching){
				ButtonAction(touch, ButtonType.OnTouching);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Empty default, so a plain ButtonArea still claims fingers but does nothing.
	/// </summary>
	protected virtual void ButtonAction(CombinedTouch touch, ButtonType action){
	}
}
