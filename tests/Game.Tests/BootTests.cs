using UnityEngine;
using Xunit;

// J1: the start, from scene 0 to the main menu, through the example's scenes.
public class BootTests : EngineTest
{
	[Fact]
	public void AFirstStartOfflineReachesTheMainMenuWithANewSaveForTheDeviceAccount()
	{
		Scenes.Register();
		Host.Run(5);
		Assert.Equal(1, Application.loadedLevel);
		MenuManager menu = Object.FindObjectOfType<MenuManager>();
		Assert.True(menu.screens[0].activeSelf);
		Assert.Equal("player@mail.example", Save().GetUserName());
		Assert.Equal("$400", menu.screens[0].GetComponentInChildren<UpdateCash>().cash.Text);
		Assert.Empty(Host.Exceptions);
	}
}
