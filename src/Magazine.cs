using UnityEngine;

[System.Serializable]
public class Magazine {

    public string name;
    public int capacity = 30;
    public Sprite image;
    public GameObject[] bullets;
    public bool infinite;
    protected int bulletCount;
    protected Weapon.WpnType wpnType;
    protected int cost;
	protected int ammoIndex = -1;

    public void Init(Weapon.WpnType wpnType, int ammoIndex, bool fill = false)
    {
        this.wpnType = wpnType;
		this.ammoIndex = ammoIndex;
        cost = GameManager.instance.GetActualSave().GetAmmoCost(wpnType, ammoIndex);
        if (fill)
        {
            Fill();
        }
    }

    public int GetCost()
    {
        return cost;
    }

    public void Fill(int ammount = 0)
    {
        if(ammount < 1)
        {
            ammount = capacity;
        }
        int totals = GetTotalBullets();
        if(totals < ammount) { ammount = totals; }
        if(bulletCount + ammount > capacity)
        {
            ammount = capacity - bulletCount;
        }
        if (!infinite)
        {
            GameManager.instance.SpendBullets(wpnType, ammoIndex, ammount);
        }
        bulletCount += ammount;
        if (bulletCount > capacity)
        {
            bulletCount = capacity;
        }
    }
    
    public bool isEmpty()
    {
        return bulletCount == 0;
    }

    public bool isFull()
    {
        return capacity == bulletCount;
    }

    public int GetBullets()
    {
        return bulletCount;
    }

    public int GetTotalBullets()
    {
        if (infinite) {//WE HAVE INFINITE BULLETS
            return 1000;
        }
        return GameManager.instance.GetAmmoCount(wpnType, ammoIndex);
    }

    public void ReturnToPool()
    {
		#if !STORE
		if(Application.loadedLevel < 16)
		{
	        Weapon w = GameManager.instance.GetActualSave().GetRawWeaponByIndex((int)wpnType);
	        Ammo a = w.GetAmmo()[ammoIndex];
	        GameManager.instance.GetActualSave().AddAmmo(wpnType,
	             a.GetAmmoType(), bulletCount);
	        bulletCount = 0;
		}
		#endif
    }

    public void Expend()
    {
        bulletCount--;
    }
}
