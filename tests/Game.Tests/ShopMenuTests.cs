/*
 * Drives the weapon shop in the menu scene by tapping its buttons by child path, then checks the
 * save in memory, the shop's texts and the save written to PlayerPrefs. Load must run first: it
 * sets the shop field that Tap and every assertion read.
 */
using UnityEngine;
using Xunit;

// The weapon shop run from its buttons, on a new save ($400) that opens on the Revolver ($300).
public class ShopMenuTests : EngineTest
{
	ShopMenu shop;

	/// <summary>
	/// The optional action edits the save inside the load callback, before the shop is fetched, so
	/// extra money or weapon damage is already there when the shop first reads the save.
	/// </summary>
	void Load(System.Action<SaveGame> before = null)
	{
		MenuScene.Load(m =>
		{
			if (before != null) before(Save());
			shop = MenuScene.Shop(m);
		});
	}

	/// <summary>
	/// The path is relative to the shop's transform, so "Confirm/Ok" is the Ok child under Confirm.
	/// </summary>
	void Tap(string path)
	{
		MenuScene.Tap(shop.transform.Find(path));
	}

	[Fact]
	public void AWeaponIsBoughtOnlyOnConfirmAndTheCancelledOneCostsNothing()
	{
		Load();
		Tap("BuyWeapon");
		Assert.True(shop.confirmWindow.activeSelf);
		Tap("Confirm/Cancel");
		Assert.False(shop.confirmWindow.activeSelf);
		Assert.False(Save().WeaponBuyed(Weapon.WpnType.Revolver));

		Tap("BuyWeapon");
		Tap("Confirm/Ok");
		Assert.True(Save().WeaponBuyed(Weapon.WpnType.Revolver));
		// The Revolver's $300 taken from the starting $400 leaves $100.
		Assert.Equal("$100", shop.cashText.Text);
		Assert.False(shop.buyWeapon.GetComponent<SpriteRenderer>().enabled);
		// Reading the stored string back checks that the purchase reached PlayerPrefs, not only
		// the save in memory.
		Assert.True(Utils.Load<SavedGames>(PlayerPrefs.GetString(SavedGames.SAVE_NAME)).GetSavedGame().WeaponBuyed(Weapon.WpnType.Revolver));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ShortOfMoneyNoConfirmOpensAndWhileOneIsOpenTheRacksTakeNoTouch()
	{
		Load();
		Tap("NextWeapon");
		Assert.Equal("Double Revolver", shop.weaponText.Text);
		Tap("BuyWeapon");
		Assert.False(shop.confirmWindow.activeSelf);

		Tap("BackWeapon");
		Tap("BuyWeapon");
		// The Revolver's confirm is still open here, so this rack tap is ignored: its buy panel
		// stays hidden and no money moves.
		Tap("Ammo0");
		Assert.False(shop.ammoInfo.buy.activeSelf);
		Assert.Equal(400, Save().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnAddonIsBoughtOnConfirmThenEquippedAndTakenOffFromItsPanel()
	{
		// Adding 10000 to the starting 400 gives the 10400 used below.
		Load(save => save.Buy(10000));
		Tap("Addon0");
		Assert.Equal("Magazine", shop.info.nombre.Text);
		Assert.Equal("$ 0500", shop.info.coste.Text);

		Tap("AddonInfo");
		Tap("Confirm/Ok");
		Assert.True(Save().AddonBuyed(Weapon.WpnType.Revolver, Addon.AddType.Magazine));
		Assert.Equal(10400 - 500, Save().GetMoney());
		Assert.Equal("Add", shop.info.comprar.Text);

		// Further taps on the same panel equip and unequip the bought addon, flipping its text
		// between Out and Add.
		Tap("AddonInfo");
		Assert.True(Save().AddonSelected(Weapon.WpnType.Revolver, Addon.AddType.Magazine));
		Assert.Equal("Out", shop.info.comprar.Text);
		Tap("AddonInfo");
		Assert.False(Save().AddonSelected(Weapon.WpnType.Revolver, Addon.AddType.Magazine));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnAmmoRackSellsAMagazineOfItsKind()
	{
		Load();
		Tap("Ammo2");
		Assert.Equal("Fire", shop.ammoInfo.nombre.Text);
		Assert.Equal("x6", shop.ammoInfo.magazine.Text);
		Tap("AmmoInfo");
		Assert.Equal(6, Save().GetAmmoCount(Weapon.WpnType.Revolver, 2));
		// Six rounds at $6 each cost $36, leaving $364.
		Assert.Equal(400 - 6 * 6, Save().GetMoney());
		Assert.Equal("6", shop.ammoInfo.ammount.Text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AWornMeleeWeaponGetsARepairRackThatMendsItForItsCost()
	{
		Load(save => save.DamageWeapon(Weapon.WpnType.Baseball, 40));
		int cost = Save().GetRepairCost(Weapon.WpnType.Baseball);
		// Each NextWeapon tap moves one weapon along, so the Baseball's enum value is the number
		// of taps from the Revolver.
		for (int i = 0; i < (int)Weapon.WpnType.Baseball; i++) Tap("NextWeapon");
		Assert.Equal("Baseball", shop.weaponText.Text);

		Tap("Ammo0");
		// Damage of 40 leaves the bat at 60% endurance, which the rack shows instead of an ammo
		// count.
		Assert.Equal("60%", shop.ammoInfo.ammount.Text);
		Tap("AmmoInfo");
		Assert.Equal(100, Save().GetWeaponEndurance(Weapon.WpnType.Baseball));
		Assert.Equal(400 - cost, Save().GetMoney());
		Assert.False(shop.ammoRacks[0].gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}
}
