/// <summary>
/// One add-on of a weapon in the save: its type, price and description, and whether it is bought
/// and equipped. Weapon creates and changes it.
/// </summary>
[System.Serializable]
public class Addon
{
    /// <summary>
    /// The shop and inventory sprite arrays are indexed by these values.
    /// </summary>
    public enum AddType { CCO, Laser, Launcher, Magazine, Zoom, Bipod, Recoil, Barrel };

    protected AddType type;
    protected int price;
    protected string desc;
    protected bool buyed;
    protected bool selected;

    public Addon(AddType type, int price, string desc)
    {
        this.type = type;
        this.price = price;
        this.desc = desc;
    }

    public new AddType GetType()
    {
        return type;
    }

    public string GetDesc()
    {
        return desc;
    }

    public int GetPrice()
    {
        return price;
    }

    public bool isBuyed()
    {
        return buyed;
    }

    public bool isSelected()
    {
        return selected;
    }

    public int Buy()
    {
        buyed = true;
        return price;
    }

    public void SetSelected(bool selected)
    {
        this.selected = selected;
    }
}
