/*
 * Detail panel for one addon in the shop. Start finds the ShopMenu and hides the panel. Load fills
 * in the name, description and action label, shows the price only for unbought addons, and moves
 * the panel to the given height. A press on the visible panel, when the menu isn't waiting for
 * confirmation, buys, adds or removes the addon according to its state.
 */
using UnityEngine;

public class AddonShopInfo : MonoBehaviour
{
    public GameObject text;
    public EffectManager nombre;
    public EffectManager coste;
    public EffectManager descripcion;
    public EffectManager comprar;

    protected SpriteRenderer spriteRenderer;
    protected InventoryMenu.AddonInventory addon;
    protected ShopMenu manager;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        manager = FindObjectOfType<ShopMenu>();
        Clear();
    }

    public void Clear()
    {
        text.SetActive(false);
        spriteRenderer.enabled = false;
    }

    public void Load(InventoryMenu.AddonInventory addon, float y)
    {
        this.addon = addon;
        text.SetActive(true);
        spriteRenderer.enabled = true;
        nombre.Text = addon.type.ToString();
        descripcion.Text = addon.desc.ToString();
        // The price renderer is hidden for owned addons, so stale price text from an earlier Load
        // is not visible.
        coste.GetComponent<Renderer>().enabled = !addon.buyed;
        
        if (addon.buyed)
        {
            if (!addon.selected)
            {
                comprar.Text = "Add";
            }
            else
            {
                comprar.Text = "Out";
            }
        }
        else
        {
            comprar.Text = "Buy";
            string costeText = addon.price.ToString();

            // Left-pads the price with zeros to four digits: 75 becomes "0075" and is shown as "$
            // 0075". Prices of four or more digits are left as they are.
            for (int i = costeText.Length; i < 4; i++)
            {
                costeText = "0" + costeText;
            }

            coste.Text = "$ " + costeText;
        }

        Vector3 pos = transform.position;
        pos.y = y;
        transform.position = pos;
    }

    void OnMouseDown()
    {
        // The renderer's enabled flag doubles as the panel's visibility, so presses after Clear do
        // nothing.
        if (spriteRenderer.enabled && !manager.isWaitingConfirm())
        {
            if (!addon.buyed)
            {
                manager.BuyAddon(addon);
            }
            else
            if(!addon.selected)
            {
                manager.SelectAddon(addon);
            }
            else
            {
                manager.UnselectAddon(addon);
            }
        }
    }
}
