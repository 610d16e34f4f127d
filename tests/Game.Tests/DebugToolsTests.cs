using UnityEngine;
using Xunit;

// J59: the debug helpers, dropped on the menu: the money and save buttons, the ragdoll key, the katana
// prototype's mouse and the touch-area viewer; and the screenshot key.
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
			new GameObject("AreaViewer").AddComponent<AreaViewer>();
			new GameObject("Area").AddComponent<TouchArea>();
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
		Assert.Empty(Host.Exceptions);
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
