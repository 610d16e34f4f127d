/*
 * Base for on-screen touch regions: each area registers with the AreaManager on enable, computes
 * its pixel rectangle from a sprite or a normalized area, and tracks which finger ids it has
 * claimed. Touches arrive through InitTouch, UpdateTouch and ReleaseTouch, and the virtual
 * OnTouch, OnDrag, OnTouching and OnRelease handlers update the start position and offset that
 * subclasses read. Each handler returns true only when the finger belongs to this area, letting
 * subclasses chain on base.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchArea : MonoBehaviour, System.IComparable<TouchArea> {
	public bool locked = false;
	/// <summary>
	/// Sort key used by CompareTo, so lists of areas can be ordered by this value.
	/// </summary>
	public int order = 0;
	public Rect area;
	[HideInInspector]
	public Rect resized;
	public SpriteRenderer sprite;
	protected Vector3 initialPosition;
	protected Vector3 initialRawPosition;
	protected Vector3 direction;
	protected Vector3 rawDirection;
	protected InputManager inputManager;
	protected float time;
	protected AreaManager areaManager;
	/// <summary>
	/// Orthographic half-height in world units used by GetArea; stays 5 unless SetCamera finds a
	/// matching camera.
	/// </summary>
	protected float cameraSize = 5;
	/// <summary>
	/// Finger ids currently claimed by this area.
	/// </summary>
	protected List<int> ids = new List<int>();
	
	public bool Contains(int id){
		return ids.Contains(id);
	}
	
	public int CompareTo(TouchArea other){
		return this.order.CompareTo(other.order);
	}
	
	public void SetCamera(){
		if(sprite){
			Camera[] cameras = FindObjectsOfType<Camera>();
			foreach(Camera cam in cameras){
				// Picks the first camera found whose culling mask includes this object's layer.
				if((cam.cullingMask & (1 << this.gameObject.layer)) != 0){
					cameraSize = cam.orthographicSize;
					break;
				}
			}
		}
	}
	
	public void Resize(){
		resized = GetArea();
	}
	
	protected virtual void OnEnable(){
		inputManager = GameManager.instance.inputManager;
		areaManager = GameManager.instance.areaManager;
		areaManager.Register(this);
		// SetCamera must run before Resize, because GetArea reads cameraSize.
		SetCamera();
		Resize();
	}
	
	protected virtual void OnDisable(){
		// Backwards, as each release takes its finger out of ids.
		for(int i=ids.Count-1; i>=0; i--){
			OnRelease(new CombinedTouch(ids[i]));
		}
		ids.Clear();
		areaManager.Unregister(this);
	}
	
	/// <summary>
	/// Returns the area in screen pixels; without a sprite, area is a screen fraction, e.g. (0.5,
	/// 0, 0.5, 1) on 1920x1080 gives (960, 0, 960, 1080).
	/// </summary>
	public Rect GetArea(){
		Rect resized;
		resized = new Rect();
		if(sprite){
			float aspectRatio = (float)Screen.width/(float)Screen.height;
			// An orthographic camera shows 2 * cameraSize world units vertically and that times
			// the aspect ratio horizontally, so these turn sprite size into a screen fraction,
			// plus area as extra size.
			resized.width = sprite.sprite.bounds.size.x/(cameraSize * aspectRatio* 2) + area.width/aspectRatio;
			// Example: cameraSize 5 and a sprite 2 units tall with area.height 0 give 0.2, or 216
			// px on a 1080 px screen.
			resized.height = sprite.sprite.bounds.size.y/(cameraSize * 2) + area.height;
			// From here aspectRatio also divides by the parent's x scale, which affects only the x
			// position below.
			aspectRatio /= sprite.transform.parent.localScale.x;
			resized.x = sprite.transform.localPosition.x/(cameraSize*aspectRatio)/2 + 0.5f - resized.width*0.5f + area.x/aspectRatio;
			// The sprite's local position maps from centred world units to a 0..1 fraction, then
			// half the size is subtracted to get the corner; a sprite at y 0 with height 0.2 gives
			// y = 0.4.
			resized.y = sprite.transform.localPosition.y/cameraSize/2 + 0.5f - resized.height *0.5f + area.y;
		}else{
			resized.x = area.x;
			resized.y = area.y;
			resized.width = area.width;
			resized.height = area.height;
		}
		resized.x *= Screen.width;
		resized.y *= Screen.height;
		resized.width *= Screen.width;
		resized.height *= Screen.height;
		return resized;
	}
	
	
	/// <summary>
	/// Public entry points that start or end a touch regardless of its phase.
	/// </summary>
	public virtual void InitTouch(CombinedTouch touch){
		OnTouch(touch);
	}
	public virtual void ReleaseTouch(CombinedTouch touch){
		OnRelease(touch);
	}
	public virtual void UpdateTouch(CombinedTouch touch){
		switch(touch.phase){
			case TouchPhase.Began:
				OnTouch(touch);
				break;
			case TouchPhase.Moved:
				OnDrag(touch);
				break;
			case TouchPhase.Stationary:
				OnTouching(touch);
				break;
			// Ended, Canceled and any other phase are treated as a release.
			default:
				OnRelease(touch);
				break;
		}
	}
	
	protected virtual bool OnTouch(CombinedTouch touch){
		// A finger is claimed only if an AreaManager is set and does not report that finger as
		// used.
		if(areaManager != null && !areaManager.isUsed(touch.fingerId)){
			// Press time and start positions are the reference for every later offset.
			time = Time.time;
			initialPosition = touch.position;
			initialRawPosition = touch.rawPosition;
			ids.Add(touch.fingerId);
   			return true;
		}
		return false;
	}

	protected virtual bool OnTouching(CombinedTouch touch){
		if(Contains(touch.fingerId)){
			direction = touch.position - initialPosition;
			rawDirection = touch.rawPosition - initialRawPosition;
			return true;
		}
		return false;
	}

	/// <summary>
	/// direction and rawDirection hold the offset from the touch's start position, in processed and
	/// raw coordinates.
	/// </summary>
	protected virtual bool OnDrag(CombinedTouch touch){
		if(Contains(touch.fingerId)){
			direction = touch.position - initialPosition;
			rawDirection = touch.rawPosition - initialRawPosition;
			return true;
		}
		return false;
	}

	protected virtual bool OnRelease(CombinedTouch touch){
		if(Contains(touch.fingerId)){
			// The final offset is stored before the id is dropped, so subclasses can still read it
			// after release.
			direction = touch.position - initialPosition;
			rawDirection = touch.rawPosition - initialRawPosition;
			ids.Remove(touch.fingerId);
			return true;
		}
		return false;
	}
}
