/*
 * Shop row that shows either an ammo offer or a weapon repair offer, and passes clicks on its buy
 * object to the scene's ShopMenu. Load fills it for ammo and Repair fills it for the weapon. Each
 * sets the melee flag that OnMouseDown reads to choose between BuyAmmo and Repair. Clicks do
 * nothing while the menu awaits a confirmation or the buy object is hidden.
 */
using UnityEngine;

public class AmmoShopInfo : MonoBehaviour 
{	
	public GameObject text;
	public EffectManager nombre;
	public EffectManager price;
	public EffectManager ammount;
	public EffectManager magazine;
	public GameObject buy;

	protected Ammo ammo;
	protected ShopMenu manager;
	protected bool melee;

	private void Start()
	{
		manager = GameObject.FindObjectOfType<ShopMenu>();
		Clear();
	}

	public void Clear()
	{
		text.SetActive(false);
		buy.SetActive(false);
	}

	/// <summary>
	/// Keeps the row at its current height.
	/// </summary>
	public void Load(Ammo ammo, int mag)
	{
		Load(ammo, mag, transform.position.y);
	}

	public void Load(Ammo ammo, int mag, float y)
	{
		this.ammo = ammo;
		text.SetActive(true);
		buy.SetActive(true);

		nombre.Text = ammo.GetAmmoType().ToString();
		int cantidad = ammo.GetAmmount();
		// Counts of 10000 or more show a fixed label instead of the number.
		if (cantidad < 10000)
			ammount.Text = cantidad.ToString();
		else
			ammount.Text = "+10K";
		magazine.Text = "x" + mag.ToString();
		// The price is the per-unit price times mag, left-padded with zeros to four digits: 25 * 3
		// = 75 shows as "$0075". Five or more digits stay as they are.
		string s = (ammo.GetPrice() * mag).ToString();
		for (int i = s.Length; i < 4; i++)
			s = "0" + s;
		price.Text = "$" + s;

		Vector3 pos = transform.position;
		pos.y = y;
		transform.position = pos;

		buy.GetComponentInChildren<EffectManager>().Text = "Buy";
		melee = false;
	}

	public void Repair(Weapon.WpnType wpnType)
	{
		text.SetActive(true);
		buy.SetActive(true);

		SaveGame save = GameManager.instance.GetActualSave();

		nombre.Text = wpnType.ToString();
		magazine.Text = "Repair";
		ammount.Text = Mathf.RoundToInt(save.GetWeaponEndurance(wpnType)).ToString() + "%";
		price.Text = "$" + save.GetRepairCost(wpnType).ToString();

		buy.GetComponentInChildren<EffectManager>().Text = "Fix";

		melee = true;
	}

	void OnMouseDown()
    {
    	if (!manager.isWaitingConfirm())
    		if (buy.activeSelf)
    		{
    			if (!melee)
    				manager.BuyAmmo(ammo.GetAmmoType());
    			else
    				manager.Repair();
    		}
    }
}
