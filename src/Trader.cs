/*
 * Runs the trader screen. Start reads the current save and fills three weapon slots. It sets their
 * sprites and wires the child click components, TraderAmmo or TraderRepair, with weapon, ammo type
 * and index. A click calls SelectAmmo or Repair, which store the selection in shared fields and
 * refresh the info panel. The buy button then calls BuyAmmo, which reads that selection, so a
 * selection must come first. Ammo is sold for firearms and repairs for the three melee types.
 * Update shows money and the discount every frame.
 */
using UnityEngine;

public class Trader : MonoBehaviour {

	// Zone
	public Waves.WaveType waveType;

	// Sound
	public AudioSource audioSource;
	
	// Sell things
	public GameObject moreCash;
	
	// Weapons to show
	public SpriteRenderer WeaponUp;
	public SpriteRenderer WeaponUp2;
	public SpriteRenderer WeaponDown;
	public SpriteRenderer WeaponDown2;
	public SpriteRenderer Melee;

	// Ammo to show
	public TraderAmmo[] ammoUp;
	public TraderAmmo[] ammoDown;
	
	// Ammo show
	public GameObject ammoInfo;
	public EffectManager ammoName;
	public EffectManager ammoAmmount;
	public EffectManager ammoClip;
	public EffectManager ammoPrice;
	public ParticleSystem selectAmmoParticle;
	public EffectManager moneyText;
	public EffectManager buyText;
	public AudioClip selectAmmoSound;
	public AudioClip buyAmmoSound;
	public AudioClip cantBuySound;

	// Sprintes
	public Sprite[] weapons;
	/// <summary>
	/// Both sprite arrays are indexed by enum value, so they need an entry for every weapon and
	/// ammo type that can appear.
	/// </summary>
	public Sprite[] ammos;

	// Cash
	public EffectManager discountText;
	
	// Content
	protected Weapon.WpnType selectedWeapon;
	protected Ammo.AmmoType selectedAmmo;
	protected int selectedAmmoIndex;

	/// <summary>
	/// Price multiplier shown as a percentage: 0.8 displays "80%" and scales ammo prices by 0.8.
	/// </summary>
	public float discount = 1.0f;

	// Cache
	protected SaveGame actual;
	protected FPSController controller;
	/// <summary>
	/// Slot weapons cached at Start so Repair can map a slot number back to a weapon.
	/// </summary>
	protected Weapon.WpnType slotA, slotB, slotM;

	// Events
	void OnEnable() {
		// Hides the info panel whenever the trader is re-enabled, e.g. after MoreCash, until
		// something is selected again.
		ammoInfo.SetActive(false);
	}

	// Use this for initialization
	void Start () {

		// Cache
		actual = GameManager.instance.GetActualSave();
		controller = FindObjectOfType<FPSController>();

		// Select weapons
		int a;
		int b;
		int c;

		// In a normal wave with a Defense in the scene and no DRS50 owned, the third slot becomes a
		// DRS50 whose ammo is sold instead of a melee repair.
		bool freeMachineGun = waveType == Waves.WaveType.Normal && FindObjectOfType<Defense>() != null && !actual.WeaponBuyed(Weapon.WpnType.DRS50);

		// Normal waves show the three equipped save slots; other waves show only Baseball, Axe and
		// Katana, each only if bought.
		if(waveType == Waves.WaveType.Normal) {
			slotA = actual.GetWeaponBySlot(0);
			slotB = actual.GetWeaponBySlot(1);
			slotM = freeMachineGun ? Weapon.WpnType.DRS50 : actual.GetWeaponBySlot(2);
		}
		else {
			slotA = actual.WeaponBuyed(Weapon.WpnType.Baseball) ? Weapon.WpnType.Baseball : Weapon.WpnType.Nothing;
			slotB = actual.WeaponBuyed(Weapon.WpnType.Axe) ? Weapon.WpnType.Axe : Weapon.WpnType.Nothing;
			slotM = actual.WeaponBuyed(Weapon.WpnType.Katana) ? Weapon.WpnType.Katana : Weapon.WpnType.Nothing;
		}

		a = (int)slotA;
		b = (int)slotB;
		c = (int)slotM;

		// Slot A (Up)
		if(slotA != Weapon.WpnType.Nothing) {
			WeaponUp.sprite = weapons[a];
			if(waveType == Waves.WaveType.Normal) {
				// The double weapons also fill the second sprite.
				if(a == (int)Weapon.WpnType.DoubleRevolver || a == (int)Weapon.WpnType.DoubleUzi) {
					WeaponUp2.sprite = weapons[a];
				}
				Ammo[] ammoA = actual.GetRawWeaponByIndex(a).GetAmmo();
				for(int i=0; i<ammoUp.Length; i++) {
					// Buttons beyond the weapon's ammo types are hidden: a weapon with two types
					// and three buttons hides the third.
					if(i < ammoA.Length) {
						Ammo.AmmoType ammoType = ammoA[i].GetAmmoType();
						ammoUp[i].GetComponent<SpriteRenderer>().sprite = ammos[(int)ammoType];
						ammoUp[i].wpnType = slotA;
						ammoUp[i].ammoType = ammoType;
						ammoUp[i].ammoIndex = i;
					}
					else {
						ammoUp[i].gameObject.SetActive(false);
					}
				}
			}
			else {
				// Outside normal waves the first ammo button becomes a repair button for slot 0,
				// borrowing the melee repair icon, and the other buttons are hidden.
				Destroy(ammoUp[0].GetComponent<TraderAmmo>());

				TraderRepair traderRepair = ammoUp[0].gameObject.AddComponent<TraderRepair>();
				traderRepair.trader = this;
				traderRepair.slot = 0;
				// Reads the melee TraderRepair's sprite; this works here because that component is
				// only replaced in normal waves.
				traderRepair.GetComponent<SpriteRenderer>().sprite = Melee.GetComponentInChildren<TraderRepair>().GetComponent<SpriteRenderer>().sprite;

				for(int i=1; i<ammoUp.Length; i++) {
					ammoUp[i].gameObject.SetActive(false);
				}
			}
		}
		else {
			WeaponUp.gameObject.SetActive(false);
		}
			
		// Slot B (Down)
		if(slotB != Weapon.WpnType.Nothing) {
			WeaponDown.sprite = weapons[b];
			if(waveType == Waves.WaveType.Normal) {
				if(b == (int)Weapon.WpnType.DoubleRevolver || b == (int)Weapon.WpnType.DoubleUzi) {
					WeaponDown2.sprite = weapons[b];
				}

				Ammo[] ammoB = actual.GetRawWeaponByIndex(b).GetAmmo();
				for(int i=0; i<ammoDown.Length; i++) {
					if(i < ammoB.Length) {
						Ammo.AmmoType ammoType = ammoB[i].GetAmmoType();
						ammoDown[i].GetComponent<SpriteRenderer>().sprite = ammos[(int)ammoType];
						ammoDown[i].wpnType = slotB;
						ammoDown[i].ammoType = ammoType;
						ammoDown[i].ammoIndex = i;
					}
					else {
						ammoDown[i].gameObject.SetActive(false);
					}
				}
			}
			else {
				Destroy(ammoDown[0].GetComponent<TraderAmmo>());

				TraderRepair traderRepair = ammoDown[0].gameObject.AddComponent<TraderRepair>();
				traderRepair.trader = this;
				traderRepair.slot = 1;
				traderRepair.GetComponent<SpriteRenderer>().sprite = Melee.GetComponentInChildren<TraderRepair>().GetComponent<SpriteRenderer>().sprite;

				for(int i=1; i<ammoDown.Length; i++) {
					ammoDown[i].gameObject.SetActive(false);
				}
			}
		}
		else {
			WeaponDown.gameObject.SetActive(false);
		}
			
		// Melee (anything but no weapon)
		if(slotM != Weapon.WpnType.Nothing) {
			Melee.sprite = weapons[c];
			// The melee repair button is swapped for an ammo button selling the DRS50's first ammo
			// type; otherwise it stays a repair button with its default slot 2.
			if(freeMachineGun) {
				Transform tMelee = Melee.GetComponentInChildren<TraderRepair>().transform;

				Destroy(tMelee.GetComponent<TraderRepair>());

				TraderAmmo traderAmmo = tMelee.gameObject.AddComponent<TraderAmmo>();
				Ammo[] ammoC = actual.GetRawWeaponByIndex(c).GetAmmo();

				Ammo.AmmoType ammoType = ammoC[0].GetAmmoType();
				traderAmmo.trader = this;
				traderAmmo.GetComponent<SpriteRenderer>().sprite = ammos[(int)ammoType];
				traderAmmo.wpnType = slotM;
				traderAmmo.ammoType = ammoType;
				traderAmmo.ammoIndex = 0;
			}
		}
		else {
			Melee.gameObject.SetActive(false);
		}
	}

	// Helper
	protected string ToCashString(int cash) {
		string digits = cash.ToString();
		string value = string.Empty;
		int counter = 0;
		for(int i=digits.Length-1; i>=0; i--) {
			if(counter > 0 && counter%3 == 0) {
				value = "." + value;
			}
			value = digits[i] + value;
			counter++;
		}
		return "$" + value;
	}

	// Update is called once per frame
	void Update () {
		// Text up dates
		moneyText.Text = ToCashString(actual.GetMoney());
		discountText.Text = Mathf.RoundToInt(100.0f*discount) + "%";
	}

	// Player Select Ammo
	public void SelectAmmo(Weapon.WpnType wpnType, Ammo.AmmoType ammoType, int ammoIndex, Transform t) {

		// Show interface
		if(!ammoInfo.activeSelf) {
			ammoInfo.SetActive(true);
		}

		// Feedback
		audioSource.PlayOneShot(selectAmmoSound, GameManager.instance.GetVolume());
		selectAmmoParticle.transform.position = t.position;
		selectAmmoParticle.Play();
		
		// Content
		selectedWeapon = wpnType;
		selectedAmmo = ammoType;
		selectedAmmoIndex = ammoIndex;

		// Texto botón comprar
		buyText.Text = "Buy";

		// Update info
		RefreshAmmoInfo();
	}

	// Player Select Repair
	public void Repair(Transform t, int slot = 2) {
		
		// Show interface
		if(!ammoInfo.activeSelf) {
			ammoInfo.SetActive(true);
		}

		// Feedback
		audioSource.PlayOneShot(selectAmmoSound, GameManager.instance.GetVolume());
		selectAmmoParticle.transform.position = t.position;
		selectAmmoParticle.Play();
		
		// Content
		switch(slot) {
			case 0:
				selectedWeapon = slotA;
				break;
				
			case 1:
				selectedWeapon = slotB;
				break;
				
			case 2:
				selectedWeapon = slotM;
				break;
		}

		// Update info
		RefreshRepairInfo();
	}
	
	// Update Ammo/Repair Info
	protected void RefreshAmmoInfo() {
		// Get info
		int clipCapacity = actual.GetRawWeaponByIndex((int)selectedWeapon).GetMagazineCapacity();
		int price = actual.GetAmmoCost(selectedWeapon, selectedAmmoIndex);
		
		// Update interface
		ammoName.Text = selectedAmmo.ToString();
		ammoClip.Text = "x" + clipCapacity;
		// Shown price is per-round cost × clip × discount, rounded: cost 2, clip 30, discount 0.8
		// gives "$48"; BuyAmmo checks money against this same figure.
		ammoPrice.Text = "$" + Mathf.RoundToInt(price*(float)clipCapacity*discount);
		ammoAmmount.Text = actual.GetAmmoCount(selectedWeapon, selectedAmmoIndex).ToString();
	}
	
	protected void RefreshRepairInfo() {
		// Get weapon endurance
		float endur = actual.GetWeaponEndurance(selectedWeapon);
		
		// Update interface
		buyText.Text = endur > 0.0f && endur < 100.0f ? "Fix" : "Not";
		ammoName.Text = selectedWeapon.ToString();
		// Endurance at 0 or below reads "Broked" and shows the full weapon price; at 100 or above
		// "Perfect"; anything between reads "Repair" and shows the repair cost.
		ammoClip.Text = endur > 0.0f ? endur < 100.0f ? "Repair" : "Perfect" : "Broked";
		ammoAmmount.Text = Mathf.Round(endur) + "%";
		ammoPrice.Text = endur > 0.0f ? "$" + actual.GetRepairCost(selectedWeapon, discount) : "$" + actual.WeaponPrice(selectedWeapon);
	}

	// Buy ammo
	public void BuyAmmo() {
		// Cache
		int money = actual.GetMoney();
		
		// Ammo

		if(selectedWeapon != Weapon.WpnType.Axe && selectedWeapon != Weapon.WpnType.Baseball && selectedWeapon != Weapon.WpnType.Katana) {

			// Get info
			int clipCapacity = actual.GetRawWeaponByIndex((int)selectedWeapon).GetMagazineCapacity();
			int price = actual.GetAmmoCost(selectedWeapon, selectedAmmoIndex);
			
			// Confirm if enough money
			if(money < Mathf.RoundToInt(price*(float)clipCapacity*discount)) {
				// Not enough money
				moneyText.PlayAnimation(0.0f);
				
				// Feedback
				audioSource.PlayOneShot(cantBuySound, GameManager.instance.GetVolume());
			}
			else {
				// Enough money
				actual.BuyAmmo(selectedWeapon, selectedAmmo, clipCapacity, discount);
				
				//Feedback
				audioSource.PlayOneShot(buyAmmoSound, GameManager.instance.GetVolume());
				RefreshAmmoInfo();
			}

		}

		// Repair
		else {
			// Broken or perfect weapons are skipped with no sound; a false result from
			// RepairWeapon plays the can't-buy feedback.
			if(actual.GetWeaponEndurance(selectedWeapon) < 100.0f && actual.GetWeaponEndurance(selectedWeapon) > 0.0f) {
				if(actual.RepairWeapon(selectedWeapon, discount)) {
					//Feedback
					audioSource.PlayOneShot(buyAmmoSound, GameManager.instance.GetVolume());
					RefreshRepairInfo();
				}
				else {
					// Not enough money
					moneyText.PlayAnimation(0.0f);
					
					// Feedback
					audioSource.PlayOneShot(cantBuySound, GameManager.instance.GetVolume());
				}
			}
		}

		// Update GUI
		if(controller.gun) {
			controller.gun.SetGUI();
		}
	}

	public void MoreCash() {
		moreCash.SetActive(true);
		// Disabling this trader triggers OnEnable's panel reset when it is shown again.
		gameObject.SetActive(false);
	}
}
