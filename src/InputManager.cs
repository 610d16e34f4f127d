/*
 * Relays player input through static events to whatever gameplay code has subscribed, so callers
 * and receivers need no reference to each other. Each method raises its event only when it has
 * subscribers, so input with no listener is dropped.
 */
using UnityEngine;

public class InputManager{
	
	public delegate float TriggerHandler(bool pressed);
	public delegate void ReloadHandler();
	public delegate void SwitchWeaponHandler(int weapon);
	public delegate bool SwitchAmmoHandler(int ammo);
	public delegate void SwitchAimModeHandler();
	public delegate void LookHandler(Vector2 deltaPosition);
	public delegate void MoveHandler(Vector2 deltaPosition);
	public delegate void ZoomHandler(float delta);
	public delegate void SwitchLaserHandler();
	public delegate void GrenadeLauncherHandler();
	public delegate void AimLeftHandler(Vector2 deltaPosition);
	public delegate void AimRightHandler(Vector2 deltaPosition);
	public delegate void MeleeHandler(string animTrigger);
	public delegate void MeleeEndHandler();


	/// <summary>
	/// These events are static, so every InputManager instance raises the same set that all
	/// subscribers share.
	/// </summary>
	public static event TriggerHandler TriggerEvent;
	public static event ReloadHandler ReloadEvent;
	public static event SwitchWeaponHandler SwitchWeaponEvent;
	public static event SwitchAmmoHandler SwitchAmmoEvent;
	public static event SwitchAimModeHandler SwitchAimModeEvent;
	public static event LookHandler LookEvent; 
	public static event MoveHandler MoveEvent;
	public static event ZoomHandler ZoomEvent;
	public static event SwitchLaserHandler SwitchLaserEvent;
	public static event GrenadeLauncherHandler GrenadeLauncherEvent;
	public static event AimLeftHandler AimLeftEvent;
	public static event AimRightHandler AimRightEvent;
	public static event MeleeHandler MeleeEvent;
	public static event MeleeEndHandler MeleeEndEvent;
	
	/// <summary>
	/// Returns the subscriber's float, or 0 when there is none. With several subscribers, the last
	/// one's value is returned.
	/// </summary>
	public float Trigger(bool press = true){
		return TriggerEvent != null ? TriggerEvent(press) : 0;
	}
	
	public void Reload(){
		if(ReloadEvent != null){
			ReloadEvent();
		}
	}
	
	public void SwitchWeapon(int weapon){
		if(SwitchWeaponEvent != null){
			SwitchWeaponEvent(weapon);
		}
	}

	/// <summary>
	/// Returns false when no handler is attached. Otherwise it returns the handler's answer, and
	/// with several handlers the last one's answer wins.
	/// </summary>
	public bool SwitchAmmo(int ammo){
		if(SwitchAmmoEvent != null){
			return SwitchAmmoEvent(ammo);
		}

		return false;
	}

	public void SwitchAimMode(){
		if(SwitchAimModeEvent != null){
			SwitchAimModeEvent();
		}
	}
	
	public void Look(Vector2 deltaPosition){
		if(LookEvent != null){
			LookEvent(deltaPosition);
		}
	}

	public void Move(Vector2 deltaPosition){
		if(MoveEvent != null){
			MoveEvent(deltaPosition);
		}
	}
	
	public void Zoom(float delta){
		if(ZoomEvent != null){
			ZoomEvent(delta);
		}
	}
	
	public void SwitchLaser(){
		if(SwitchLaserEvent != null){
			SwitchLaserEvent();
		}
	}
	
	public void GrenadeLauncher(){
		if(GrenadeLauncherEvent != null){
			GrenadeLauncherEvent();
		}
	}
	

	public void AimLeft(Vector2 deltaPosition){
		if(AimLeftEvent != null){
			AimLeftEvent(deltaPosition);
		}
	}

	public void AimRight(Vector2 deltaPosition){
		if(AimRightEvent != null){
			AimRightEvent(deltaPosition);
		}
	}

	public void MeleeAttack(string animTrigger){
		if(MeleeEvent != null){
			MeleeEvent(animTrigger);
		}
	}

	public void MeleeEndAttack(){
		if(MeleeEndEvent != null){
			MeleeEndEvent();
		}
	}

}
