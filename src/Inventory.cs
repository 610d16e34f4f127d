/*
 * Builds the player's weapon loadout at start and handles switching between guns. Start reads
 * weapon indices from the save, using none in an arena or on levels above 6, and can force a DRS50
 * into the loadout in Defense mode. It instantiates each gun from the guns prefabs as a child and
 * shows only the first. Switching takes two steps: the input event only records weaponTo and tells
 * the current gun to Pack, and the parameterless SwitchWeapon, called separately, then activates
 * the target. The GUI always receives the current slot together with the two that follow it.
 */
using UnityEngine;
using System.Collections.Generic;
using Extended;

public class Inventory : MonoBehaviour {

    public LayerMask filter;
    public AimColor aimColor;
    public float shotDelay = 1.0f;
    public GameObject[] guns;
    protected List<GunController> weapons;
    public int weaponNow { get; private set; }
    public int weaponTo { get; private set; }
    protected FPSController controller;
    protected bool eraseLast = false;
	// Use this for initialization
	void Start () {
        Waves waves = FindObjectOfType<Waves>();
        bool arena = waves && waves.type == Waves.WaveType.Arena;
        // These values index into guns; Translate is what maps a weapon type to such an index.
        int[] selectedWeapons = arena ? new int[] { } : GameManager.instance.GetSelectedWeapons();
        if(!arena && FindObjectOfType<Defense>() != null && !GameManager.instance.GetActualSave().WeaponBuyed(Weapon.WpnType.DRS50))
        {
            // In Defense mode without a bought DRS50, one is forced into the loadout, as the trader
            // sells its ammo (not in an arena): it replaces the third slot, otherwise it is appended.
            if(selectedWeapons.Length == 3)
            {
                selectedWeapons[2] = GameManager.instance.GetActualSave().Translate(Weapon.WpnType.DRS50);
            }
            else
            {
                // Copies the selection into an array one slot longer so the DRS50 fits at the end.
                int[] sw = new int[selectedWeapons.Length + 1];
                for(int i = 0; i < selectedWeapons.Length; i++)
                {
                    sw[i] = selectedWeapons[i];
                }
                sw[selectedWeapons.Length] = GameManager.instance.GetActualSave().Translate(Weapon.WpnType.DRS50);
                selectedWeapons = sw;
            }
        }
        // Levels above 6 start with no weapons, which also drops a DRS50 forced in above.
        if(GameManager.instance.GetSelectedLevel() > 6) { selectedWeapons = new int[] { }; }
        weapons = new List<GunController>();
        controller = transform.root.GetComponent<FPSController>();
        
            if (selectedWeapons.Length > 0)
            {
                
                weaponNow = 0;
                weaponTo = weaponNow;
                for (int i = 0; i < selectedWeapons.Length; i++)
                {
                    GameObject obj = (GameObject)Instantiate(guns[selectedWeapons[i]], transform.position, transform.rotation);
                    obj.transform.parent = transform;
                    GunController gc = obj.GetComponent<GunController>();
                    weapons.Add(gc);
                    // Each gun is told its slot index in weapons.
                    gc.Init(i);
                    
                    obj.SetActive(i == weaponNow);
                }
                weapons[weaponNow].SetGUI();
            
                // Neighbours wrap around the list, so with two guns and slot 0 current, A is 1 and
                // B wraps back to 0.
                int weaponA = (weaponNow + 1) % weapons.Count;
                int weaponB = (weaponNow + 2) % weapons.Count;
                controller.gui.SwitchWeapon(weapons.ToArray(), weaponB, weaponNow, weaponA);
            }
        
	}

    public void AddWeapon(int weapon)
    {
        // An added gun becomes current immediately, without waiting for the current gun to pack.
        GameObject newWeapon = (GameObject)Instantiate(guns[weapon], transform.position, transform.rotation);
        newWeapon.transform.parent = transform;
        GunController gc = newWeapon.GetComponent<GunController>();
        weapons.Add(gc);
        gc.Init(weapons.Count - 1);
        weaponTo = weapons.Count - 1;
        SwitchWeapon();
    }

    public void RemoveLastWeapon()
    {
        if(weapons.Count > 0)
        {
            // The flag makes SwitchWeapon delete the last gun instead of switching and reset the
            // selection to slot 0.
            eraseLast = true;
            SwitchWeapon();
            // Removing the only gun empties the list, so the gun HUD elements are hidden.
            if (weapons.Count == 0)
            {
                controller.gui.SetFireMode(true);
                controller.gui.SetAimButton(false);
                controller.gui.ShowMelee(false);
                controller.gui.ShowLaser(false);
                controller.gui.ShowLauncher(false);
                controller.gui.ClearMagazines();
            }
        }
    }

    void OnEnable()
    {
        InputManager.SwitchWeaponEvent += SwitchWeapon;
    }

    void OnDisable()
    {
        InputManager.SwitchWeaponEvent -= SwitchWeapon;
    }

    protected void SwitchWeapon(int weapon)
    {
        // The request is ignored while the current gun is in double mode or not idle, and it only
        // records the target, because activation happens in SwitchWeapon().
        if(weapons.Count > 0 && !weapons[weaponNow].IsDoubleMode() && weapons[weaponNow].isIdle())
        {
            weaponTo = weapon;
            weapons[weaponNow].Pack();
        }
    }

    public void SwitchWeapon()
    {
        if (eraseLast)
        {
            eraseLast = false;
            // The current gun is hidden even when it is not the last one, and slot 0 is shown only
            // if a gun remains after the removal.
            weapons[weaponNow].gameObject.SetActive(false);
            if (weapons.Count > 1)
            {
                weapons[0].gameObject.SetActive(true);
                weapons[0].SetGUI();
            }
            weaponTo = 0;
            weaponNow = weaponTo;
            GunController toDelete = weapons[weapons.Count - 1];
            weapons.Remove(toDelete);
            Destroy(toDelete.gameObject);
        }
        else if (weapons.Count > 0)
        {
            weapons[weaponNow].gameObject.SetActive(false);
            weaponNow = weaponTo;
            weapons[weaponNow].gameObject.SetActive(true);
            weapons[weaponNow].SetGUI();
        }
        // Guards the modulo against an empty list, where all three indices become 0.
        int weaponA = weapons.Count > 0 ? (weaponNow + 1) % weapons.Count : 0;
        int weaponB = weapons.Count > 0 ? (weaponNow + 2) % weapons.Count : 0;
        controller.gui.SwitchWeapon(weapons.ToArray(), weaponB, weaponNow, weaponA);
    }

    public GunController GetSelectedWeapon()
    {
        if (weapons.Count > 0)
        {
            return weapons[weaponNow];
        }
        // Callers get null when no weapon is held.
        return null;
    }
}
