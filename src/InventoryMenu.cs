/*
 * Loadout screen whose weapon slots are backed by the current SaveGame. OnEnable binds each
 * WeaponShow to this menu with its index and loads it. The cycle and addon methods change the save
 * first, then reload that slot so the display follows the save. Update keeps exactly one of two
 * colliders on: this object's or the next button's. With an empty loadout, a tap therefore lands
 * here and plays a warning instead of advancing.
 */
using UnityEngine;
using System;

public class InventoryMenu : MonoBehaviour 
{	
	/// <summary>
	/// Pairs a weapon display object with the code SaveGame reports; Load matches on code to pick
	/// what to show.
	/// </summary>
	[System.Serializable]
	public class WeaponInventory
    {
        public GameObject weapon;
        public string code;
    }

    /// <summary>
    /// Addon data handed to a slot. sprite is not set by the constructor; Load fills it from
    /// addons, indexed by type.
    /// </summary>
    public class AddonInventory
    {
        public Addon.AddType type;
        public bool buyed;
        public bool selected;
        public float price;
        public string desc = string.Empty;
        public Sprite sprite;

        public AddonInventory(Addon.AddType type, bool buyed, bool selected, float price, string desc)
        {
            this.type = type;
            this.buyed = buyed;
            this.selected = selected;
            this.price = price;
            this.desc = desc;
        }
    }

    public WeaponShow[] slots;
    public WeaponInventory[] weapons;
    public Sprite[] addons;
    public AudioSource audioSource;
    public AudioClip cycleWeapons, equipAddon, unequipAddon;
    public EffectManager money;

    public GameObject next;

    public GameObject warningPopUp;
    public AudioClip wrongSound;

    /// <summary>
    /// disabled lets the next button through even with an empty loadout, and it mutes the warning
    /// click.
    /// </summary>
    public bool disabled;

    protected SaveGame saveGame;

	private void OnEnable()
	{
		saveGame = GameManager.instance.GetActualSave();
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].Init(this, i);
            Load(i);
        }
		money.Text = ToCashString(saveGame.GetMoney());
	}

	private void Update()
    {
        // Nothing in every slot is an empty loadout: this warning target is on and the next button
        // off; any weapon in a slot leaves the next button active and this warning target off.
        bool canGoNext = disabled || saveGame.GetSlotA() != (int)Weapon.WpnType.Nothing || saveGame.GetSlotB() != (int)Weapon.WpnType.Nothing || saveGame.GetSlotM() != (int)Weapon.WpnType.Nothing;
        // The check reads slots A, B and M from the save, not the slots array.
        GetComponent<BoxCollider2D>().enabled = !canGoNext;
        next.GetComponent<BoxCollider2D>().enabled = canGoNext;
    }

    /// <summary>
    /// Runs only while this collider is on, which means the loadout is empty. It plays wrongSound,
    /// switches on the warning's FadeOut children and particles, and switches off next's FadeIn
    /// children while replaying its text effects.
    /// </summary>
    void OnMouseDown()
    {
        if (disabled)
            return;
       
        audioSource.PlayOneShot(wrongSound, GameManager.instance.GetVolume());

        FadeOut[] fadeOuts = warningPopUp.GetComponentsInChildren<FadeOut>();
        foreach (FadeOut f in fadeOuts)
            f.On();

        ParticleSystem[] particles = warningPopUp.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particles)
            ps.Play();

        FadeIn[] fadeIns = next.GetComponentsInChildren<FadeIn>();
        foreach (FadeIn fi in fadeIns)
            fi.Off();

        EffectManager[] effects = next.GetComponentsInChildren<EffectManager>();
        foreach (EffectManager em in effects)
            em.PlayAnimation(0);
    }

    /// <summary>
    /// The same dot grouping as elsewhere: 25000 gives "$25.000".
    /// </summary>
    protected string ToCashString(int cash)
    {
       string t = cash.ToString();
       string val = string.Empty;
       int cont = 0;
       for (int i = t.Length - 1; i >= 0; i--)
       {
           if (cont > 0 && cont % 3 == 0)
               val = "." + val; 
           val = t[i] + val;
           cont++;
       }
       return "$" + val;
    }

    /// <summary>
    /// An empty slot is cleaned and nothing else happens. Otherwise the addon sprites are attached
    /// and the weapon display whose code matches is loaded; with no match, the slot keeps what it
    /// showed.
    /// </summary>
    public void Load(int index)
    {
        if (saveGame.GetWeaponBySlot(index) == Weapon.WpnType.Nothing)
        {
            slots[index].Clean();
            return;
        }

        string weaponName = saveGame.WeaponName(index);
        string weaponCode = saveGame.WeaponCode(index);
        AddonInventory[] adds = saveGame.WeaponAddons(index);
        for (int i = 0; i < adds.Length; i++)
        {
            // addons needs an entry for each Addon.AddType value cast to int.
            adds[i].sprite = addons[(int)adds[i].type];
        }

        foreach (WeaponInventory wpn in weapons)
        {
            // The first matching code wins.
            if (wpn.code == weaponCode)
            {
                slots[index].Load(weaponName, wpn.weapon, adds);
                break;
            }
        }
    }

    public void Back(int slot)
    {
    	audioSource.PlayOneShot(cycleWeapons, GameManager.instance.GetVolume(.5f));
        saveGame.WeaponBack(slot);
        Load(slot);
    }

    public void Next(int slot)
    {
    	audioSource.PlayOneShot(cycleWeapons, GameManager.instance.GetVolume(.5f));
        saveGame.WeaponNext(slot);
        Load(slot);
    }
    
    public void SelectAddon(int slot, AddonInventory addon)
    {
    	audioSource.PlayOneShot(equipAddon, GameManager.instance.GetVolume());
    	// The selection is stored for the weapon type now in the slot, then the slot reloads to
    	// show it.
    	saveGame.SelectedAddon(saveGame.GetWeaponBySlot(slot), addon.type, true);
    	Load(slot);
    }

    public void UnselectAddon(int slot, AddonInventory addon)
    {
    	audioSource.PlayOneShot(unequipAddon, GameManager.instance.GetVolume());
    	saveGame.SelectedAddon(saveGame.GetWeaponBySlot(slot), addon.type, false);
    	Load(slot);
    }
}
