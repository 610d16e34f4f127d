using UnityEngine;

/// <summary>
/// The stock of one ammo kind of a weapon in the save, and its price per bullet.
/// </summary>
[System.Serializable]
public class Ammo
{
    /// <summary>
    /// Ammo sprites are indexed by these values. Repair is no ammo kind of any weapon: the shop
    /// uses its value for the repair slot of a melee weapon.
    /// </summary>
    public enum AmmoType { Normal, Empty, Fire, Explosive, Repair = 4 };

    protected AmmoType type;
    protected int price;
    protected int ammount;

    public Ammo(AmmoType type, int price)
    {
        this.type = type;
        this.price = price;
    }

    public AmmoType GetAmmoType()
    {
        return type;
    }

    public int GetAmmount()
    {
        return ammount;
    }

    public int GetPrice()
    {
        return price;
    }

    public void Add(int ammount)
    {
        this.ammount += ammount;
    }

    public void Spend(int ammount)
    {
        this.ammount = Mathf.Max(this.ammount - ammount, 0);
    }
}
