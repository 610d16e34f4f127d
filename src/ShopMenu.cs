/*
 * Drives a weapon shop screen in which wpnIndex, a position in the save's weapon list, picks the
 * weapon shown. Load rebuilds the spinning model, the addon racks and the ammo racks from the save
 * for that index, and Back and Next step the index and reload. The save's index methods take
 * wpnIndex by ref, so they may rewrite it. Weapon and addon purchases take two steps: BuyWeapon or
 * BuyAddon checks the money, stores the pending item and opens the confirm window with the other
 * buttons hidden, then Confirm completes it or Cancel drops it. Ammo and repair purchases take
 * effect at once, and each successful purchase refreshes the cash text and saves the game.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour {

	public InventoryMenu.WeaponInventory[] weapons = null;
	public Sprite[] addons = null;
    public Sprite[] ammos = null;

	public EffectManager weaponText = null;
	public EffectManager cashText = null;

    public Transform weaponRack = null;
	public AddonShopButton[] addonRacks = null;
	public AddonShopInfo info = null;

    public AmmoShopButton[] ammoRacks = null;
    public AmmoShopInfo ammoInfo = null;

	public BuyWeaponButton buyWeapon = null;

	public AudioSource audioSource = null;
	public AudioClip buySound = null;
	public AudioClip cycleSound = null;
	public AudioClip unbuySound = null;
	public AudioClip selectSound = null;
	public AudioClip equipSound = null;
	public AudioClip unequipSound = null;
	public AudioClip cancelBuy = null;

	public GameObject confirmWindow = null;
	public EffectManager confirmText = null;
	public GameObject[] buttons = null;

    public float rotationSpeed = 10.0f;
    public float weaponScale = 1.5f;

    protected SaveGame saveGame = null;
	protected GameObject loadedWeapon = null;
	/// <summary>
	/// Yaw of the weapon rack in degrees, advanced every frame and wrapped by the modulo.
	/// </summary>
	protected float y = 0.0f;
	protected int wpnIndex = 0;

	/// <summary>
	/// Pending purchase while the confirm window is open; Nothing and null mean nothing is pending,
	/// and Confirm checks the weapon before the addon.
	/// </summary>
	protected Weapon.WpnType waitingWeapon = Weapon.WpnType.Nothing;
	protected InventoryMenu.AddonInventory waitingAddon = null;
	protected bool waitingConfirm = false;

	/// <summary>
	/// The save is fetched again on every enable, and the racks must be initialised before Load
	/// runs. They start hidden, and Load shows only the ones the current weapon uses.
	/// </summary>
	private void OnEnable () {
		saveGame = GameManager.instance.GetActualSave ();
		UpdateCash ();
		for(int i = 0; i < addonRacks.Length; i++) {
			addonRacks[i].Init (this);
            addonRacks[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < ammoRacks.Length; i++) {
            ammoRacks[i].Init(this);
            ammoRacks[i].gameObject.SetActive(false);
        }
        Load ();
	}

    private void Update () {
		y = (y + rotationSpeed * Time.deltaTime) % 360;
		weaponRack.rotation = Quaternion.Euler (Vector3.up * y);
	}

	public void Back () {
		audioSource.PlayOneShot (cycleSound, GameManager.instance.GetVolume (0.5f));
		// No bounds check is made here, because Load passes wpnIndex by ref to the save, which can
		// rewrite it.
		wpnIndex--;

		// Info panels are cleared so details of the previous weapon do not stay on screen.
		info.Clear();
		ammoInfo.Clear();

		Load ();
	}

	public void Next () {
		audioSource.PlayOneShot(cycleSound, GameManager.instance.GetVolume(0.5f));
        wpnIndex++;

        info.Clear();
        ammoInfo.Clear();

        Load ();
	}

	public void Load () {
		// Destroying the pivot also removes the weapon model, which is parented under it.
		if (loadedWeapon) Destroy (loadedWeapon);
		string name = saveGame.WeaponNameByIndex (ref wpnIndex);
		string code = saveGame.WeaponCodeByIndex (ref wpnIndex);
		// The later calls take wpnIndex by value, so they see any value the ref calls wrote back.
		InventoryMenu.AddonInventory[] wpnAddons = saveGame.WeaponAddonsByIndex (ref wpnIndex);
		for(int i = 0; i < wpnAddons.Length; i++) {
			// The addon type's enum value indexes addons, so that array must follow the enum's
			// order; a type with value 2 uses addons[2].
			wpnAddons[i].sprite = addons[(int) wpnAddons[i].type];
		}
		Weapon.WpnType wpnType = saveGame.GetWeaponByIndex (wpnIndex);
		bool buyed = saveGame.WeaponBuyed (wpnType);
		// When no prefab code matches, no model is built and the racks keep their current state,
		// but the buy button is still refreshed.
		foreach (InventoryMenu.WeaponInventory wpn in weapons) {
			if (wpn.code == code) {
				weaponText.Text = name;
				// An empty pivot is placed at the model's render bounds centre, so rotating the
				// rack turns the weapon around its visual centre instead of its prefab origin.
				loadedWeapon = new GameObject (name + " pivot");
				GameObject weaponObj = (GameObject) Instantiate (wpn.weapon, weaponRack.position, weaponRack.rotation);
				Vector3 center = weaponObj.GetComponentInChildren <Renderer> ().bounds.center;
				loadedWeapon.transform.position = center;
				// The model is parented before the pivot moves so that it follows the pivot.
				// Zeroing the local position then brings the model's centre onto the rack.
				weaponObj.transform.parent = loadedWeapon.transform;
                loadedWeapon.transform.parent = weaponRack;
                loadedWeapon.transform.localPosition = Vector3.zero;
                loadedWeapon.transform.localScale = loadedWeapon.transform.localScale * weaponScale;
				for(int i = 0; i < addonRacks.Length; i++) {
					// Rack i is shown only when the weapon has an i-th addon; addons beyond the
					// number of racks get no rack.
					bool exist = i < wpnAddons.Length;
					addonRacks [i].gameObject.SetActive (exist);
					if(exist) addonRacks[i].Load (wpnAddons[i]);
				}
                Ammo[] wpnAmmos = saveGame.GetAmmoByIndex(ref wpnIndex);
                for (int i = 0; i < ammoRacks.Length; i++) {
					bool exist = i < wpnAmmos.Length;
					ammoRacks [i].gameObject.SetActive (exist);
					if (exist) {
						Ammo.AmmoType ammoType = wpnAmmos [i].GetAmmoType ();
						// The ammo sprite is looked up by the enum value, in the same way as the
						// addons.
						ammoRacks [i].Load (ammoType, ammos [(int)ammoType]);
					}
				}
				// For these three melee weapons, an endurance strictly between 0 and 100 turns
				// rack 0 into a Repair item, overriding any ammo shown there. For example, 40
				// shows it, while 0 or 100 does not.
				if (wpnType == Weapon.WpnType.Axe
					|| wpnType == Weapon.WpnType.Baseball
					|| wpnType == Weapon.WpnType.Katana) {
					float endurance = saveGame.GetWeaponEndurance (wpnType);
					if (endurance > 0.0f && endurance < 100.0f) {
						ammoRacks[0].gameObject.SetActive (true);
						ammoRacks [0].Load (Ammo.AmmoType.Repair, ammos [(int)Ammo.AmmoType.Repair]);
					}
				}
				break;
			}
		}
		buyWeapon.Buyed (buyed);
	}

    /// <summary>
    /// Adds a period before each group of three digits, counted from the right, and prefixes a
    /// dollar sign. For 1234567 the loop builds "567", then ".567", then "4.567", and so on,
    /// returning "$1.234.567".
    /// </summary>
    protected string ToCashString (int cash) {
        string str = cash.ToString ();
        string result = string.Empty;
        int counter = 0;
        for (int i = str.Length - 1; i >= 0; i--) {
            if (counter > 0 && counter % 3 == 0) result = "." + result;
            result = str [i] + result;
            counter++;
        }
        return "$" + result;
    }

    protected void UpdateCash () {
        cashText.Text =  ToCashString(saveGame.GetMoney());
    }

    public void Repair () {
		// On success the repair rack is hidden because the weapon is repaired. On failure an error
		// sound plays and the cash text pulses.
		if (saveGame.RepairWeapon (saveGame.GetWeaponByIndex(wpnIndex))) {
			audioSource.PlayOneShot(buySound, GameManager.instance.GetVolume(1.0f));
			UpdateCash ();
			GameManager.instance.SaveGame ();
			ammoInfo.Clear ();
			ammoRacks [0].gameObject.SetActive (false);
		} else {
			audioSource.PlayOneShot(unbuySound, GameManager.instance.GetVolume(1.0f));
			cashText.PlayAnimation (0f);
		}
	}

	public void BuyAmmo (Ammo.AmmoType type) {
		Weapon weapon = saveGame.GetRawWeaponByIndex (wpnIndex);
		// The weapon's magazine capacity is passed to the save as the amount. Only
		// SaveMessage.Buyed counts as success, and any other message takes the failure branch.
		int ammo = weapon.GetMagazineCapacity ();
		SaveGame.SaveMessage message = saveGame.BuyAmmo (weapon.GetWpnType (), type, ammo, 1.0f);
		if (message == SaveGame.SaveMessage.Buyed) {
			audioSource.PlayOneShot(buySound, GameManager.instance.GetVolume(1.0f));
			LoadAmmoInfo (type);
			UpdateCash ();
			GameManager.instance.SaveGame ();
		} else {
			audioSource.PlayOneShot (unbuySound, GameManager.instance.GetVolume (1.0f));
			cashText.PlayAnimation (0f);
		}
    }

    public bool isWaitingConfirm () {
        return waitingConfirm;
    }

	public void Confirm () {
        // Cancel(false) runs after the chosen branch, clearing the pending state and restoring the
        // buttons without the cancel sound. ConfirmBuyWeapon relies on waitingWeapon still being
        // set when it runs.
        if (waitingWeapon != Weapon.WpnType.Nothing) ConfirmBuyWeapon();
        else if (waitingAddon != null) ConfirmBuyAddon();
		Cancel (false);
    }

	public void Cancel (bool playSound = true) {
        if (playSound)
            audioSource.PlayOneShot (cancelBuy, GameManager.instance.GetVolume (1.0f));
		waitingWeapon = Weapon.WpnType.Nothing;
        waitingAddon = null;
        waitingConfirm = false;
        SetButtons (true);
    }

	protected void SetButtons (bool b) {
		foreach (GameObject button in buttons) {
			button.SetActive (b);
		}
	}

	public void ConfirmBuyAddon () {
		audioSource.PlayOneShot(buySound, GameManager.instance.GetVolume(1.0f));
		saveGame.BuyAddon (saveGame.GetWeaponByIndex (wpnIndex), waitingAddon.type);
		// The addon is marked bought on the local object so the info panel shows it before Load
		// rebuilds the racks.
		waitingAddon.buyed = true;
		LoadInfo (waitingAddon);
		Load ();
		UpdateCash ();
        GameManager.instance.SaveGame ();
	}

	public void BuyAddon (InventoryMenu.AddonInventory addon) {
		// Money is checked only here; the confirm step does not check it again.
		if (saveGame.GetMoney () >= addon.price) {
			SetButtons (false);
			Weapon.WpnType type = saveGame.GetWeaponByIndex (wpnIndex);
			waitingAddon = addon;
			waitingConfirm = true;
			confirmWindow.SetActive (true);
			confirmText.Text = "Buy " + type.ToString() + " " + addon.type.ToString() + " addon?";
		} else {
			waitingAddon = null;
			waitingConfirm = false;
			audioSource.PlayOneShot (unbuySound, GameManager.instance.GetVolume (1.0f));
			cashText.PlayAnimation (0f);
		}
	}

	public void ConfirmBuyWeapon () {
		audioSource.PlayOneShot(buySound, GameManager.instance.GetVolume(1.0f));
		saveGame.BuyWeapon (saveGame.GetWeaponByIndex (wpnIndex));
		// The buy button's state is read back from the save for the pending weapon, which is still
		// set at this point.
		buyWeapon.Buyed(saveGame.WeaponBuyed(waitingWeapon));
		UpdateCash ();
        GameManager.instance.SaveGame ();
    }

	public void BuyWeapon () {
		Weapon.WpnType type = saveGame.GetWeaponByIndex (wpnIndex);
		if (saveGame.GetMoney () >= saveGame.WeaponPrice (type)) {
			SetButtons (false);
			waitingWeapon = type;
			waitingConfirm = true;
			confirmWindow.SetActive (true);
			confirmText.Text = "Buy " + type.ToString () + "?";
		} else {
			waitingWeapon = Weapon.WpnType.Nothing;
			waitingConfirm = false;
			audioSource.PlayOneShot (unbuySound, GameManager.instance.GetVolume (1.0f));
			cashText.PlayAnimation (0f);
		}
	}

	public int GetWeaponPrice () {
		Weapon.WpnType type = saveGame.GetWeaponByIndex (wpnIndex);
		return saveGame.WeaponPrice (type);
	}

	/// <summary>
	/// Plays the select sound and shows the addon's details in the info panel.
	/// </summary>
	public void ShowAddon (InventoryMenu.AddonInventory addon) {
		audioSource.PlayOneShot(selectSound, GameManager.instance.GetVolume(1.0f));
		LoadInfo (addon);
    }

	protected void LoadInfo (InventoryMenu.AddonInventory addon) {
		// The panel is aligned with the rack that shows the addon. If no rack matches, y stays 0.
		float y = 0;
		foreach (AddonShopButton rack in addonRacks) {
			if (rack.Compare (addon)) {
				y = rack.transform.position.y;
				break;
			}
		}
		info.Load (addon, y);
	}

    /// <summary>
    /// Overload used after a purchase to refresh the panel with no sound or position. If the weapon
    /// has no ammo of that type, the panel is left unchanged.
    /// </summary>
    public void LoadAmmoInfo(Ammo.AmmoType ammoType) {
        Weapon weapon = saveGame.GetRawWeaponByIndex(wpnIndex);
        int magCap = weapon.GetMagazineCapacity();
        Ammo[] wpnAmmos = weapon.GetAmmo();
        foreach (Ammo ammo in wpnAmmos) {
            if (ammo.GetAmmoType() == ammoType) {
                ammoInfo.Load(ammo, magCap);
                break;
            }
        }
    }

    public void LoadAmmoInfo(Ammo.AmmoType ammoType, float y) {
        audioSource.PlayOneShot(selectSound, GameManager.instance.GetVolume(1.0f));
        // Repair is not one of the weapon's ammo entries, so it goes to the panel's Repair view.
        if (ammoType != Ammo.AmmoType.Repair) {
            Weapon weapon = saveGame.GetRawWeaponByIndex(wpnIndex);
            int magCap = weapon.GetMagazineCapacity();
            Ammo[] wpnAmmos = weapon.GetAmmo();
            foreach (Ammo ammo in wpnAmmos) {
                if (ammo.GetAmmoType() == ammoType) {
                    ammoInfo.Load(ammo, magCap, y);
                    break;
                }
            }
        } else
            ammoInfo.Repair(saveGame.GetWeaponByIndex(wpnIndex));
    }

    /// <summary>
    /// The equip flag is written to the save and to the local addon, then the panel and racks are
    /// rebuilt.
    /// </summary>
    public void SelectAddon (InventoryMenu.AddonInventory addon) {
		audioSource.PlayOneShot (equipSound, GameManager.instance.GetVolume(1.0f));
		saveGame.SelectedAddon (saveGame.GetWeaponByIndex(wpnIndex), addon.type, true);
		addon.selected = true;
		LoadInfo (addon);
		Load ();
	}

	public void UnselectAddon (InventoryMenu.AddonInventory addon) {
		audioSource.PlayOneShot (unequipSound, GameManager.instance.GetVolume (1.0f));
		saveGame.SelectedAddon (saveGame.GetWeaponByIndex(wpnIndex), addon.type, false);
		addon.selected = false;
		LoadInfo (addon);
		Load ();
	}
}
