using UnityEngine;
using Xunit;

// Defense, the zombie launcher and the final boss, each from its manager's start.
public class ModesTests : EngineTest
{
	// The spot is found, the trader opens and the door lets survivors in while the player kills
	// the zombies; after the round the full shelter wins, the results pay their reward, a tap in the
	// first 4 s is ignored and a later one goes back to the menu screen set.
	[Fact]
	public void ProtectingTheSheltersEndsWithTheRewardAndTheMenu()
	{
		Defense defense = null;
		Start();
		using (LevelScene scene = LevelScene.Mode(15, s => defense = s.AddDefense(), Weapon.WpnType.M4))
		{
			Assert.Equal("Find the spot!", scene.gui.messageText.Text);
			LevelScene.KillZombies();
			scene.Walk(defense.points[0].point.transform.position);
			LevelScene.StepUntil(() => scene.gui.trader.activeSelf);
			Assert.Equal("Protect the shelters!", scene.gui.messageText.Text);
			scene.Walk(new Vector3(0, 1, 0));
			scene.Click(scene.traderExit);
			DefenseDoorAction door = defense.points[0].doors[0];
			int money = scene.Save.GetMoney();
			Host.FrameStep = 0.1f;
			LevelScene.StepUntil(() => defense.resumePopUp.activeSelf, kill: true);
			Assert.True(door.isFull());
			DefenseResume results = defense.resumePopUp.GetComponent<DefenseResume>();
			Assert.Equal("$" + (scene.Save.GetMoney() - money), results.rewardText.Text);
			scene.Click(defense.resumePopUp);
			Assert.Equal(15, Application.loadedLevel);
			Host.Step(40);
			scene.Click(defense.resumePopUp);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(3, GameManager.instance.menuScene);
			LevelScene.NoExceptions();
		}
	}

	// The map's survivors, sent down the door's path as the player finds the spot, fill
	// the shelter before the door lets anyone out, so the round brings out zombies only; the results
	// still pay the score's share and 100 for the kills.
	[Fact]
	public void AShelterFilledByTheMapsOwnSurvivorsPaysForTheScoreAndTheKills()
	{
		Defense defense = null;
		Start();
		using (LevelScene scene = LevelScene.Mode(15, s => defense = s.AddDefense(), Weapon.WpnType.M4))
		{
			Factory factory = new GameObject("Factory").AddComponent<Factory>();
			factory.transform.position = new Vector3(12, 0, 0);
			factory.characters = new[] { scene.survivorPrefab };
			factory.behaviour = AIController.AIBehaviour.Path;
			factory.path = defense.points[0].doors[0].path;
			factory.timeBetween = 0.2f;
			scene.Trigger<FactoryAction>(new Vector3(-10, 1, 0)).factory = factory;
			LevelScene.KillZombies();
			scene.Walk(new Vector3(-10, 1, 0));
			LevelScene.StepUntil(() => scene.gui.trader.activeSelf);
			scene.Click(scene.traderExit);
			int money = scene.Save.GetMoney();
			Host.FrameStep = 0.1f;
			LevelScene.StepUntil(() => defense.resumePopUp.activeSelf, kill: true);
			Assert.Equal(0, defense.SurvivorsSpawned());
			Assert.Equal(money + Mathf.FloorToInt(scene.level.CalculateScore() * .0005f) + 100, scene.Save.GetMoney());
			LevelScene.NoExceptions();
		}
	}

	// A hit on the first launched zombie scores and gives two lives back, never more than three;
	// with no more hits each launch takes one, so four more launches end the run.
	[Fact]
	public void LauncherHitsScoreAndGiveLivesAndTheRunEndsAtNoLives()
	{
		Start();
		using (LevelScene scene = LevelScene.Mode(16, s => s.AddLauncher(), Weapon.WpnType.Revolver))
		{
			LevelScene.StepUntil(() => Object.FindObjectOfType<HitRagdoll>());
			Host.Step();
			float score = scene.level.GetCurrentScore();
			scene.Fire();
			Assert.True(scene.level.GetCurrentScore() > score);
			HitRagdoll last = Object.FindObjectOfType<HitRagdoll>();
			int launches = 0;
			LevelScene.StepUntil(() =>
			{
				HitRagdoll r = Object.FindObjectOfType<HitRagdoll>();
				if (r && r != last) { last = r; launches++; }
				return scene.gui.deadWindow.activeSelf;
			});
			Assert.Equal(4, launches);
			Assert.True(GooglePlayManager.instance.leaderboardScores[AchievementsManager.LB_LAUNCHER] > 0);
			Assert.Equal(0.005f, Time.timeScale);
			LevelScene.NoExceptions();
		}
	}

	/// <summary>A swipe up on the melee pad, the attack clip's end event, the finger lifted.</summary>
	static void Swipe(LevelScene scene)
	{
		LevelScene.Drag(scene.melee, new Vector2(0, 100), 2);
		Host.AnimationEvent(scene.GunModel, "EndAttack");
		Host.SetInput();
		Host.Step();
	}

	/// <summary>The final boss (campaign level 7, scene 8) with life 5, its guns picked up on the way:
	/// the RPG, then the katana, which the player holds.</summary>
	static LevelScene BossFight(out Fishman boss)
	{
		Start().GetActualSave().SetSelectedLevel(7);
		Fishman f = null;
		LevelScene scene = LevelScene.Mode(8, s => f = s.AddBoss(5), Weapon.WpnType.RPG, Weapon.WpnType.Katana);
		Assert.Null(scene.Gun);
		scene.Walk(new Vector3(-5, 1, 0));
		scene.Walk(new Vector3(5, 1, 0));
		scene.Walk(new Vector3(0, 1, 0));
		LevelScene.StepUntil(() => scene.Gun.isIdle());
		boss = f;
		return scene;
	}

	// Katana blows (1 to 15 each) bring the boss's life of 5 below zero, an RPG hit then stuns
	// it and lets FishmanManager's zombies out, and blows (2 to 5) while it suffers kill it.
	[Fact]
	public void TheBossFallsIsStunnedByTheRpgIntoZombieTimeAndDies()
	{
		Fishman boss;
		using (LevelScene scene = BossFight(out boss))
		{
			Assert.Equal(Weapon.WpnType.Katana, scene.Gun.weaponType);
			for (int i = 0; i < 6; i++) Swipe(scene);
			scene.Switch(Weapon.WpnType.RPG);
			scene.Fire();
			Assert.Equal(4, scene.level.GetZombieCount());
			scene.Switch(Weapon.WpnType.Katana);
			for (int i = 0; i < 3; i++) Swipe(scene);
			LevelScene.StepUntil(() => boss == null);
			LevelScene.NoExceptions();
		}
	}

	// The boss's blow lands on the player a step in front of it, who sees it.
	[Fact]
	public void TheBossBlowInViewHurtsThePlayer()
	{
		Fishman boss;
		using (LevelScene scene = BossFight(out boss))
		{
			scene.Walk(new Vector3(0, 1, -1));
			Assert.True(boss.renderer.isVisible);
			Host.AnimationEvent(boss.gameObject, "AttackHit", 20f);
			Host.Step();
			Assert.True(scene.fps.dyingSource.volume > 0.1f);
			LevelScene.NoExceptions();
		}
	}

	// An RPG hit on a standing boss only raises its guard.
	[Fact]
	public void AnRpgHitOnAStandingBossOnlyBlocks()
	{
		Fishman boss;
		using (LevelScene scene = BossFight(out boss))
		{
			scene.Switch(Weapon.WpnType.RPG);
			scene.Fire();
			Assert.True(boss.GetComponent<Animator>().GetBool("Block"));
			Assert.Equal(0, scene.level.GetZombieCount());
			LevelScene.NoExceptions();
		}
	}
}
