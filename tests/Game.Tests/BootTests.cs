using UnityEngine;
using Xunit;

// The start, from scene 0 to the main menu, through the example's scenes, off- and online.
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

	// Signed in, four services report and the loading screen leaves early; offline the wait ends at
	// once (10), and the store loaded after that doesn't count past it.
	[Fact]
	public void SignedInStartReportsFourServicesSoTheLoadingScreenLeavesEarly()
	{
		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Register();
		Host.Run(6);
		Assert.Equal(4, GameManager.instance.loadedServices);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(10, Restart().loadedServices);
	}

	// A device with no Google account: the sign-in is cancelled and the game runs on with no save.
	[Fact]
	public void AStartOnADeviceWithNoAccountHasNoSaveAndRunsOn()
	{
		PluginHost.DeviceAccounts.Clear();
		Start();
		Host.Step(3);
		Assert.Null(Save());
		Assert.Empty(Host.Exceptions);
	}
}
