/*
 * Runs the base pickup only when the current save reports the pickup's weapon family as bought.
 */
using UnityEngine;

public class PickupConditionalAction : PickupAction {
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		int category = (int)pickUp;
		Weapon.WpnType type = Weapon.WpnType.Nothing;
		// Each family covers the values from its first variant up to the next family's first. For
		// example, Uzi_Laser_Magazine (7) is below DoubleUzi (8), so it maps to Uzi.
		if (category < (int)WeaponIndex.DoubleRevolver) {
			type = Weapon.WpnType.Revolver;
		}
		else if (category < (int)WeaponIndex.Uzi) {
			type = Weapon.WpnType.DoubleRevolver;
		}
		else if (category < (int)WeaponIndex.DoubleUzi) {
			type = Weapon.WpnType.Uzi;
		}
		else if (category < (int)WeaponIndex.RPG) {
			type = Weapon.WpnType.DoubleUzi;
		}
		else if (category < (int)WeaponIndex.Katana) {
			type = Weapon.WpnType.RPG;
		}
		else if (category < (int)WeaponIndex.Baseball) {
			type = Weapon.WpnType.Katana;
		}
		else if (category < (int)WeaponIndex.M4) {
			type = Weapon.WpnType.Baseball;
		}
		else if (category < (int)WeaponIndex.DRS50) {
			type = Weapon.WpnType.M4;
		}
		else if (category < (int)WeaponIndex.Shotgun) {
			type = Weapon.WpnType.DRS50;
		}
		else if (category < (int)WeaponIndex.Axe) {
			type = Weapon.WpnType.Shotgun;
		}
		else if (category < 36) {
			type = Weapon.WpnType.Axe;
		}

		if (GameManager.instance.GetActualSave().WeaponBuyed(type)) {
			base.Action(other, triggerType);
		}
	}
}
