using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh engine and fresh plugin stand-ins, with PlayerPrefs in a temporary
/// file and the Google Play saved games in a temporary folder of the test's own.</summary>
public abstract class EngineTest : IDisposable
{
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected EngineTest()
	{
		Reset();
	}

	void Reset()
	{
		Host.Reset();
		Host.PlayerPrefsPath = prefsFile;
		PluginHost.Reset();
		PluginHost.SavedGamesFolder = prefsFile + ".saves";
	}

	/// <summary>Starts the game as scene 0 does: the GameManager object with its UnityAdsHelper, run for a
	/// frame, on- or offline.</summary>
	protected static GameManager Start(bool online = true)
	{
		Host.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Host.Build(() =>
		{
			GameObject go = new GameObject("GameManager");
			go.AddComponent<UnityAdsHelper>();
			go.AddComponent<GameManager>();
		});
		Host.Step();
		Assert.Empty(Host.Exceptions);
		return GameManager.instance;
	}

	/// <summary>The next start of the game on the same device, from what PlayerPrefs and the cloud kept.</summary>
	protected GameManager Restart(bool online = false)
	{
		System.Collections.Generic.List<string> accounts = PluginHost.DeviceAccounts;
		Reset();
		PluginHost.DeviceAccounts = accounts;
		return Start(online);
	}

	/// <summary>The save the game plays.</summary>
	protected static SaveGame Save()
	{
		return GameManager.instance.GetActualSave();
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
		if (Directory.Exists(PluginHost.SavedGamesFolder)) Directory.Delete(PluginHost.SavedGamesFolder, true);
	}
}
