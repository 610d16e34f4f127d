using UnityEngine;
using Xunit;

// The debug helpers, dropped on the menu: the money and save buttons, the ragdoll key, the katana
// prototype's mouse and the frame-time readout; in a level, the OnGUI controls and the touch-area
// viewer; and the screenshot key.
public class DebugToolsTests : EngineTest
{
	[Fact]
	public void TheDebugButtonsKeyAndMouseDoWhatTheirCodeSays()
	{
		GameObject money = null, save = null;
		Animator ragdoll = null, katana = null;
		MenuScene.Load(m =>
		{
			(money = MenuScene.Put(m.gameObject, "DarDinero", 3, 3)).AddComponent<DarDinero>();
			(save = MenuScene.Put(m.gameObject, "GRabar", -3, 3)).AddComponent<GRabar>();
			ragdoll = new GameObject("Ragdoll").AddComponent<Animator>();
			ragdoll.gameObject.AddComponent<RagdollPruebas>();
			katana = new GameObject("Katana").AddComponent<Animator>();
			katana.gameObject.AddComponent<Katana>();
			new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
		});

		MenuScene.Tap(money.transform);
		Assert.Equal(10400, Save().GetMoney());
		float played = PlayerPrefs.GetFloat("TIME_PLAYED");
		Host.Step(30);
		MenuScene.Tap(save.transform);
		Assert.True(PlayerPrefs.GetFloat("TIME_PLAYED") > played + 1);

		Host.SetInput(keys: new[] { KeyCode.A });
		Host.Step();
		Host.SetInput(new Vector3(600, 800, 0));
		Host.Step();
		Assert.True(ragdoll.GetBool("Ragdoll"));
		Assert.Equal(0.1f, katana.speed, 4);
		Assert.Equal(0.2f, katana.GetFloat("X"), 4);
		Assert.Equal(0.6f, katana.GetFloat("Y"), 4);
		Host.Step(70);
		Assert.Contains("33.3 ms (30 fps)", Host.Labels);
		Assert.Empty(Host.Exceptions);
	}

	// The OnGUI controls, clicked and dragged with the mouse: BulletTime slows time, the slider sets the
	// look sensitivity, the scene button loads scene 1 from level 1's scene 2; the viewer labels the HUD's
	// touch areas with their type names.
	[Fact]
	public void TheOnGUIControlsAndTheAreaViewerWorkInALevel()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(1, Weapon.WpnType.Revolver))
		{
			new GameObject("Controles").AddComponent<Controles>();
			new GameObject("AreaViewer").AddComponent<AreaViewer>();
			Host.Step(2);
			foreach (TouchArea area in new TouchArea[] { scene.move, scene.look, scene.shot, scene.reload })
				Assert.Contains(area.GetType().Name, Host.Labels);

			MenuScene.Click(GuiPoint(0.06f, 0.25f));
			Host.Step(30);
			Assert.True(Time.timeScale < 1);
			Host.SetInput(GuiPoint(0.03f, 0.4f), true);
			Host.Step();
			MenuScene.Click(GuiPoint(0.09f, 0.4f));
			Assert.Equal(25, scene.fps.lookSens, 2);
			MenuScene.Click(GuiPoint(0.06f, 0.46f));
			Assert.Equal(1, Application.loadedLevel);
			LevelScene.NoExceptions();
		}
	}

	// The screen pixel of a point of the GUI, given as fractions of the screen from its top left.
	static Vector3 GuiPoint(float x, float y)
	{
		return new Vector3(x * Screen.width, (1 - y) * Screen.height, 0);
	}

	// The K key takes one double-size screenshot per press, named after the level.
	[Fact]
	public void KeyKTakesOneNumberedScreenshotPerPress()
	{
		Host.RegisterScene(0, "Boot", () => new GameObject("Shots").AddComponent<Screenshots>());
		Host.Run(1);
		for (int press = 0; press < 2; press++)
		{
			Host.SetInput(keys: new[] { KeyCode.K });
			Host.Step(3);
			Host.SetInput();
			Host.Step();
		}
		Assert.Equal(new[] { "Screens/Pic0_Boot_2560x1440.png", "Screens/Pic1_Boot_2560x1440.png" }, Host.Screenshots);
	}
}
