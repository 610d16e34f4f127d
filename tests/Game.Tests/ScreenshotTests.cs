using UnityEngine;
using Xunit;

// J59: the K key takes one double-size screenshot per press, named after the level.
public class ScreenshotTests : EngineTest
{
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
