/*
 * One row in a scrolling account list. SetAccount binds the row to a ShowAccounts manager and a
 * user name, highlights it when that user is the GameManager's current account, and fills in the
 * name and avatar. Move offsets the row vertically from where it stood at bind time. A press that
 * ends close to where it began counts as a tap and selects this user.
 */
using UnityEngine;

public class Account : MonoBehaviour
{
    public Renderer avatar;
    public SpriteRenderer normal;
    public SpriteRenderer selected;
    public EffectManager text;

    protected string user;
    protected ShowAccounts manager;
    protected int touchId;
    protected Vector3 touchPosition;
    protected Vector3 localPosition;

    public void SetAccount(ShowAccounts manager, string user)
    {
        this.manager = manager;
        this.user = user;

        // Captured once so Move offsets from a fixed base instead of adding up scrolls, which
        // means SetAccount must run before Move.
        localPosition = transform.localPosition;

        normal.enabled = (user != GameManager.instance.GetCurrentAccount());
        selected.enabled = (user == GameManager.instance.GetCurrentAccount());

        // Names longer than 30 characters keep their first 27 characters plus "...", so a
        // 40-character name is shown as 30 characters.
        if (user.Length > 30)
        {
            text.Text = user.Remove(27, user.Length - 27) + "...";
        }
        else
        {
            text.Text = user;
        }

        Texture2D avatarTexture = GameManager.instance.GetAvatar(user);

        if (avatarTexture != null)
        {
            avatar.material.mainTexture = avatarTexture;
            avatar.material.SetColor("_TintColor", Color.white);
        }
        else
        {
            avatar.material.SetColor("_TintColor", GameManager.instance.GetColor(user));
        }
    }

    public void Move(float scroll)
    {
        transform.localPosition = localPosition + (Vector3.up * scroll);
    }

    void OnMouseDown()
    {
        touchPosition = Input.mousePosition;
    }

    void OnMouseUp()
    {
        // Travel is measured as a fraction of screen height. On a 1080-pixel screen, anything
        // under 108 pixels counts as a tap, so drags used for scrolling don't select.
        float dist = (touchPosition - Input.mousePosition).magnitude / Screen.height;

        if (dist < 0.1f)
        {
            manager.SelectAndHide(user);
        }
    }
}
