using UnityEngine;
using Xunit;

// The campaign map, the loadout, the extra life and the start of the selected level, run from
// their buttons; levels are scenes 2 to 8 (selected level + 1).
public class CampaignMenuTests : EngineTest
{
	CampaignManager campaign;
	InventoryMenu inventory;

	// The loadout screen, and the campaign map before it when map is set (the map opens first). before
	// runs on the new save as the menu loads.
	MenuManager Load(bool map, System.Action<SaveGame> before = null)
	{
		return MenuScene.Load(m =>
		{
			// The change goes into the save before the loadout and map are built, so both show it
			// from their first frame.
			if (before != null) before(Save());
			inventory = MenuScene.Loadout(m);
			if (map) campaign = MenuScene.Campaign(m, inventory.transform.parent.gameObject);
		});
	}

	void Tap(string path)
	{
		MenuScene.Tap(inventory.transform.parent.Find(path));
	}

	[Fact]
	public void TheMapStepsThroughTheUnlockedLevelsAndStopsAtTheBest()
	{
		// Two NextLevel calls make level 3 the best; the record stored under 1 is what the map
		// shows for selected level 2.
		Load(true, save => { save.NextLevel(); save.NextLevel(); save.SetLevelData(1, 125, 4321, 1); });
		// The map opens on selected level 1, the first, where back is hidden.
		Assert.False(campaign.back.activeSelf);

		MenuScene.Tap(campaign.next.transform);
		Assert.Equal(2, Save().GetSelectedLevel());
		Assert.Equal("Level 01", campaign.levelText.Text);
		// 125 seconds show as 02:05, minutes then seconds.
		Assert.Equal("Time: 02:05", campaign.lvlScreen.time.Text);
		Assert.Equal("Score: 4321", campaign.lvlScreen.score.Text);
		Assert.True(campaign.back.activeSelf);

		MenuScene.Tap(campaign.next.transform);
		MenuScene.Tap(campaign.next.transform);
		Assert.Equal(3, Save().GetSelectedLevel());
		// The third tap is past the best level, so the selection stays at 3 and next greys out.
		Assert.Equal(Color.gray, campaign.next.GetComponent<SpriteRenderer>().color);

		MenuScene.Tap(campaign.back.transform);
		Assert.Equal(2, Save().GetSelectedLevel());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheArrowsFillSlotsAAndBAndMeleeWithBoughtWeaponsAndOwnedAddonsAreEquipped()
	{
		Load(false, save =>
		{
			save.Buy(10000);
			save.BuyWeapon(Weapon.WpnType.Revolver);
			save.BuyWeapon(Weapon.WpnType.Uzi);
			save.BuyAddon(Weapon.WpnType.Uzi, Addon.AddType.Laser);
		});
		// Each arrow steps its slot to the next bought weapon: slot 0 lands on the revolver, slot
		// 1 on the uzi, slot 2 on the melee bat.
		Tap("Next 0");
		Tap("Next 1");
		Tap("Next 2");
		Assert.Equal(new[] { Weapon.WpnType.Revolver, Weapon.WpnType.Uzi, Weapon.WpnType.Baseball }, new[] { Save().GetWeaponBySlot(0), Save().GetWeaponBySlot(1), Save().GetWeaponBySlot(2) });
		Assert.Equal("UZI", inventory.slots[1].text.Text);

		AddonButton[] uziAddons = inventory.slots[1].addonRacks;
		MenuScene.Tap(uziAddons[0]);
		Assert.True(Save().AddonSelected(Weapon.WpnType.Uzi, Addon.AddType.Laser));
		Assert.Equal(Color.green, uziAddons[0].GetComponent<SpriteRenderer>().color);

		// The magazine is not bought: its red rack takes no touch.
		MenuScene.Tap(uziAddons[1]);
		Assert.False(Save().AddonSelected(Weapon.WpnType.Uzi, Addon.AddType.Magazine));
		Assert.Equal(Color.red, uziAddons[1].GetComponent<SpriteRenderer>().color);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnEmptyLoadoutBlocksPlayAndShowsTheWarningAndFlashesPlay()
	{
		Load(false);
		Tap("Play");
		// An empty loadout keeps the menu scene (1).
		Assert.Equal(1, Application.loadedLevel);
		SpriteRenderer warning = inventory.warningPopUp.GetComponentInChildren<SpriteRenderer>(), flash = inventory.next.GetComponentInChildren<SpriteRenderer>();
		Assert.Equal(1f, warning.color.a);
		Assert.True(flash.color.a < 0.5f);
		// After 150 steps the warning has faded out and the play flash is back to full.
		Host.Step(150);
		Assert.Equal(0f, warning.color.a);
		Assert.Equal(1f, flash.color.a);

		Tap("Next 2");
		Tap("Play");
		// The scene change lands on the following frame, so every load check comes after a step.
		Host.Step();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnExtraLifeTickedOnTheLoadoutIsPaidWhenTheLevelStarts()
	{
		// Filling the melee slot keeps the empty loadout from blocking Play.
		Load(false, save => save.WeaponNext(2));
		Tap("ExtraLife");
		// Ticking charges nothing yet; the money is still 400.
		Assert.Equal(400, Save().GetMoney());
		Tap("Play");
		Host.Step();
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(GameManager.instance.HasExtraLife());
		Assert.Equal(400 - SaveGame.EXTRALIFE, Save().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UnderAHundredTheExtraLifeCannotBeTicked()
	{
		// 400 less 350 leaves 50, under the hundred.
		Load(false, save => { save.WeaponNext(2); save.PlayMiniGame(350); });
		Tap("ExtraLife");
		Assert.False(inventory.transform.parent.Find("ExtraLife").GetComponent<ExtraLife>().ok.enabled);
		Tap("Play");
		Host.Step();
		Assert.False(GameManager.instance.HasExtraLife());
		Assert.Equal(50, Save().GetMoney());
	}

	[Fact]
	public void PlayFromTheLoadoutWritesTheSaveAndLoadsTheSelectedLevel()
	{
		Load(true, save => { save.NextLevel(); save.NextLevel(); });
		MenuScene.Tap(campaign.next.transform);
		// From a level other than the tutorial, the map's Play opens the loadout rather than the
		// level.
		MenuScene.Tap(campaign.transform.Find("Play"));
		Assert.True(inventory.transform.parent.gameObject.activeSelf);

		Tap("Next 2");
		Tap("Play");
		// The sleep timeout is set by the tap itself, before the scene changes.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Host.Step();
		Assert.Equal(3, Application.loadedLevel);
		// The save is read back from PlayerPrefs, so this proves Play wrote it and didn't only
		// keep it in memory.
		SaveGame written = Utils.Load<SavedGames>(PlayerPrefs.GetString(SavedGames.SAVE_NAME)).GetSavedGame();
		Assert.Equal(2, written.GetSelectedLevel());
		Assert.Equal(Weapon.WpnType.Baseball, written.GetWeaponBySlot(2));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheTutorialStartsStraightFromTheMap()
	{
		Load(true);
		MenuScene.Tap(campaign.transform.Find("Play"));
		Host.Step();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}
}
