/*
 * Starts a GameManager, takes its current SaveGame and calls the buy, repair, loadout, record and
 * login methods directly. It checks the returned SaveMessage or the stored values. The last test
 * restarts the game to check what PlayerPrefs brings back.
 */
using UnityEngine;
using Xunit;

// The rules of the loadout, extra life, level start, shop, level results and waves in SaveGame as
// GameManager hands it out, and the local save round trip through PlayerPrefs DWZ_gplay.
public class SaveGameTests : EngineTest
{
	// What a buy charges: ShopMenuTests, and with a discount the trader's WavesTests.
	[Fact]
	public void BuysAreRefusedShortOfMoneyForWhatIsOwnedAndForWhatTheWeaponCannotTake()
	{
		SaveGame save = Start().GetActualSave();
		// A new save has 400 and already owns the Baseball and the Shotgun's Barrel. Each refusal
		// names its reason: no money, already owned, or not fitting the weapon.
		Assert.Equal(SaveGame.SaveMessage.NotMoney, save.BuyWeapon(Weapon.WpnType.M4));
		Assert.Equal(SaveGame.SaveMessage.AlreadyBuyed, save.BuyWeapon(Weapon.WpnType.Baseball));
		Assert.Equal(SaveGame.SaveMessage.NotMoney, save.BuyAddon(Weapon.WpnType.M4, Addon.AddType.Launcher));
		Assert.Equal(SaveGame.SaveMessage.NotAddon, save.BuyAddon(Weapon.WpnType.Revolver, Addon.AddType.Laser));
		Assert.Equal(SaveGame.SaveMessage.AlreadyBuyed, save.BuyAddon(Weapon.WpnType.Shotgun, Addon.AddType.Barrel));
		Assert.Equal(SaveGame.SaveMessage.NotMoney, save.BuyAmmo(Weapon.WpnType.M4, Ammo.AmmoType.Explosive, 1000));
		Assert.Equal(SaveGame.SaveMessage.NotAmmo, save.BuyAmmo(Weapon.WpnType.Uzi, Ammo.AmmoType.Fire, 10));
		// No refused buy takes any money.
		Assert.Equal(400, save.GetMoney());
	}

	[Fact]
	public void RepairingAWornMeleeWeaponCostsLessThanItsPriceAndNeedsTheMoney()
	{
		SaveGame save = Start().GetActualSave();
		// 40 damage leaves the Baseball at 60, and the call returns false.
		Assert.False(save.DamageWeapon(Weapon.WpnType.Baseball, 40));
		Assert.Equal(60, save.GetWeaponEndurance(Weapon.WpnType.Baseball));
		Assert.InRange(save.GetRepairCost(Weapon.WpnType.Baseball), 1, save.WeaponPrice(Weapon.WpnType.Baseball) - 1);
		// After the minigame spends all the money, the repair fails and the endurance stays at 60.
		save.PlayMiniGame(save.GetMoney());
		Assert.False(save.RepairWeapon(Weapon.WpnType.Baseball));
		Assert.Equal(60, save.GetWeaponEndurance(Weapon.WpnType.Baseball));
	}

	[Fact]
	public void TheLoadoutTakesBoughtWeaponsAndTheirEquippedAddons()
	{
		SaveGame save = Start().GetActualSave();
		save.Buy(10000);
		save.BuyWeapon(Weapon.WpnType.Revolver);
		save.BuyWeapon(Weapon.WpnType.Uzi);
		save.BuyAddon(Weapon.WpnType.Uzi, Addon.AddType.Laser);
		save.SelectedAddon(Weapon.WpnType.Uzi, Addon.AddType.Laser);
		// Each call moves its slot to the next choice. With the laser equipped, the Uzi enters the
		// loadout as Uzi_Laser.
		save.WeaponNext(0);
		save.WeaponNext(1);
		save.WeaponNext(2);
		Assert.Equal(new[] { (int)PickupAction.WeaponIndex.Revolver, (int)PickupAction.WeaponIndex.Uzi_Laser, (int)PickupAction.WeaponIndex.Baseball }, save.GetSelectedWeapons());

		save.SelectedAddon(Weapon.WpnType.Uzi, Addon.AddType.Laser, false);
		// With the laser off, slot 0 moves on and the list holds only Uzi and Baseball.
		save.WeaponNext(0);
		Assert.Equal(new[] { (int)PickupAction.WeaponIndex.Uzi, (int)PickupAction.WeaponIndex.Baseball }, save.GetSelectedWeapons());
	}

	[Fact]
	public void LevelAndWaveRecordsKeepTheBest()
	{
		GameManager gm = Start();
		gm.SetLevelData(2, 90, 5000, 0.5f);
		gm.SetLevelData(2, 60, 4000, 1);
		// Each value keeps its own best: 90 and 5000 from the first call beat 60 and 4000.
		Assert.Equal(new float[] { 90, 5000 }, gm.GetLevelData(2));
		gm.NextLevel();
		Assert.Equal(2, gm.GetBestLevel());

		SaveGame save = gm.GetActualSave();
		save.SetWaveData(1, 7, 300);
		save.SetWaveData(1, 5, 900);
		// The best is kept per field: 7 waves from the first call and the 900 score from the
		// second.
		Assert.Equal(new[] { 7, 900 }, save.GetWaveData(1));
	}

	[Fact]
	public void EveryAccountsSaveAndThePlayTimeComeBackOnTheNextStart()
	{
		PluginHost.DeviceAccounts = new System.Collections.Generic.List<string> { "ana@mail.example", "bea@mail.example" };
		GameManager gm = Start(false);
		SaveGame save = gm.GetActualSave();
		save.Buy(10000);
		save.BuyWeapon(Weapon.WpnType.Shotgun);
		save.SelectedAddon(Weapon.WpnType.Shotgun, Addon.AddType.Barrel);
		save.BuyAmmo(Weapon.WpnType.Shotgun, Ammo.AmmoType.Fire, 8);
		save.DamageWeapon(Weapon.WpnType.Baseball, 25);
		save.WeaponNext(0);
		gm.SetLevelData(1, 90, 5000, 1);
		save.SetWaveData(0, 7, 300);
		int money = save.GetMoney();
		// Login switches to the second account's save. The TIME_PLAYED key then holds 30 frame
		// steps.
		gm.Login("bea@mail.example");
		Host.Step(29);
		gm.GetActualSave().AddMoney(2000);
		float played = PlayerPrefs.GetFloat("TIME_PLAYED");
		Assert.Equal(30 * Host.FrameStep, played, 4);

		gm = Restart();
		// The second account was active, so the restart loads it: 400 plus the 2000 added.
		Assert.Equal(2400, gm.GetActualSave().GetMoney());
		// Logging back in restores the first account's whole state, including 75 endurance after
		// 25 damage and the level set as 1, read here at index 0.
		gm.Login("ana@mail.example");
		save = gm.GetActualSave();
		Assert.Equal(money, save.GetMoney());
		Assert.Equal(new[] { (int)PickupAction.WeaponIndex.Shotgun_Barrel }, save.GetSelectedWeapons());
		Assert.Equal(8, save.GetAmmoCount(Weapon.WpnType.Shotgun, 1));
		Assert.Equal(75, save.GetWeaponEndurance(Weapon.WpnType.Baseball));
		Assert.Equal(new float[] { 90, 5000 }, save.GetLevelData(0));
		Assert.Equal(new[] { 7, 300 }, save.GetWaveData(0));
		Host.Step(9);
		// Nine more frames and this save add 10 frame steps to the stored time.
		gm.SaveGame();
		Assert.Equal(played + 10 * Host.FrameStep, PlayerPrefs.GetFloat("TIME_PLAYED"), 4);
	}
}
