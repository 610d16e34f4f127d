/*
 * Shop entry for one ammo type. Load sets the type and its sprite. A press, unless the ShopMenu is
 * waiting for confirmation, asks it to show that ammo's info at this button's height.
 */
using UnityEngine;

public class AmmoShopButton : MonoBehaviour
{
    protected Ammo.AmmoType type;
    protected ShopMenu manager;
    protected SpriteRenderer spriteRenderer;

    public void Init(ShopMenu manager)
    {
        this.manager = manager;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Load(Ammo.AmmoType type, Sprite sprite)
    {
        this.type = type;
        spriteRenderer.sprite = sprite;
    }

    void OnMouseDown()
    {
        if (!manager.isWaitingConfirm())
        {
            manager.LoadAmmoInfo(type, transform.position.y);
        }
    }
}
