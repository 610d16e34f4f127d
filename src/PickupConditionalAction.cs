using UnityEngine;

public class PickupConditionalAction : PickupAction {
	protected override void Action(Collider other, Trigger.TriggerType ttt) {
		int category = (int)pickUp;
		Weapon.WpnType type = Weapon.WpnType.Nothing;
		// Ranges follow WeaponIndex order, e.g. 15 to 26 are the M4 variants and 27 to 30 the
		// DRS50 variants.
		if (category < 2) {
			type = Weapon.WpnType.Revolver;
		}
		else if (category < 4) {
			type = Weapon.WpnType.DoubleRevolver;
		}
		else if (category < 8) {
			type = Weapon.WpnType.Uzi;
		}
		else if (category < 12) {
			type = Weapon.WpnType.DoubleUzi;
		}
		else if (category < 13) {
			type = Weapon.WpnType.RPG;
		}
		else if (category < 14) {
			type = Weapon.WpnType.Katana;
		}
		else if (category < 15) {
			type = Weapon.WpnType.Baseball;
		}
		else if (category < 27) {
			type = Weapon.WpnType.M4;
		}
		else if (category < 31) {
			type = Weapon.WpnType.DRS50;
		}
		else if (category < 35) {
			type = Weapon.WpnType.Shotgun;
		}
		else if (category < 36) {
			type = Weapon.WpnType.Axe;
		}

		// The pickup is granted only if that weapon type has been bought in the current save.
		if (GameManager.instance.GetActualSave().WeaponBuyed(type)) {
			base.Action(other, ttt);
		}
	}
}
