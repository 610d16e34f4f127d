using UnityEngine;

/// <summary>
/// One weapon of a save: whether it is bought, its price, its add-ons, the stock of each ammo kind
/// it fires and, for melee weapons, its wear. SaveGame keeps one per WpnType but Nothing.
/// </summary>
[System.Serializable]
public class Weapon
{
    /// <summary>
    /// The save indexes its weapons by these values, and Nothing (11) is the empty slot.
    /// </summary>
    public enum WpnType { Revolver, DoubleRevolver, Uzi, DoubleUzi, RPG, Katana, Baseball, M4, DRS50, Shotgun, Axe, Nothing };

    // Add-on prices and descriptions, indexed by Addon.AddType.
    protected static readonly int[] ADDON_PRICES = { 600, 400, 2000, 500, 1000, 800, 600, 700 };
    protected static readonly string[] ADDON_DESCS = {
        "Red dot sight for a quicker aim",
        "Laser sight that shows where the shot goes",
        "Grenade launcher under the barrel",
        "Bigger magazine",
        "Scope to zoom in on far targets",
        "Bipod for a steady aim",
        "Compensator that cuts the recoil",
        "Longer barrel for a tighter spread"
    };

    protected const float MAX_ENDURANCE = 100f;

    protected WpnType type;
    protected string name;
    protected int price;
    protected int capacity;
    protected bool buyed;
    protected float endurance = MAX_ENDURANCE;
    protected Addon[] addons;
    protected Ammo[] ammo;

    public Weapon(WpnType type)
    {
        this.type = type;
        Addon.AddType[] noAddons = new Addon.AddType[0];
        Ammo.AmmoType[] noAmmo = new Ammo.AmmoType[0];
        Ammo.AmmoType[] allAmmo = { Ammo.AmmoType.Normal, Ammo.AmmoType.Empty, Ammo.AmmoType.Fire, Ammo.AmmoType.Explosive };
        Ammo.AmmoType[] emptyAmmo = { Ammo.AmmoType.Normal, Ammo.AmmoType.Empty };
        Ammo.AmmoType[] fireAmmo = { Ammo.AmmoType.Normal, Ammo.AmmoType.Fire };

        // Name, price, rounds per magazine, price of a normal bullet, add-ons and ammo kinds. A
        // bullet of the n-th kind (Normal, Empty, Fire, Explosive) costs n times the normal one.
        switch (type)
        {
            case WpnType.Revolver:
                Setup("Revolver", 300, 6, 2, new Addon.AddType[] { Addon.AddType.Magazine }, allAmmo);
                break;
            case WpnType.DoubleRevolver:
                Setup("Double Revolver", 900, 12, 2, new Addon.AddType[] { Addon.AddType.Magazine }, allAmmo);
                break;
            case WpnType.Uzi:
                Setup("UZI", 1500, 30, 1, new Addon.AddType[] { Addon.AddType.Laser, Addon.AddType.Magazine }, emptyAmmo);
                break;
            case WpnType.DoubleUzi:
                Setup("Double UZI", 3000, 60, 1, new Addon.AddType[] { Addon.AddType.Laser, Addon.AddType.Magazine }, emptyAmmo);
                break;
            case WpnType.RPG:
                Setup("RPG", 8000, 1, 50, noAddons, fireAmmo);
                break;
            case WpnType.Katana:
                Setup("Katana", 900, 0, 0, noAddons, noAmmo);
                break;
            case WpnType.Baseball:
                Setup("Baseball", 200, 0, 0, noAddons, noAmmo);
                break;
            case WpnType.M4:
                Setup("M4", 5000, 30, 2, new Addon.AddType[] { Addon.AddType.CCO, Addon.AddType.Laser, Addon.AddType.Launcher, Addon.AddType.Zoom }, allAmmo);
                break;
            case WpnType.DRS50:
                Setup("DRS50", 7000, 5, 10, new Addon.AddType[] { Addon.AddType.Laser, Addon.AddType.Bipod }, allAmmo);
                break;
            case WpnType.Shotgun:
                Setup("Shotgun", 2500, 8, 5, new Addon.AddType[] { Addon.AddType.Recoil, Addon.AddType.Barrel }, fireAmmo);
                break;
            case WpnType.Axe:
                Setup("Axe", 1500, 0, 0, noAddons, noAmmo);
                break;
        }
    }

    protected void Setup(string name, int price, int capacity, int bulletPrice, Addon.AddType[] addTypes, Ammo.AmmoType[] ammoTypes)
    {
        this.name = name;
        this.price = price;
        this.capacity = capacity;
        addons = new Addon[addTypes.Length];
        for (int i = 0; i < addTypes.Length; i++)
            addons[i] = new Addon(addTypes[i], ADDON_PRICES[(int)addTypes[i]], ADDON_DESCS[(int)addTypes[i]]);
        ammo = new Ammo[ammoTypes.Length];
        for (int i = 0; i < ammoTypes.Length; i++)
            ammo[i] = new Ammo(ammoTypes[i], bulletPrice * ((int)ammoTypes[i] + 1));
    }

    protected Addon FindAddon(Addon.AddType addType)
    {
        foreach (Addon addon in addons)
            if (addon.GetType() == addType)
                return addon;
        return null;
    }

    protected Ammo FindAmmo(Ammo.AmmoType ammoType)
    {
        foreach (Ammo a in ammo)
            if (a.GetAmmoType() == ammoType)
                return a;
        return null;
    }

    #region Weapon

    public WpnType GetWpnType()
    {
        return type;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Matched against InventoryMenu.WeaponInventory.code to find the weapon's model.
    /// </summary>
    public string GetCode()
    {
        return type.ToString();
    }

    public int GetPrice()
    {
        return price;
    }

    public bool isBuyed()
    {
        return buyed;
    }

    /// <summary>
    /// Marks the weapon bought, new and whole, and returns what it costs.
    /// </summary>
    public int Buy()
    {
        buyed = true;
        endurance = MAX_ENDURANCE;
        return price;
    }

    /// <summary>
    /// What an owned weapon is worth: its price plus its bought add-ons.
    /// </summary>
    public int GetMoneyValue()
    {
        int value = price;
        foreach (Addon addon in addons)
            if (addon.isBuyed())
                value += addon.GetPrice();
        return value;
    }

    public int GetMagazineCapacity()
    {
        return capacity;
    }

    #endregion

    #region Endurance

    /// <summary>
    /// Wear from 0 (broken) to 100 (new).
    /// </summary>
    public float GetEndurance()
    {
        return endurance;
    }

    /// <summary>
    /// Wears the weapon down; true when that breaks it.
    /// </summary>
    public bool Damage(float ammount)
    {
        endurance = Mathf.Max(endurance - ammount, 0f);
        return endurance <= 0f;
    }

    public void Repair()
    {
        endurance = MAX_ENDURANCE;
    }

    /// <summary>
    /// A broken weapon is lost: it can't be repaired, only bought again.
    /// </summary>
    public void Break()
    {
        endurance = 0f;
        buyed = false;
    }

    #endregion

    #region Addons

    public Addon[] GetAddons()
    {
        return addons;
    }

    /// <summary>
    /// The add-on's price, or -1 when this weapon has no such add-on.
    /// </summary>
    public int GetPrice(Addon.AddType addType)
    {
        Addon addon = FindAddon(addType);
        return addon != null ? addon.GetPrice() : -1;
    }

    public bool isBuyed(Addon.AddType addType)
    {
        Addon addon = FindAddon(addType);
        return addon != null && addon.isBuyed();
    }

    public int Buy(Addon.AddType addType)
    {
        Addon addon = FindAddon(addType);
        return addon != null ? addon.Buy() : -1;
    }

    public bool isSelected(Addon.AddType addType)
    {
        Addon addon = FindAddon(addType);
        return addon != null && addon.isSelected();
    }

    public void SetSelected(Addon.AddType addType, bool selected)
    {
        Addon addon = FindAddon(addType);
        if (addon != null)
            addon.SetSelected(selected);
    }

    #endregion

    #region Ammo

    public Ammo[] GetAmmo()
    {
        return ammo;
    }

    public int GetAmmoLength()
    {
        return ammo.Length;
    }

    /// <summary>
    /// The price of one bullet, or -1 when this weapon doesn't fire that ammo.
    /// </summary>
    public int GetPrice(Ammo.AmmoType ammoType)
    {
        Ammo a = FindAmmo(ammoType);
        return a != null ? a.GetPrice() : -1;
    }

    /// <summary>
    /// Adds the bullets to the stock and returns what they cost; SaveGame.AddAmmo uses it for free
    /// ammo and ignores the cost.
    /// </summary>
    public int Buy(Ammo.AmmoType ammoType, int ammount, float discount = 1f)
    {
        Ammo a = FindAmmo(ammoType);
        if (a == null)
            return -1;
        a.Add(ammount);
        return Mathf.RoundToInt(a.GetPrice() * ammount * discount);
    }

    #endregion
}
