/*
 * Adds ammo to the current save, then refreshes the player's GUI ammo display for the selected
 * weapon, if one is selected.
 */
using UnityEngine;

public class PickUpBullets : TriggerAction {
	public Weapon.WpnType weaponType;
	public Ammo.AmmoType ammoType;
	public int ammount = 1;
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		// The ammo goes to the save no matter which collider fired the trigger.
		GameManager.instance.GetActualSave().AddAmmo(weaponType, ammoType, ammount);
		FPSController fps = GameManager.instance.GetLevelManager().GetPlayerFPSController();
		GunController gc = fps.inventory.GetSelectedWeapon();
		if (gc) {
			Weapon.WpnType type = fps.inventory.GetSelectedWeapon().weaponType;
			GameManager.instance.GetLevelManager().GetPlayerFPSController().gui.UpdatePool(type);
		}
	}
}
