using System.Linq;
using UnityEngine;
using Xunit;

// Survival waves, the melee arena and the trader, from the Waves manager's start.
public class WavesTests : EngineTest
{
	// Wave 1's two zombies come out at the nodes the wall hides (never at the one in the open);
	// the cleared wave is announced and saved as the map's record, wave 2 follows, and the cash
	// pickup pays what it shows.
	[Fact]
	public void WavesSpawnAtHiddenNodesAndTheClearedWaveIsSaved()
	{
		Waves waves = null;
		Start();
		using (LevelScene scene = LevelScene.Mode(10, s => waves = s.AddWaves(Waves.WaveType.Normal), Weapon.WpnType.M4))
		{
			var seen = new System.Collections.Generic.List<ZombieAI>();
			for (int n = 1; n <= 2; n++)
			{
				LevelScene.StepUntil(() => scene.level.GetZombieCount() == n);
				ZombieAI z = Object.FindObjectsOfType<ZombieAI>().Single(a => !seen.Contains(a));
				Assert.Equal(-10, z.transform.position.z, 1);
				seen.Add(z);
			}
			LevelScene.KillZombies();
			LevelScene.StepUntil(() => scene.gui.messageText.Text == "Wave complete!");
			Assert.Equal(new[] { 1, (int)scene.level.GetCurrentScore() }, scene.Save.GetWaveData(1));
			LevelScene.StepUntil(() => waves.waveShow.Text == "2");
			Assert.Equal("Next wave inbound!", scene.gui.messageText.Text);
			LevelScene.StepUntil(() => Object.FindObjectOfType<CashAction>(), kill: true);
			CashAction cash = Object.FindObjectOfType<CashAction>();
			Host.Step(2);
			int money = scene.Save.GetMoney();
			Assert.InRange(cash.cash, 52, 59);
			scene.Walk(cash.transform.position);
			Host.Step();
			Assert.Equal(money + cash.cash, scene.Save.GetMoney());
			LevelScene.NoExceptions();
		}
	}

	// A map whose only zombie is the fat one, which comes out at fat nodes alone, holds
	// the wave (none lost) while the player sees the fat node, and brings it out there once the wall
	// hides it.
	[Fact]
	public void TheFatZombieWaitsForTheWallToHideItsNode()
	{
		Waves waves = null;
		Start();
		using (LevelScene scene = LevelScene.Mode(10, s => (waves = s.AddWaves(Waves.WaveType.Normal)).zombies = new[] { s.zombiePrefab }, Weapon.WpnType.M4))
		{
			scene.Walk(new Vector3(3, 1, -8));
			Host.Step(300);
			Assert.Equal("2 / 2", waves.mission.GetComponentInChildren<EffectManager>().Text);
			LevelScene.NoExceptions();
			scene.Walk(new Vector3(0, 1, 0));
			LevelScene.StepUntil(() => scene.level.GetZombieCount() == 1);
			Assert.Equal(3, Object.FindObjectOfType<ZombieAI>().transform.position.x, 1);
			LevelScene.NoExceptions();
		}
	}

	// The arena hands out no guns; the trader opens before each wave, from the second one with
	// the wave's discount; a cleared wave is a victory, not a record; and a melee repair costs the
	// discounted price it shows.
	[Fact]
	public void TheArenaOpensTheTraderBetweenWavesWithItsDiscount()
	{
		Start();
		using (LevelScene scene = LevelScene.Mode(14, s => s.AddWaves(Waves.WaveType.Arena), Weapon.WpnType.M4, Weapon.WpnType.Katana))
		{
			Assert.Null(scene.Gun);
			LevelScene.StepUntil(() => scene.gui.trader.activeSelf);
			Assert.Equal(1, scene.trader.discount);
			scene.Click(scene.traderExit);
			Assert.False(scene.gui.trader.activeSelf);
			LevelScene.StepUntil(() => scene.level.GetZombieCount() == 2);
			LevelScene.KillZombies();
			LevelScene.StepUntil(() => scene.gui.messageText.Text == "Victorious!");
			LevelScene.StepUntil(() => scene.gui.trader.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			Assert.Equal(0.99f, scene.trader.discount);
			Assert.Equal("Prepare yourself!", scene.gui.messageText.Text);
			for (int i = 0; i < 5; i++) Assert.Equal(new[] { 0, 0 }, scene.Save.GetWaveData(i));
			scene.Save.DamageWeapon(Weapon.WpnType.Katana, 50);
			scene.Click(scene.trader.Melee.GetComponentInChildren<TraderRepair>().gameObject);
			Assert.Equal("Fix", scene.trader.buyText.Text);
			int money = scene.Save.GetMoney();
			string price = scene.trader.ammoPrice.Text;
			scene.Click(scene.traderBuy);
			Assert.Equal(100, scene.Save.GetWeaponEndurance(Weapon.WpnType.Katana));
			Assert.Equal(price, "$" + (money - scene.Save.GetMoney()));
			LevelScene.NoExceptions();
		}
	}

	// On an arena map that also holds the defense manager, no gun is handed out and the
	// katana's slot still offers its repair.
	[Fact]
	public void TheArenaTraderRepairsTheKatanaOnAMapWithTheDefenseManager()
	{
		Start();
		using (LevelScene scene = LevelScene.Mode(14, s => { s.AddDefense(); s.AddWaves(Waves.WaveType.Arena); }, Weapon.WpnType.M4, Weapon.WpnType.Katana))
		{
			Assert.Null(scene.Gun);
			LevelScene.StepUntil(() => scene.gui.trader.activeSelf, kill: true);
			Host.Step();
			scene.Save.DamageWeapon(Weapon.WpnType.Katana, 50);
			scene.Click(scene.trader.Melee.GetComponentInChildren<TraderRepair>().gameObject);
			Assert.Equal("Fix", scene.trader.buyText.Text);
			LevelScene.NoExceptions();
		}
	}

	/// <summary>A survival map with an M4 in slot A, the player walked into the trader and the M4's
	/// first ammo picked.</summary>
	static LevelScene AtTheTrader()
	{
		Start();
		LevelScene scene = LevelScene.Mode(9, s => s.AddWaves(Waves.WaveType.Normal), Weapon.WpnType.M4);
		scene.Walk(Object.FindObjectOfType<TraderAction>().transform.position);
		LevelScene.StepUntil(() => scene.gui.trader.activeSelf);
		scene.Click(scene.trader.ammoUp[0].gameObject);
		return scene;
	}

	// Walking into the trader opens it in slow time; a magazine costs the discounted price shown;
	// more cash swaps to its panel and back; the exit closes it and time runs again.
	[Fact]
	public void TheTraderSellsAMagazineAtItsShownPrice()
	{
		using (LevelScene scene = AtTheTrader())
		{
			Assert.Equal(0.005f, Time.timeScale);
			int rounds = scene.Save.GetAmmoCount(Weapon.WpnType.M4, 0), money = scene.Save.GetMoney();
			string price = scene.trader.ammoPrice.Text;
			scene.Click(scene.traderBuy);
			Assert.Equal(rounds + new Weapon(Weapon.WpnType.M4).GetMagazineCapacity(), scene.Save.GetAmmoCount(Weapon.WpnType.M4, 0));
			Assert.Equal(price, "$" + (money - scene.Save.GetMoney()));
			scene.Click(scene.moreCashOpen);
			Assert.True(scene.moreCash.activeSelf && !scene.gui.trader.activeSelf);
			scene.Click(scene.moreCashBack);
			Assert.True(scene.gui.trader.activeSelf && !scene.moreCash.activeSelf);
			scene.Click(scene.traderExit);
			Assert.False(scene.gui.trader.activeSelf);
			Assert.Equal(1, Time.timeScale);
			LevelScene.NoExceptions();
		}
	}

	// A magazine the money can't pay for is refused.
	[Fact]
	public void TheTraderRefusesAMagazineTheMoneyCannotPay()
	{
		using (LevelScene scene = AtTheTrader())
		{
			scene.Save.PlayMiniGame(scene.Save.GetMoney() - 10); // spends all but $10
			int rounds = scene.Save.GetAmmoCount(Weapon.WpnType.M4, 0);
			scene.Click(scene.traderBuy);
			Assert.Equal(10, scene.Save.GetMoney());
			Assert.Equal(rounds, scene.Save.GetAmmoCount(Weapon.WpnType.M4, 0));
			LevelScene.NoExceptions();
		}
	}
}
