using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh engine, with PlayerPrefs in a temporary file of the test's own.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected EngineTest()
	{
		Host.Reset();
		Host.PlayerPrefsPath = prefsFile;
	}

	public void Dispose()
	{
		File.Delete(prefsFile);
	}
}
