/*
 * Displays the selected weapon spinning on a rack, with one rack per addon. Init must run first to
 * give the addon racks the manager link and slot. Load and Clean swap the shown weapon. Addon
 * selections are passed back to the inventory menu.
 */
using UnityEngine;

public class WeaponShow : MonoBehaviour {

	public EffectManager text;
	public Transform weaponRack;
	public AddonButton[] addonRacks;

	public float rotationSpeed = 10.0f;
	public float weaponScale = 1.5f;

	protected InventoryMenu manager;
	protected GameObject loadedWeapon;

	protected float y;

	void Update() {
		// Wrapping at 360 keeps y bounded however long the menu stays open.
		y = (y+rotationSpeed*Time.deltaTime)%360.0f;
		weaponRack.transform.rotation = Quaternion.Euler(Vector3.up*y);
	}

	public void Init(InventoryMenu manager, int slot) {
		this.manager = manager;
		text.Text = string.Empty;
		
		// Init
		for(int i=0; i<addonRacks.Length; i++) {
			addonRacks[i].Init(this, slot);
			addonRacks[i].gameObject.SetActive(false);
		}
	}

	public void Clean() {
		// A destroyed weapon tests false here, so repeated Clean or Load calls don't destroy
		// twice.
		if(loadedWeapon) {
			Destroy(loadedWeapon);
		}

		text.Text = "Nothing";

		for(int i=0; i<addonRacks.Length; i++) {
			addonRacks[i].gameObject.SetActive(false);
		}
	}

	public void Load(string name, GameObject prefab, InventoryMenu.AddonInventory[] addons) {
		if(loadedWeapon) {
			Destroy(loadedWeapon);
		}

		// Update text
		text.Text = name;

		// Instantiate
		loadedWeapon = new GameObject(name + " pivot");
		
		GameObject go = (GameObject)Instantiate(prefab, weaponRack.position, weaponRack.rotation);
		// Uses the bounds centre of the first renderer found so the weapon spins around its
		// visible centre.
		Vector3 center = go.GetComponentInChildren<Renderer>().bounds.center;

		// The pivot is placed at that centre before the weapon is parented, so the weapon keeps
		// its offset from it; zeroing the pivot's local position then moves that centre onto the
		// rack.
		loadedWeapon.transform.position = center;
		go.transform.parent = loadedWeapon.transform;
		loadedWeapon.transform.parent = weaponRack;
		loadedWeapon.transform.localPosition = Vector3.zero;
		loadedWeapon.transform.localScale = loadedWeapon.transform.localScale * weaponScale;

		// Addons
		for(int i=0; i<addonRacks.Length; i++) {
			// Racks beyond the addon count are hidden: three racks and two addons hide the third.
			bool load = i < addons.Length;
			addonRacks[i].gameObject.SetActive(load);
			if(load) {
				addonRacks[i].Load(addons[i]);
			}
		}
	}

	public void SelectAddon(int slot, InventoryMenu.AddonInventory addon) {
		manager.SelectAddon(slot, addon);
	}

	public void UnselectAddon(int slot, InventoryMenu.AddonInventory addon) {
		manager.UnselectAddon(slot, addon);
	}
}
