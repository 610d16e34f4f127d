/*
 * Adds one weapon to the first collider found with an Inventory in its children, and never again
 * after that.
 */
using UnityEngine;

public class PickupAction : TriggerAction {
	/// <summary>
	/// Each entry's numeric value is the int passed to Inventory.AddWeapon, and
	/// PickupConditionalAction groups variants by comparing these values. Entries must therefore
	/// keep their order, with each weapon family's variants kept together.
	/// </summary>
	public enum WeaponIndex {
		Revolver,
		Revolver_Magazine,
		DoubleRevolver,
		DoubleRevolver_Magazine,
		Uzi,
		Uzi_Laser,
		Uzi_Magazine,
		Uzi_Laser_Magazine,
		DoubleUzi,
		DoubleUzi_Laser,
		DoubleUzi_Magazine,
		DoubleUzi_Laser_Magazine,
		RPG,
		Katana,
		Baseball,
		M4,
		M4Laser,
		M4Launcher,
		M4LauncherLaser,
		M4CCO,
		M4CCOLaser,
		M4CCOLauncher,
		M4CCOLauncherLaser,
		M4Zoom,
		M4ZoomLaser,
		M4ZoomLauncher,
		M4ZoomLauncherLaser,
		DRS50,
		DRS50_Laser,
		DRS50_Bipod,
		DRS50_Laser_Bipod,
		Shotgun,
		Shotgun_Recoil,
		Shotgun_Barrel,
		Shotgun_Recoil_Barrel,
		Axe
	};
	public WeaponIndex pickUp;
	private bool finish = false;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		if (!finish) {
			Inventory inventory = other.GetComponentInChildren<Inventory>();
			if(inventory) {
				inventory.AddWeapon((int)pickUp);
				finish = true;
			}
		}
	}
}
