using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the frame's fingers to the HUD's TouchAreas; GameManager ticks it every frame. A new
/// finger goes to the first unlocked area, by order, whose rect holds it; that area keeps the
/// finger, wherever it moves, until it is lifted.
/// </summary>
public class AreaManager {
	protected List<TouchArea> areas = new List<TouchArea>();
	protected Vector3 lastMouse;
	protected int width;
	protected int height;

	public void Register(TouchArea area){
		if(!areas.Contains(area)){
			areas.Add(area);
			areas.Sort();
		}
	}

	public void Unregister(TouchArea area){
		areas.Remove(area);
	}

	public bool isUsed(int fingerId){
		return GetArea(fingerId) != null;
	}

	/// <summary>
	/// Forced when the HUD changes (a new weapon); otherwise the areas measure again only when the
	/// screen size changed.
	/// </summary>
	public void Resize(bool force){
		if(force || width != Screen.width || height != Screen.height){
			width = Screen.width;
			height = Screen.height;
			foreach(TouchArea area in areas){
				area.Resize();
			}
		}
	}

	public void Update(){
		Touch[] touches = Input.touches;
		foreach(Touch touch in touches){
			Route(new CombinedTouch(touch));
		}

		// Unity also reports the first touch as the mouse, so the mouse counts only with no finger
		// down, or while an area still holds it.
		Vector3 mouse = Input.mousePosition;
		if(touches.Length == 0 || isUsed(CombinedTouch.MOUSE)){
			if(Input.GetMouseButtonDown(0)){
				Route(new CombinedTouch(mouse, mouse, TouchPhase.Began));
			}else if(Input.GetMouseButton(0)){
				Route(new CombinedTouch(mouse, lastMouse, mouse != lastMouse ? TouchPhase.Moved : TouchPhase.Stationary));
			}else if(Input.GetMouseButtonUp(0)){
				Route(new CombinedTouch(mouse, lastMouse, TouchPhase.Ended));
			}
		}
		lastMouse = mouse;
	}

	protected void Route(CombinedTouch touch){
		TouchArea holder = GetArea(touch.fingerId);
		if(holder != null){
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				holder.ReleaseTouch(touch);
			}else{
				holder.UpdateTouch(touch);
			}
		}else if(touch.phase == TouchPhase.Began){
			foreach(TouchArea area in areas){
				if(!area.locked && area.resized.Contains(touch.position)){
					// The area may switch others on or off, so the walk stops here.
					area.InitTouch(touch);
					break;
				}
			}
		}
	}

	protected TouchArea GetArea(int fingerId){
		foreach(TouchArea area in areas){
			if(area.Contains(fingerId)){
				return area;
			}
		}
		return null;
	}
}
