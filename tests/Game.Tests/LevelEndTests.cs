using UnityEngine;
using Xunit;

// Ending a run of a campaign level: the finish trigger and its results window, the dead
// window's replay and back-to-menu, and the pause panel with its confirmed exit.
public class LevelEndTests : EngineTest
{
	// The finish trigger shows the results: the level's record and the reward are kept; a tap
	// after 4 s (not before) unlocks the next level, selects it, saves and opens the menu at the
	// window's screen.
	[Fact]
	public void FinishingALevelRecordsItRewardsUnlocksTheNextAndGoesToTheMenu()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			ResumeWindow results = scene.gui.finishWindow.GetComponent<ResumeWindow>();
			results.scene = 3;
			scene.Trigger<FinishLevelAction>(new Vector3(0, 1, 10));
			Host.Step();
			int money = scene.Save.GetMoney();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.True(results.gameObject.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			float score = scene.Save.GetLevelData(1)[1];
			Assert.Equal(200000, score, 0);
			Assert.Equal(money + 100, scene.Save.GetMoney());
			scene.Click(results.gameObject);
			Host.Step(5);
			Assert.Equal(2, scene.Save.GetBestLevel());
			Host.Step(120);
			scene.Click(results.gameObject);
			Host.Step(20);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(3, GameManager.instance.menuScene);
			SaveGame saved = Utils.Load<SavedGames>(PlayerPrefs.GetString("DWZ_gplay")).GetSavedGame();
			Assert.Equal(3, saved.GetBestLevel());
			Assert.Equal(3, saved.GetSelectedLevel());
			Assert.Equal(score, saved.GetLevelData(1)[1]);
			LevelScene.NoExceptions();
		}
	}

	// A failed level's dead window replays it: the level is built again and time runs. The tap goes
	// to the HUD, drawn over the zombie standing in front of the player.
	[Fact]
	public void AFailedLevelIsReplayedFromTheDeadWindow()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject player = scene.player;
			scene.Zombie(new Vector3(0, 0, 1));
			Host.Step();
			scene.fps.Fail();
			Assert.True(scene.gui.deadWindow.activeSelf);
			scene.Click(scene.gui.deadWindow.GetComponentInChildren<Replay>().gameObject);
			Host.Step(60);
			Assert.Equal(3, Application.loadedLevel);
			Assert.True(player == null);
			Assert.False(scene.gui.deadWindow.activeSelf);
			Assert.Equal(1, Time.timeScale);
			Assert.NotNull(scene.Gun);
			LevelScene.NoExceptions();
		}
	}

	// After a death, the back key on the dead window opens the menu at its first screen.
	[Fact]
	public void ADeadPlayerGoesBackToTheMenu()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.fps.OnDamage(200);
			Host.Step(30);
			Assert.True(scene.gui.deadWindow.activeSelf);
			MenuScene.Press(KeyCode.Escape);
			Host.Step(19);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(0, GameManager.instance.menuScene);
			LevelScene.NoExceptions();
		}
	}

	// The pause button opens the options and, after its sound, nearly stops time; a second
	// touch resumes, even one while the pause sound still plays. Paused again, the exit button asks to
	// confirm, and the confirm leaves to the menu at the button's screen.
	[Fact]
	public void PauseResumesThenExitsToTheMenuOnConfirm()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.exit.scene = 2;
			LevelScene.Tap(scene.pause);
			LevelScene.Tap(scene.pause);
			Host.Step(20);
			Assert.False(scene.pause.options.activeSelf);
			Assert.Equal(1, Time.timeScale);
			LevelScene.Tap(scene.pause);
			Host.Step(20);
			Assert.True(scene.pause.options.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			LevelScene.Tap(scene.pause);
			Assert.False(scene.pause.options.activeSelf);
			Assert.Equal(1, Time.timeScale);
			LevelScene.Tap(scene.pause);
			Host.Step(20);
			LevelScene.Tap(scene.exit);
			Assert.True(scene.exit.confirm.activeSelf);
			scene.Click(scene.exit.confirm.GetComponentsInChildren<ButtonGeneric>()[0].gameObject);
			Host.Step(20);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(2, GameManager.instance.menuScene);
			Assert.Equal(1, Time.timeScale);
			LevelScene.NoExceptions();
		}
	}

	// While time runs slowed (bullet time), the pause button takes no touch.
	[Fact]
	public void PauseIsRefusedDuringBulletTime()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Trigger<BulletTimeAction>(new Vector3(0, 1, 10));
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step(10);
			Assert.True(Time.timeScale < 1);
			LevelScene.Tap(scene.pause);
			Host.Step(20);
			Assert.False(scene.pause.options.activeSelf);
			LevelScene.NoExceptions();
		}
	}
}
