/*
 * Slot button for an addon in the weapon view. Init must run before Load because it fetches the
 * sprite renderer. Load shows the addon's sprite: red when not bought, green when selected, white
 * otherwise. A press on a bought addon toggles its selection in this slot through WeaponShow.
 */
using UnityEngine;

public class AddonButton : MonoBehaviour
{
    protected WeaponShow manager;
    protected InventoryMenu.AddonInventory addon;
    protected SpriteRenderer spriteRenderer;
    protected int slot = -1;

    public void Init(WeaponShow manager, int slot)
    {
        this.manager = manager;
        this.slot = slot;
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
        // Presses on addons not yet bought are ignored.
        if (addon.buyed)
        {
            if (!addon.selected)
            {
                manager.SelectAddon(slot, addon);
            }
            else
            {
                manager.UnselectAddon(slot, addon);
            }
        }
    }
}
