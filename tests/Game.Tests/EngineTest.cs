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
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected EngineTest()
	{
		Host.Reset();
		Host.PlayerPrefsPath = prefsFile;
		PluginHost.Reset();
		PluginHost.SavedGamesFolder = prefsFile + ".saves";
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
		if (Directory.Exists(PluginHost.SavedGamesFolder)) Directory.Delete(PluginHost.SavedGamesFolder, true);
	}
}
