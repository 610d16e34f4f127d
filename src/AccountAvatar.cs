/*
 * Shows the current account's avatar on this button and tints the parent frame by connectivity:
 * reddish with no internet, greenish when Google Play is connected, yellowish otherwise. Update
 * reloads the texture only when the current account name or its ID changes. A press plays the
 * touch sound, then either sets the target's active state directly or, when it would show the
 * target and the network is reachable, starts a login for the current account instead.
 */
using UnityEngine;

public class AccountAvatar : ShowButton
{
    public Texture defaultTexture;

    protected SpriteRenderer marco;
    protected Color perfect;
    protected Color notConnected;
    protected Color notInternet;
    protected string currentAccount = string.Empty;
    protected string currentID = string.Empty;

    void Start()
    {
        marco = transform.parent.GetComponent<SpriteRenderer>();
        perfect = new Color(0.75f, 1.0f, 0.75f);
        notConnected = new Color(0.75f, 0.75f, 0.5f);
        notInternet = new Color(1.0f, 0.75f, 0.75f);
    }

    void Update()
    {
        string account = GameManager.instance.GetCurrentAccount();
        string id = GameManager.instance.GetAccountID(account);

        // Comparing against the cached values avoids fetching the texture every frame. The empty
        // starting values force a load on the first frame unless both the account and its ID are
        // also empty.
        if (account != currentAccount || id != currentID)
        {
            Texture2D avatarTexture = GameManager.instance.GetAvatar(account);

            if (avatarTexture != null)
            {
                GetComponent<Renderer>().material.mainTexture = avatarTexture;
                GetComponent<Renderer>().material.SetColor("_TintColor", Color.white);
            }
            else
            {
                // Without an avatar picture the default texture is put back, so the previous
                // account's picture doesn't remain, and it is tinted with the account's color.
                GetComponent<Renderer>().material.mainTexture = defaultTexture;
                GetComponent<Renderer>().material.SetColor("_TintColor", GameManager.instance.GetColor(account));
            }

            currentAccount = account;
            currentID = id;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            marco.color = notInternet;
        }
        else
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            marco.color = perfect;
        }
        else
        {
            marco.color = notConnected;
        }
    }

    protected override void OnMouseDown()
    {
        if (manager)
        {
            manager.PlaySound(touchSound);
        }

        // An options value other than the three cases leaves enable at the target's current state.
        bool enable = target.activeSelf;

        switch (options)
        {
            case ShowOptions.Show: enable = true; break;
            case ShowOptions.Hide: enable = false; break;
            case ShowOptions.Switch: enable = !enable; break;
        }

        // Hiding always happens here at once. Showing is replaced by a Login call whenever the
        // internet is reachable, so in that case the target is not activated by this method.
        if (Application.internetReachability == NetworkReachability.NotReachable || !enable)
        {
            target.SetActive(enable);
        }
        else
        {
            GameManager.instance.Login(GameManager.instance.GetCurrentAccount());
        }
    }
}
