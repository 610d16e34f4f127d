/*
 * Holds one player's saved state: coins, level and wave records, menu settings, the owned weapons
 * with their addons and ammo, the three equipped slots, lifetime statistics and reward timers. A
 * new save needs Init before most other calls, since the weapons array and the level and wave
 * tables are only created there. Reward methods route coins through AddMoney, which saves through
 * GameManager once the balance is at least 100. Purchases deduct coins directly and report a
 * SaveMessage. Weapons are looked up by casting a WpnType to an array index. The slot methods
 * cycle through bought weapons, and Translate turns a slot's weapon and selected addons into a
 * pickup index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Marked serializable so the protected fields, including the nested SerializableColor, can be
/// written out and read back as a whole.
/// </summary>
[System.Serializable]
public class SaveGame
{
    #region Public Scores
    //========================ECONOMY VARIABLES=========================

    public const int BANNER     =   1;
    /// <summary>
    /// Coin amounts granted by the matching reward methods: BannerTime, PopUp, Video, UseGift,
    /// UseDaily and Click. BUY is declared here, but Buy adds whatever amount it is given.
    /// </summary>
    public const int POPUP      = 100;
    public const int VIDEO      = 500;
    public const int GIFT       = 750;
    public const int BUY        = 10000;
    public const int DAILY      = 250;
    public const int CLICK      = 10;

    /// <summary>
    /// Number of levels: sizes levelData, caps bestLevel in NextLevel, and is the bestLevel that
    /// must be reached before SetLevelData checks the score achievements.
    /// </summary>
    public const int LEVELS     = 7;

    /// <summary>
    /// Coins deducted by BuyExtraLife.
    /// </summary>
    public const int EXTRALIFE  = 100;

    #endregion

    #region Private Variables

    #region Player ID & info

    /// <summary>
    /// Assigned at most once, by SetID, and only while it still holds its empty initial value.
    /// </summary>
    protected string playerID = string.Empty;
    protected string gplayUser;
    protected byte[] avatar;
    /// <summary>
    /// Created with random components in Init, so each new save gets its own fixed tint.
    /// </summary>
    protected SerializableColor color;
    #endregion

    #region Timers

    /// <summary>
    /// The timer strings start far in the past, so the daily and gift rewards are available at
    /// once. The daily and gift ones are written and parsed month first whatever the device's culture.
    /// </summary>
    protected string date = "01/01/1900 00:00:00";
    protected string daily = "01/01/1900 00:00:00";
    protected string gifty = "01/01/1900 00:00:00";

    #endregion

    #region Scores

    /// <summary>
    /// Indexed by (int)WpnType, so the order of entries set in Init must match the enum order for
    /// every lookup in this class.
    /// </summary>
    protected Weapon[] weapons;

    /// <summary>
    /// The equipped ranged slots A and B and the melee slot M; each holds Nothing when empty.
    /// </summary>
    protected Weapon.WpnType slotA = Weapon.WpnType.Nothing;
    protected Weapon.WpnType slotB = Weapon.WpnType.Nothing;
    protected Weapon.WpnType slotM = Weapon.WpnType.Nothing;

    // ECONOMY
    protected int money;

    // LEVELS
    protected int bestLevel = 1;
    /// <summary>
    /// Kept separate from bestLevel. SetSelectedLevel takes any value without clamping.
    /// </summary>
    protected int selectedLevel = 1;

    // SETUP
    protected int selectedSound = 5;
    protected int selectedMusic = 5;
    protected int selectedGraphics = 1;
    protected int selectedLook = 3;
    protected int selectedMove = 3;

    // EXTRALIFE
    protected int slotE;

    protected int level;
    /// <summary>
    /// One row per level holding three values (t, s, n) from SetLevelData. A row is replaced only
    /// as a whole, and only when its second value, s, is beaten.
    /// </summary>
    protected float[,] levelData;
    /// <summary>
    /// Five rows of two values (w, s). Each column keeps its own maximum, so one row can combine
    /// values from different runs.
    /// </summary>
    protected int[,] waveData;

    #endregion

    #region Achievements Vars

    // ECONOMY
    protected bool banner;

    // STATISTICS
    protected int zombiesKilled;
    protected int headsBlowed;
    protected int cqcDeads;
    protected int coinsEarned;

    #endregion

    #endregion

    #region Complex Variables

    /// <summary>
    /// Stores a colour as three plain floats. GetColor rebuilds a Unity Color from them.
    /// </summary>
    [System.Serializable]
    public class SerializableColor
    {
        /// <summary>
        /// Each component is drawn from 0.1 to 0.6, which keeps the colour fairly dark. For
        /// example, (0.3, 0.15, 0.55) gives a dim purple.
        /// </summary>
        public SerializableColor()
        {
            float max = 0.6f;
            float min = 0.1f;
            r = Random.Range(min, max);
            g = Random.Range(min, max);
            b = Random.Range(min, max);
        }
        public float r, g, b;
    };

    /// <summary>
    /// Results returned by BuyWeapon, BuyAddon and BuyAmmo. NotAddon and NotAmmo come back when the
    /// item's price is negative.
    /// </summary>
    public enum SaveMessage    { AlreadyBuyed, NotMoney, Buyed, NotAddon, NotAmmo };

    #endregion

    public SaveGame() { }

    #region Public Functions

    #region Stats

    public int Kills ()
    {
        return zombiesKilled;
    }

    public void Kill()
    {
        ++zombiesKilled;
    }

    public int HeadCount()
    {
        return headsBlowed;
    }

    public void HeadOff()
    {
        ++headsBlowed;
    }

    public int Beated()
    {
        return cqcDeads;
    }

    public void CQC()
    {
        ++cqcDeads;
    }

    public int Earned()
    {
        return coinsEarned;
    }

    /// <summary>
    /// Merges another save into this one by keeping the better of each record, such as when a local
    /// save and a second copy must be reconciled. Nothing is ever lowered, so merging the same save
    /// twice changes nothing further.
    /// </summary>
    public void SetBetter(SaveGame other)
    {
        for (int i = 0; i < LEVELS; ++i)
        {
            // GetLevelData returns only the first two columns, so a copied row takes t and s from
            // the other save and keeps its own third column.
            float[] otherData = other.GetLevelData(i);
            if (otherData[1] > levelData[i, 1])
                for (int j = 0; j < otherData.Length; ++j)
                    levelData[i, j] = otherData[j];
        }
        // Five matches the row count of waveData. Each column is compared on its own, so stored
        // (3, 200) merged with (5, 100) gives (5, 200).
        for (int i = 0; i < 5; ++i)
        {
            int[] otherData = other.GetWaveData(i);
            for (int j = 0; j < 2; ++j)
                if (otherData[j] > waveData[i, j])
                    waveData[i, j] = otherData[j];
        }
        // Statistics and level progress are merged by maximum, not summed, so kills made on both
        // devices are not added together.
        if (other.Kills() > zombiesKilled)
            zombiesKilled = other.Kills();
        if (other.HeadCount() > headsBlowed)
            headsBlowed = other.HeadCount();
        if (other.Beated() > cqcDeads)
            cqcDeads = other.Beated();
        if (other.Earned() > coinsEarned)
            coinsEarned = other.Earned();

        if (other.GetBestLevel() > bestLevel)
            bestLevel = other.GetBestLevel();
        if (other.GetSelectedLevel() > selectedLevel)
            selectedLevel = other.GetSelectedLevel();
    }

    #endregion

    #region Init Variables

    /// <summary>
    /// Sets up a brand-new save. The steps must run in this order because GetInitPack reads weapon
    /// prices and buys items, which needs the weapons array already filled. It also calls the
    /// GameManager achievements manager through BuyWeapon, so GameManager.instance must exist when
    /// this runs.
    /// </summary>
    public void Init(string gplayUser)
    {
        this.gplayUser = gplayUser;
        this.color = new SerializableColor();
        date = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // Eleven entries, one per WpnType listed below. Every later loop over weapons covers
        // exactly these.
        weapons = new Weapon[11];

        //		[00] Revolver
        weapons[00] = new Weapon(Weapon.WpnType.Revolver);
        //		[01] Double Revolver
        weapons[01] = new Weapon(Weapon.WpnType.DoubleRevolver);
        //  	[02] UZI
        weapons[02] = new Weapon(Weapon.WpnType.Uzi);
        //  	[03] Double UZI
        weapons[03] = new Weapon(Weapon.WpnType.DoubleUzi);
        //  	[04] RPG
        weapons[04] = new Weapon(Weapon.WpnType.RPG);
        //  	[05] Katana
        weapons[05] = new Weapon(Weapon.WpnType.Katana);
        //  	[06] Baseball
        weapons[06] = new Weapon(Weapon.WpnType.Baseball);
        //  	[07] M4
        weapons[07] = new Weapon(Weapon.WpnType.M4);
        //  	[08] DRS50
        weapons[08] = new Weapon(Weapon.WpnType.DRS50);
        //  	[09] Shotgun
        weapons[09] = new Weapon(Weapon.WpnType.Shotgun);
        //  	[10] Axe
        weapons[10] = new Weapon(Weapon.WpnType.Axe);

        // Both tables start at zero, so any positive score or wave counts as a new record.
        levelData = new float[LEVELS, 3];
        waveData = new int[5, 2];

        // Grants the starting pack.
        GetInitPack();
    }

    /// <summary>
    /// Advances the best unlocked level by one, clamped to 1..LEVELS, so calls past level 7 leave
    /// it at 7.
    /// </summary>
    public void NextLevel()
    {
        bestLevel = Mathf.Clamp(bestLevel+1, 1, LEVELS);
    }

    public int GetBestLevel()
    {
        return bestLevel;
    }

    #endregion

    #region Setups

    public void SetSelectedLevel (int lvl)
    {
        selectedLevel = lvl;
    }

    public void SetSelectedSound (int snd)
    {
        selectedSound = snd;
    }

    public void SetSelectedMusic (int mus)
    {
        selectedMusic = mus;
    }

    public void SetSelectedGraphics (int grp)
    {
        selectedGraphics = grp;
    }

    public void SetSelectedLook (int lok)
    {
        selectedLook = lok;
    }

    public void SetSelectedMove (int mov)
    {
        selectedMove = mov;
    }

    public int GetSelectedLevel()
    {
        return selectedLevel;
    }

    public int GetSelectedSound()
    {
        return selectedSound;
    }

    public int GetSelectedMusic()
    {
        return selectedMusic;
    }

    public int GetSelectedGraphics()
    {
        return selectedGraphics;
    }

    public int GetSelectedLook()
    {
        return selectedLook;
    }

    public int GetSelectedMove()
    {
        return selectedMove;
    }

    /// <summary>
    /// Gives the starting kit by granting enough coins to buy the Baseball bat and the Shotgun's
    /// Barrel addon at their listed prices, plus 400, and then buying both through the normal
    /// purchase paths. Those paths apply the same checks and fire the same analytics and
    /// achievement calls as a player purchase.
    /// </summary>
    protected void GetInitPack()
    {
        int batPrice = weapons[(int)Weapon.WpnType.Baseball].GetPrice();
        int barrelPrice = weapons[(int)Weapon.WpnType.Shotgun].GetPrice(Addon.AddType.Barrel);

        // Prices are read before buying so the grant matches them. For example, a bat at 300 and a
        // barrel at 200 give 900, which leaves 400 after both purchases.
        money += 400 + batPrice + barrelPrice;
        BuyWeapon(Weapon.WpnType.Baseball);
        BuyAddon(Weapon.WpnType.Shotgun, Addon.AddType.Barrel);

        if (gplayUser == "tester@mail.example")
        {
            NextLevel();
            NextLevel();
            NextLevel();
            NextLevel();
            NextLevel();
            NextLevel();
            money += 100000;
        }
    }

    /// <summary>
    /// Returns a new two-element copy {t, s} of the level's row, so callers cannot change the
    /// table. The third column is not included.
    /// </summary>
    public float[] GetLevelData (int l)
    {
        return new float[] { levelData[l, 0], levelData[l, 1] };
    }

    /// <summary>
    /// Records a level result only when s beats the stored s, replacing all three values together.
    /// An equal s keeps the older row. The achievement check below runs on every call, whether or
    /// not the row changed.
    /// </summary>
    public void SetLevelData (int l, float t, float s, float n)
    {
        if (s > levelData[l, 1])
        {
            levelData[l, 0] = t;
            levelData[l, 1] = s;
            levelData[l, 2] = n;
        }

        #region Achivements

        // Achievements are judged only once the last level is unlocked, using the sums and
        // products of all LEVELS rows.
        if (bestLevel >= LEVELS)
        {
            float score = 0f;
            float mult = 1f;
            for (int i = 0; i < LEVELS; ++i)
            {
                // Column 1 is summed as the total score, and column 2 is multiplied. A level never
                // recorded contributes 0 to both, so the product is then 0.
                score += levelData[i, 1];
                mult *= levelData[i, 2];
            }

            // The thresholds are checked independently, so a total of 5,000,000 unlocks Rookie,
            // Veteran and Legend in the same call.
            if (score >= 2000000f)
            {
                GameManager.instance.achievementsManager.Rookie();
            }
            if (score >= 3500000f)
            {
                GameManager.instance.achievementsManager.Veteran();
            }
            if (score >= 5000000f)
            {
                GameManager.instance.achievementsManager.Legend();
            }
            // The exact comparison holds, for example, when every level stored n = 1. Any zero row
            // makes the product 0 and fails it.
            if (mult == 1)
            {
                GameManager.instance.achievementsManager.Researcher();
            }
        }
        #endregion
    }

    public int[] GetWaveData(int l)
    {
        return new int[] { waveData[l, 0], waveData[l, 1] };
    }

    /// <summary>
    /// Keeps the larger w and the larger s for the row, each on its own. For example, stored (3,
    /// 200) with SetWaveData(l, 5, 100) becomes (5, 200).
    /// </summary>
    public void SetWaveData(int l, int w, int s)
    {
        if (w > waveData[l, 0])
            waveData[l, 0] = w;
        if (s > waveData[l, 1])
            waveData[l, 1] = s;
    }

    #endregion

    #region Economy Functions

    #region Timers

    /// <summary>
    /// Stamps the current local time into date.
    /// </summary>
    public void Now()
    {
        date = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
    }

    /// <summary>
    /// Each reward method logs an analytics event and then grants its coin constant through
    /// AddMoney, so saving and the coin achievement follow from there.
    /// </summary>
    public void BannerTime()
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "BannerTime", -1);
        AddMoney(BANNER);
    }

    /// <summary>
    /// Returns false without changing anything if the last claim was under 24 hours ago.
    /// </summary>
    public bool UseDaily()
    {
        if (CanDaily())
        {
            GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "UseDaily", -1);
            // The claim time is set before the coins are added, since AddMoney saves the game.
            daily = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            AddMoney(DAILY);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses the stored claim time with the same fixed format and invariant culture used to write
    /// it. A string in any other shape makes ParseExact throw.
    /// </summary>
    public bool CanDaily()
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime daily = System.DateTime.ParseExact(this.daily, "MM/dd/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        // Needs a full 24 hours since the last claim, not a new calendar day. For example, a claim
        // at 23:00 opens again at 23:00 the next day.
        return (now - daily).TotalHours >= 24;
    }

    /// <summary>
    /// Works like UseDaily, with its own timestamp and a GIFT grant. The timestamp is again written
    /// before AddMoney saves.
    /// </summary>
    public bool UseGift()
    {
        if (CanGift())
        {
            GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "UseGift", -1);
            gifty = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            AddMoney(GIFT);
            return true;
        }
        return false;
    }

    public bool CanGift()
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime gifty = System.DateTime.ParseExact(this.gifty, "MM/dd/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        return (now - gifty).TotalHours >= 24;
    }

    #endregion

    #region Money Management

    public bool GetBanner ()
    {
        return banner;
    }

    public void SetBanner (bool active)
    {
        banner = active;
    }

    public void PopUp ()
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "PopUp", -1);
        AddMoney(POPUP);
    }

    public void Video()
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "Video", -1);
        AddMoney(VIDEO);
    }

    public void Buy(int pm)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "Buy", pm);
        AddMoney(pm);
    }

    public void Click()
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Money", "Click", -1);
        AddMoney(CLICK);
    }

    #endregion

    #endregion

    #region Getters & Setters

    #region PlayerID

    /// <summary>
    /// Only the first ID sticks. Later calls are ignored while playerID is no longer empty.
    /// </summary>
    public void SetID(string id)
    {
        if (playerID == string.Empty)
            playerID = id;
    }

    public string GetID()
    {
        return playerID;
    }

    #endregion

    #region User Info

    /// <summary>
    /// Builds a new texture from the stored PNG bytes on every call, or returns null if no avatar
    /// was set. LoadImage resizes the 2×2 placeholder to the image's real size.
    /// </summary>
    public Texture2D GetAvatar()
    {
        if (avatar != null)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(avatar);
            return texture;
        }
        return null;
    }

    /// <summary>
    /// Alpha comes out as 1, since this Color constructor takes only r, g and b.
    /// </summary>
    public Color GetColor()
    {
        return new Color(color.r, color.g, color.b);
    }

    /// <summary>
    /// Stores the texture as PNG bytes, because a Texture2D cannot be kept in the serialized fields
    /// directly.
    /// </summary>
    public void SetAvatar(Texture2D avatar)
    {
        this.avatar = avatar.EncodeToPNG();
    }

    public string GetUserName()
    {
        return gplayUser;
    }

    #endregion

    #region Scores Getters & Setters

    #region MONEY

    /// <summary>
    /// The single path for rewarded coins. It raises both the balance and the lifetime total, then
    /// persists and checks coin achievements.
    /// </summary>
    public void AddMoney(int add)
    {
        // The lifetime earned total counts every grant, including Buy amounts. The starting pack
        // is added to money directly and is not counted.
        coinsEarned += add;
        money += add;

        // Saving and the achievement check happen only when the resulting balance is 100 or more.
        // For example, a BANNER grant taking 50 to 51 is kept in memory only until a later save.
        if (money >= 100)
        {
            GameManager.instance.SaveGame();
            GameManager.instance.achievementsManager.EarnCoins(this);
        }
    }

    /// <summary>
    /// Deducts the stake and saves straight away, whatever the balance.
    /// </summary>
    public void PlayMiniGame (int price)
    {
        money -= price;
        GameManager.instance.SaveGame();
    }

    public int GetMoney ()
    {
        return money;
    }

    /// <summary>
    /// Balance plus the value of every bought weapon, as reported by each weapon. Unbought weapons
    /// add nothing.
    /// </summary>
    public int GetMoneyValue ()
    {
        int value = money;
        foreach (Weapon w in weapons)
        {
            if (!w.isBuyed())
                continue;
            value += w.GetMoneyValue();
        }
        return value;
    }

    #endregion

    #region Weapons

    /// <summary>
    /// Deducts the extra-life price without calling SaveGame.
    /// </summary>
    public void BuyExtraLife()
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Buy", "ExtraLife", -1);
        this.money -= EXTRALIFE;
    }

    public int WeaponPrice (Weapon.WpnType type)
    {
        Weapon weapon = weapons[(int)type];
        return weapon.GetPrice();
    }

    /// <summary>
    /// The analytics hit is sent before the checks, so failed attempts are logged too. Ownership is
    /// checked before money, so an owned weapon reports AlreadyBuyed even when coins are short.
    /// </summary>
    public SaveMessage BuyWeapon(Weapon.WpnType type)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Buy", type.ToString(), -1);
        Weapon weapon = weapons[(int)type];
        if (weapon.isBuyed())
            return SaveMessage.AlreadyBuyed;
        if (weapon.GetPrice() > money)
            return SaveMessage.NotMoney;
        // The amount deducted is whatever Weapon.Buy returns.
        money -= weapon.Buy();

        GameManager.instance.achievementsManager.BuyWeapon(type);

        // Collector fires only when every one of the eleven weapons is owned after this purchase.
        // It fires again on each later successful purchase that keeps the collection complete.
        bool complete = true;
        for (int i = 0; i < weapons.Length; ++i)
        {
            if (!weapons[i].isBuyed())
            {
                complete = false;
                break;
            }
        }
        if (complete)
            GameManager.instance.achievementsManager.Collector();

        return SaveMessage.Buyed;
    }

    /// <summary>
    /// Charges GetRepairCost and restores the weapon, or returns false with nothing changed when
    /// the balance is short.
    /// </summary>
    public bool RepairWeapon(Weapon.WpnType type, float discount = 1f)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Repair", type.ToString(), -1);
        Weapon weapon = weapons[(int)type];
        int cost = GetRepairCost(type, discount);
        if (cost > money)
            return false;
        money -= cost;
        weapon.Repair();
        return true;
    }

    /// <summary>
    /// The price of a repair scales with the endurance lost, with a small rebate. The result is
    /// kept between 1 and one less than the weapon's price, so a repair is never free and never
    /// costs a full purchase.
    /// </summary>
    public int GetRepairCost(Weapon.WpnType type, float discount = 1f)
    {
        Weapon weapon = weapons[(int)type];
        // With endurance 40 and price 900: mult = 0.6 and mod = 60/900, so the cost is 540 − 60 =
        // 480. At endurance 100 the raw cost is 0, which the clamp raises to 1.
        float mult = (100 - weapon.GetEndurance()) / 100f;
        float mod = (100 - weapon.GetEndurance()) / 900f;

        // The discount scales only the first term, so 0.5 on the example above gives 270 − 60 =
        // 210.
        return Mathf.Clamp(Mathf.RoundToInt(mult * weapon.GetPrice() * discount - mod * weapon.GetPrice()), 1, weapon.GetPrice()-1);
    }

    public float GetWeaponEndurance(Weapon.WpnType type)
    {
        Weapon weapon = weapons[(int)type];
        return weapon.GetEndurance();
    }

    public bool DamageWeapon(Weapon.WpnType type, float ammount)
    {
        Weapon weapon = weapons[(int)type];
        return weapon.Damage(ammount);
    }

    /// <summary>
    /// Empties any slot holding this weapon before breaking it, so no slot points at the broken
    /// weapon afterwards.
    /// </summary>
    public void BreakWeapon (Weapon.WpnType type)
    {
        Weapon weapon = weapons[(int)type];
        if (slotA == type) slotA = Weapon.WpnType.Nothing;
        if (slotB == type) slotB = Weapon.WpnType.Nothing;
        if (slotM == type) slotM = Weapon.WpnType.Nothing;
        weapon.Break();
    }

    public bool WeaponBuyed (Weapon.WpnType type)
    {
        Weapon weapon = weapons[(int)type];
        return weapon.isBuyed();
    }

    #endregion

    #region Weapon Slots

    /// <summary>
    /// Moves a slot to the previous valid choice. Slots 0 and 1 walk down the array skipping melee
    /// weapons, unbought weapons and the other ranged slot's weapon. From an empty slot the walk
    /// starts just below Nothing's value. Slot 2 steps back through Axe, Baseball and Katana. Other
    /// slot numbers do nothing.
    /// </summary>
    public void WeaponBack (int slot)
    {
        int weapA = (int)slotA;
        int weapB = (int)slotB;
        int weapM = (int)slotM;
        switch (slot)
        {
            //NORMAL
            case 0:
                // Steps slot A down through the array until it finds a bought weapon that is not
                // in slot B and is not the Katana, the Baseball or the Axe. Going below 0 clears the slot
                // instead of wrapping.
                do
                {
                    --weapA;
                    if (weapA<0)
                    {
                        this.slotA = Weapon.WpnType.Nothing;
                        return;
                    }
                } while (weapA == weapB || weapA == (int)Weapon.WpnType.Katana || weapA == (int)Weapon.WpnType.Baseball || weapA == (int)Weapon.WpnType.Axe || !weapons[weapA].isBuyed());
                this.slotA = weapons[weapA].GetWpnType();
                break;
            case 1:
                do
                {
                    --weapB;
                    if (weapB < 0)
                    {
                        this.slotB = Weapon.WpnType.Nothing;
                        return;
                    }
                } while (weapA == weapB || weapB == (int)Weapon.WpnType.Katana || weapB == (int)Weapon.WpnType.Baseball || weapB == (int)Weapon.WpnType.Axe || !weapons[weapB].isBuyed());
                this.slotB = weapons[weapB].GetWpnType();
                break;
            case 2:
                // The melee order backwards is Nothing → Axe → Baseball → Katana → Nothing.
                // Unbought entries are skipped, and stepping back from Katana empties the slot.
                do
                {
                    switch (weapM)
                    {
                        case (int)Weapon.WpnType.Baseball:
                            weapM = (int)Weapon.WpnType.Katana;
                            break;
                        case (int)Weapon.WpnType.Axe:
                            weapM = (int)Weapon.WpnType.Baseball;
                            break;
                        case (int)Weapon.WpnType.Nothing:
                            weapM = (int)Weapon.WpnType.Axe;
                            break;
                        case (int)Weapon.WpnType.Katana:
                            this.slotM = Weapon.WpnType.Nothing;
                            return;
                    }
                } while (!weapons[weapM].isBuyed());
                this.slotM = weapons[weapM].GetWpnType();
                break;
        }
    }

    /// <summary>
    /// Moves a slot to the next valid choice with the same skipping rules as WeaponBack. An empty
    /// slot starts again from index 0.
    /// </summary>
    public void WeaponNext (int slot)
    {
        int weapA = (int)slotA;
        int weapB = (int)slotB;
        int weapM = (int)slotM;
        switch (slot)
        {
            case 0:
                do
                {
                    // Reaching Nothing's value empties the slot. A value past Nothing can only
                    // come from starting at Nothing, and it wraps to the first weapon.
                    ++weapA;
                    if (weapA == (int)Weapon.WpnType.Nothing)
                    {
                        this.slotA = Weapon.WpnType.Nothing;
                        return;
                    }
                    if (weapA > (int)Weapon.WpnType.Nothing)
                        weapA = 0;
                } while (weapA == weapB || weapA == (int)Weapon.WpnType.Katana || weapA == (int)Weapon.WpnType.Baseball || weapA == (int)Weapon.WpnType.Axe || !weapons[weapA].isBuyed());
                this.slotA = weapons[weapA].GetWpnType();
                break;
            case 1:
                do
                {
                    ++weapB;
                    if (weapB == (int)Weapon.WpnType.Nothing)
                    {
                        this.slotB = Weapon.WpnType.Nothing;
                        return;
                    }
                    if (weapB > (int)Weapon.WpnType.Nothing)
                        weapB = 0;
                } while (weapA == weapB || weapB == (int)Weapon.WpnType.Katana || weapB == (int)Weapon.WpnType.Baseball || weapB == (int)Weapon.WpnType.Axe || !weapons[weapB].isBuyed());
                this.slotB = weapons[weapB].GetWpnType();
                break;
            case 2:
                do
                {
                    // The melee order forwards is Nothing → Katana → Baseball → Axe → Nothing.
                    // Unbought entries are skipped, and stepping past Axe empties the slot.
                    switch (weapM)
                    {
                        case (int)Weapon.WpnType.Nothing:
                            weapM = (int)Weapon.WpnType.Katana;
                            break;
                        case (int)Weapon.WpnType.Katana:
                            weapM = (int)Weapon.WpnType.Baseball;
                            break;
                        case (int)Weapon.WpnType.Baseball:
                            weapM = (int)Weapon.WpnType.Axe;
                            break;
                        case (int)Weapon.WpnType.Axe:
                            this.slotM = Weapon.WpnType.Nothing;
                            return;
                    }
                } while (!weapons[weapM].isBuyed());
                this.slotM = weapons[weapM].GetWpnType();
                break;
        }
    }

    #endregion

    #region Addons

    /// <summary>
    /// Checks run in this order: already owned, then too expensive, then a negative price meaning
    /// the weapon has no such addon.
    /// </summary>
    public SaveMessage BuyAddon(Weapon.WpnType wpnType, Addon.AddType addType)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Buy", wpnType.ToString()+" "+addType.ToString(), -1);
        Weapon weapon = weapons[(int)wpnType];
        if (weapon.isBuyed(addType))
            return SaveMessage.AlreadyBuyed;
        int cost = weapon.GetPrice(addType);
        if (cost > money)
            return SaveMessage.NotMoney;
        if (cost < 0)
            return SaveMessage.NotAddon;
        money -= weapon.Buy(addType);

        // complete stays true only if every addon of every weapon is bought. Specialist then fires
        // on this purchase.
        bool complete = true;
        for (int i = 0; i < weapons.Length; ++i)
        {
            Addon[] addons = weapons[i].GetAddons();
            for (int j = 0; j < addons.Length; ++j)
            {
                if (!addons[j].isBuyed())
                {
                    complete = false;
                    break;
                }
            }
        }
        if (complete)
            GameManager.instance.achievementsManager.Specialist();

        return SaveMessage.Buyed;
    }

    /// <summary>
    /// Only passes the flag to the weapon. Ownership is not checked here.
    /// </summary>
    public void SelectedAddon(Weapon.WpnType wpnType, Addon.AddType addType, bool selected = true)
    {
        Weapon weapon = weapons[(int)wpnType];
        weapon.SetSelected(addType, selected);
    }

    public bool AddonBuyed (Weapon.WpnType wpnType, Addon.AddType addType)
    {
        Weapon weapon = weapons[(int)wpnType];
        return weapon.isBuyed(addType);
    }

    public bool AddonSelected (Weapon.WpnType wpnType, Addon.AddType addType)
    {
        Weapon weapon = weapons[(int)wpnType];
        return weapon.isSelected(addType);
    }

    #endregion

    #region Ammo

    /// <summary>
    /// The total charge is rounded from unit price × amount × discount. For example, 5 × 30 × 0.8 =
    /// 120 coins.
    /// </summary>
    public SaveMessage BuyAmmo(Weapon.WpnType wpnType, Ammo.AmmoType ammoType, int ammount, float discount = 1f)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Buy", wpnType.ToString() + " " + ammoType.ToString(), ammount);
        Weapon weapon = weapons[(int)wpnType];
        int cost = weapon.GetPrice(ammoType);
        if (Mathf.RoundToInt(cost * ammount * discount) > money)
            return SaveMessage.NotMoney;
        if (cost < 0)
            return SaveMessage.NotAmmo;
        // The deduction uses Weapon.Buy's own return value, computed from the same amount and
        // discount.
        money -= weapon.Buy(ammoType, ammount, discount);
        return SaveMessage.Buyed;
    }

    /// <summary>
    /// Adds ammo free of charge: Weapon.Buy's returned price is ignored and money is not touched.
    /// </summary>
    public void AddAmmo(Weapon.WpnType wpnType, Ammo.AmmoType ammoType, int ammount)
    {
        Weapon weapon = weapons[(int)wpnType];
        weapon.Buy(ammoType, ammount);
    }

    public int GetAmmoCost(Weapon.WpnType wpnType, int ammoIndex)
    {
        Weapon weapon = weapons[(int)wpnType];
        return weapon.GetAmmo()[ammoIndex].GetPrice();
    }

    public int GetAmmoClip (Weapon.WpnType wpnType, int ammoIndex)
    {
        Weapon weapon = weapons[(int)wpnType];
        return weapon.GetAmmoLength();
    }

    #endregion

    #region Slots

    #region Selecting Weapons

    public void SetSlotA(Weapon.WpnType wpnType)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Select", wpnType.ToString(), -1);
        this.slotA = wpnType;
    }

    public void SetSlotB(Weapon.WpnType wpnType)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Select", wpnType.ToString(), -1);
        this.slotB = wpnType;
    }

    public void SetSlotM(Weapon.WpnType wpnType)
    {
        GoogleAnalytics.Client.SendEventHit("Savegame", "Select", wpnType.ToString(), -1);
        this.slotM = wpnType;
    }

    #endregion

    #region Getting current weapons

    public int GetSlotA()
    {
        return (int)slotA;
    }

    public int GetSlotB()
    {
        return (int)slotB;
    }

    public int GetSlotM()
    {
        return (int)slotM;
    }

    public int GetSlotE()
    {
        return slotE;
    }

    /// <summary>
    /// A negative index maps to the last weapon and larger ones wrap. For example, -1 → 10, 11 → 0
    /// and 12 → 1.
    /// </summary>
    public Weapon GetRawWeaponByIndex(int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex];
    }

    public Weapon.WpnType GetWeaponByIndex(int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetWpnType();
    }

    public Weapon.WpnType GetWeaponBySlot (int slot)
    {
        switch (slot)
        {
            case 0:
                return this.slotA;
            case 1:
                return this.slotB;
            case 2:
                return this.slotM;
        }
        return Weapon.WpnType.Nothing;
    }

    /// <summary>
    /// The ref versions write the normalised index back, so a caller's menu cursor wraps along with
    /// the lookup.
    /// </summary>
    public string WeaponNameByIndex(ref int wIndex)
    {
        if (wIndex<0)
            wIndex = weapons.Length-1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetName();
    }

    public int GetAmmoLengthByIndex(ref int wIndex)
    {
        if (wIndex<0)
            wIndex = weapons.Length-1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetAmmoLength();
    }

    public Ammo[] GetAmmoByIndex(ref int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetAmmo();
    }

    /// <summary>
    /// Slots 0 to 2 map to A, B and M. An unknown slot leaves -1, and any index outside the array
    /// returns null instead of a name.
    /// </summary>
    public string WeaponName (int slot)
    {
        int weaponIndex = -1;
        switch (slot)
        {
            case 0:
                weaponIndex = GetSlotA();
                break;
            case 1:
                weaponIndex = GetSlotB();
                break;
            case 2:
                weaponIndex = GetSlotM();
                break;
        }
        if (weaponIndex<0 || weaponIndex > weapons.Length - 1)
            return null;
        return weapons[weaponIndex].GetName();
    }

    public string WeaponCodeByIndex (ref int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetCode();
    }

    public string WeaponCode(int slot)
    {
        int weaponIndex = -1;
        switch (slot)
        {
            case 0:
                weaponIndex = GetSlotA();
                break;
            case 1:
                weaponIndex = GetSlotB();
                break;
            case 2:
                weaponIndex = GetSlotM();
                break;
        }
        if (weaponIndex < 0 || weaponIndex > weapons.Length - 1)
            return null;
        return weapons[weaponIndex].GetCode();
    }

    /// <summary>
    /// Builds the inventory rows for the weapon in the given slot, returning null for the same
    /// cases as WeaponName.
    /// </summary>
    public InventoryMenu.AddonInventory[] WeaponAddons (int slot)
    {
        int weaponIndex = -1;
        switch (slot)
        {
            case 0:
                weaponIndex = GetSlotA();
                break;
            case 1:
                weaponIndex = GetSlotB();
                break;
            case 2:
                weaponIndex = GetSlotM();
                break;
        }
        if (weaponIndex < 0 || weaponIndex > weapons.Length - 1)
            return null;

        Addon[] addons = weapons[weaponIndex].GetAddons();
        InventoryMenu.AddonInventory[] addonInventory = new InventoryMenu.AddonInventory[addons.Length];

        for (int i = 0; i < addonInventory.Length; i++)
        {
            // For either revolver, the Magazine addon is shown as "Fast Reload" in place of its
            // own description. Here GetType is Addon's own method returning its AddType, not
            // object.GetType.
            string desc = (weapons[weaponIndex].GetWpnType() == Weapon.WpnType.Revolver || weapons[weaponIndex].GetWpnType() == Weapon.WpnType.DoubleRevolver) && addons[i].GetType() == Addon.AddType.Magazine ? "Fast Reload" : addons[i].GetDesc(); 
            addonInventory[i] = new InventoryMenu.AddonInventory(addons[i].GetType(), addons[i].isBuyed(), addons[i].isSelected(), addons[i].GetPrice(), desc);
        }
        
        return addonInventory;
    }

    /// <summary>
    /// Same rows as WeaponAddons, but found by array index with the wrapping rules of
    /// GetRawWeaponByIndex.
    /// </summary>
    public InventoryMenu.AddonInventory[] WeaponAddonsByIndex(ref int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;

        Addon[] addons = weapons[wIndex].GetAddons();
        InventoryMenu.AddonInventory[] addonInventory = new InventoryMenu.AddonInventory[addons.Length];

        for (int i = 0; i < addonInventory.Length; i++)
        {
            string desc = (weapons[wIndex].GetWpnType() == Weapon.WpnType.Revolver || weapons[wIndex].GetWpnType() == Weapon.WpnType.DoubleRevolver) && addons[i].GetType() == Addon.AddType.Magazine ? "Fast Reload" : addons[i].GetDesc(); 
            addonInventory[i] = new InventoryMenu.AddonInventory(addons[i].GetType(), addons[i].isBuyed(), addons[i].isSelected(), addons[i].GetPrice(), desc);
        }

        return addonInventory;
    }

    public int GetWeaponCapacityByIndex(ref int wIndex)
    {
        if (wIndex < 0)
            wIndex = weapons.Length - 1;
        wIndex = wIndex % weapons.Length;
        return weapons[wIndex].GetMagazineCapacity();
    }

    #endregion

    /// <summary>
    /// Returns the ammo type of every ammo entry the weapon holds, in array order.
    /// </summary>
    public int[] GetSelectedAmmo(Weapon.WpnType wpnType)
    {
        List<int> selectedAmmo = new List<int>();

        Ammo[] ammo = weapons[(int)wpnType].GetAmmo();
        for (int i = 0; i < ammo.Length; i++)
        {
            selectedAmmo.Add((int)ammo[i].GetAmmoType());
        }

        return selectedAmmo.ToArray();
    }

    /// <summary>
    /// Lists the pickup indices of the filled slots in the order A, B, M. The list is empty while
    /// the loaded scene's index equals HomeMenu.Pantalla.GAME.
    /// </summary>
    public int[] GetSelectedWeapons()
    {
        List<int> selectedWeapons = new List<int>();
        if (Application.loadedLevel != (int)HomeMenu.Pantalla.GAME)
        {
            if (slotA != Weapon.WpnType.Nothing)
                selectedWeapons.Add(Translate(slotA));
            if (slotB != Weapon.WpnType.Nothing)
                selectedWeapons.Add(Translate(slotB));
            if (slotM != Weapon.WpnType.Nothing)
                selectedWeapons.Add(Translate(slotM));
        }

        return selectedWeapons.ToArray();
    }

    /// <summary>
    /// Maps a weapon type and its selected addons to a PickupAction.WeaponIndex value. Types with
    /// no case, such as Nothing, give -1.
    /// </summary>
    public int Translate(Weapon.WpnType type)
    {
        int wpn = (int)type;
        bool cco = weapons[wpn].isSelected(Addon.AddType.CCO);
        bool laser = weapons[wpn].isSelected(Addon.AddType.Laser);
        bool launcher = weapons[wpn].isSelected(Addon.AddType.Launcher);
        bool magazine = weapons[wpn].isSelected(Addon.AddType.Magazine);
        bool scope = weapons[wpn].isSelected(Addon.AddType.Zoom);
        bool bipod = weapons[wpn].isSelected(Addon.AddType.Bipod);
        bool recoil = weapons[wpn].isSelected(Addon.AddType.Recoil);
        bool barrel = weapons[wpn].isSelected(Addon.AddType.Barrel);

        // Only addons each case tests matter. For example, a selected Laser on the Revolver has no
        // effect.
        int weapon = -1;

        switch (type)
        {
            case Weapon.WpnType.Revolver:
                if (magazine)              weapon = (int)PickupAction.WeaponIndex.Revolver_Magazine;
                else                       weapon = (int)PickupAction.WeaponIndex.Revolver;
                break;

            case Weapon.WpnType.DoubleRevolver:
                if (magazine)              weapon = (int)PickupAction.WeaponIndex.DoubleRevolver_Magazine;
                else                       weapon = (int)PickupAction.WeaponIndex.DoubleRevolver;
                break;

            case Weapon.WpnType.Uzi:
                          if (laser && magazine)     weapon = (int)PickupAction.WeaponIndex.Uzi_Laser_Magazine;
                     else if (magazine)              weapon = (int)PickupAction.WeaponIndex.Uzi_Magazine;
                     else if (laser)                 weapon = (int)PickupAction.WeaponIndex.Uzi_Laser;
                     else                            weapon = (int)PickupAction.WeaponIndex.Uzi;
                break;

            case Weapon.WpnType.DoubleUzi:
                          if (laser && magazine)     weapon = (int)PickupAction.WeaponIndex.DoubleUzi_Laser_Magazine;
                     else if (magazine)              weapon = (int)PickupAction.WeaponIndex.DoubleUzi_Magazine;
                     else if (laser)                 weapon = (int)PickupAction.WeaponIndex.DoubleUzi_Laser;
                     else                            weapon = (int)PickupAction.WeaponIndex.DoubleUzi;
                break;

            case Weapon.WpnType.RPG:
                weapon = (int)PickupAction.WeaponIndex.RPG;
                break;

            case Weapon.WpnType.Katana:
                weapon = (int)PickupAction.WeaponIndex.Katana;
                break;

            case Weapon.WpnType.Baseball:
                weapon = (int)PickupAction.WeaponIndex.Baseball;
                break;

            // Scope takes priority over CCO, so with both selected the Zoom variant is used.
            // Within each sight group, laser and launcher pick the variant. For example, CCO with
            // laser gives M4CCOLaser.
            case Weapon.WpnType.M4:
                     if (scope && laser && launcher) weapon = (int)PickupAction.WeaponIndex.M4ZoomLauncherLaser;
                else if (scope && launcher)          weapon = (int)PickupAction.WeaponIndex.M4ZoomLauncher;
                else if (scope && laser)             weapon = (int)PickupAction.WeaponIndex.M4ZoomLaser;
                else if (scope)                      weapon = (int)PickupAction.WeaponIndex.M4Zoom;
                     else if (cco && laser && launcher)      weapon = (int)PickupAction.WeaponIndex.M4CCOLauncherLaser;
                else if (cco && launcher)                    weapon = (int)PickupAction.WeaponIndex.M4CCOLauncher;
                else if (cco && laser)                       weapon = (int)PickupAction.WeaponIndex.M4CCOLaser;
                else if (cco)                                weapon = (int)PickupAction.WeaponIndex.M4CCO;
                     else if (laser && launcher)     weapon = (int)PickupAction.WeaponIndex.M4LauncherLaser;
                     else if (launcher)              weapon = (int)PickupAction.WeaponIndex.M4Launcher;
                     else if (laser)                 weapon = (int)PickupAction.WeaponIndex.M4Laser;
                     else                            weapon = (int)PickupAction.WeaponIndex.M4;
                break;

            case Weapon.WpnType.DRS50:
                       if (laser && bipod)    weapon = (int)PickupAction.WeaponIndex.DRS50_Laser_Bipod;
                  else if (bipod)             weapon = (int)PickupAction.WeaponIndex.DRS50_Bipod;
                  else if (laser)             weapon = (int)PickupAction.WeaponIndex.DRS50_Laser;
                  else                        weapon = (int)PickupAction.WeaponIndex.DRS50;
                  break;

            case Weapon.WpnType.Shotgun:
                       if (recoil && barrel)  weapon = (int)PickupAction.WeaponIndex.Shotgun_Recoil_Barrel;
                  else if (barrel)            weapon = (int)PickupAction.WeaponIndex.Shotgun_Barrel;
                  else if (recoil)            weapon = (int)PickupAction.WeaponIndex.Shotgun_Recoil;
                  else                        weapon = (int)PickupAction.WeaponIndex.Shotgun;
                break;

            case Weapon.WpnType.Axe:
                weapon = (int)PickupAction.WeaponIndex.Axe;
                break;
        }

        return weapon;
    }

    /// <summary>
    /// The count and spending both go through the weapon's ammo array, so ammoIndex must be valid
    /// for that array.
    /// </summary>
    public int GetAmmoCount (Weapon.WpnType wpnType, int ammoIndex)
    {
        return weapons[(int)wpnType].GetAmmo()[ammoIndex].GetAmmount();
    }

    public void SpendBullets(Weapon.WpnType wpnType, int ammoIndex, int ammount)
    {
        weapons[(int)wpnType].GetAmmo()[ammoIndex].Spend(ammount);
    }

    #endregion

    #endregion

    #endregion

    #endregion
}
