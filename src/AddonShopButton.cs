/*
 * Shop grid entry for an addon. Init binds the ShopMenu and renderer, and Load applies the red,
 * green or white ownership coloring. A press asks the menu to show the addon's details unless a
 * confirmation is pending.
 */
using UnityEngine;

public class AddonShopButton : MonoBehaviour
{
    protected ShopMenu manager;
    protected InventoryMenu.AddonInventory addon;
    protected SpriteRenderer spriteRenderer;

    public void Init(ShopMenu manager)
    {
        this.manager = manager;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Load(InventoryMenu.AddonInventory addon)
    {
        this.addon = addon;
        spriteRenderer.sprite = addon.sprite;

        if (!addon.buyed)
        {
            spriteRenderer.color = Color.red;
        }
        else
        if (addon.selected)
        {
            spriteRenderer.color = Color.green;
        }
        else
        {
            spriteRenderer.color = Color.white;
        }
    }

    void OnMouseDown()
    {
        if (!manager.isWaitingConfirm())
        {
            manager.ShowAddon(addon);
        }
    }

    public bool Compare(InventoryMenu.AddonInventory addon)
    {
        // Matches by addon type only, so entries of the same type compare equal whatever their
        // bought or selected state.
        return (this.addon.type == addon.type);
    }
}
