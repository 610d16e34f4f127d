// Plain stand-in for the Google Play plugin's saved games: one file per snapshot name in
// PluginHost.SavedGamesFolder (its description beside it in NAME.description), reached while a player
// is signed in. Every call answers at once through its event.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GP_Snapshot
{
	public string Title;
	public string Description;
	public byte[] bytes;
}

public class GP_SnapshotMeta
{
	public string Title;
	public string Description;
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool isSuccess, string message, GP_Snapshot snapshot) : base(isSuccess, message)
	{
		Snapshot = snapshot;
	}
}

public class GP_DeleteSnapshotResult : GooglePlayResult
{
	public GP_DeleteSnapshotResult(bool isSuccess, string message) : base(isSuccess, message)
	{
	}
}

// Two copies of one snapshot: the stand-in keeps one copy a name, so it raises no conflict itself.
public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;

	public void Resolve(GP_Snapshot snapshot)
	{
		GooglePlaySavedGamesManager.instance.CreateNewSnapshot(snapshot.Title, snapshot.Description, null, snapshot.bytes, 0);
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	const string DESCRIPTION = ".description";

	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
#pragma warning disable CS0414 // one copy a name: no conflict
	public static event Action<GP_SnapshotConflict> ActionConflict;
#pragma warning restore CS0414
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_DeleteSnapshotResult> ActionGameSaveRemoved;

	public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();

	/// <summary>
	/// The cover image and played time are ignored here, whereas the real plugin hands both to the
	/// Play Games snapshot metadata.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
	{
		GP_SpanshotLoadResult result = new GP_SpanshotLoadResult(false, "SIGN_IN_REQUIRED", null);
		if (GooglePlayConnection.Connected)
		{
			// Every signed-in account shares this one folder, whereas Play Games keeps each
			// player's saved games apart, so switching accounts here still sees the same
			// snapshots.
			Directory.CreateDirectory(PluginHost.SavedGamesFolder);
			File.WriteAllBytes(PathOf(name), data);
			File.WriteAllText(PathOf(name) + DESCRIPTION, description);
			result = new GP_SpanshotLoadResult(true, "SUCCESS", Read(name));
		}
		if (ActionGameSaveResult != null)
			ActionGameSaveResult(result);
	}

	// A new list each time, so a caller walking the old one may delete while it walks.
	public void LoadAvailableSavedGames()
	{
		GooglePlayResult result = new GooglePlayResult(false, "SIGN_IN_REQUIRED");
		if (GooglePlayConnection.Connected)
		{
			List<GP_SnapshotMeta> saves = new List<GP_SnapshotMeta>();
			if (Directory.Exists(PluginHost.SavedGamesFolder))
			{
				foreach (string file in Directory.GetFiles(PluginHost.SavedGamesFolder))
				{
					if (file.EndsWith(DESCRIPTION))
						continue;
					GP_Snapshot snapshot = Read(Path.GetFileName(file));
					GP_SnapshotMeta meta = new GP_SnapshotMeta();
					meta.Title = snapshot.Title;
					meta.Description = snapshot.Description;
					saves.Add(meta);
				}
			}
			AvailableGameSaves = saves;
			result = new GooglePlayResult(true, "SUCCESS");
		}
		if (ActionAvailableGameSavesLoaded != null)
			ActionAvailableGameSavesLoaded(result);
	}

	public void LoadSpanshotByName(string name)
	{
		GP_SpanshotLoadResult result;
		if (!GooglePlayConnection.Connected)
			result = new GP_SpanshotLoadResult(false, "SIGN_IN_REQUIRED", null);
		else if (!File.Exists(PathOf(name)))
			result = new GP_SpanshotLoadResult(false, "SNAPSHOT_NOT_FOUND", null);
		else
			result = new GP_SpanshotLoadResult(true, "SUCCESS", Read(name));
		if (ActionGameSaveLoaded != null)
			ActionGameSaveLoaded(result);
	}

	public void DeleteSpanshotByName(string name)
	{
		GP_DeleteSnapshotResult result = new GP_DeleteSnapshotResult(false, "SIGN_IN_REQUIRED");
		if (GooglePlayConnection.Connected)
		{
			bool found = File.Exists(PathOf(name));
			File.Delete(PathOf(name));
			File.Delete(PathOf(name) + DESCRIPTION);
			result = found ? new GP_DeleteSnapshotResult(true, "SUCCESS") : new GP_DeleteSnapshotResult(false, "SNAPSHOT_NOT_FOUND");
		}
		if (ActionGameSaveRemoved != null)
			ActionGameSaveRemoved(result);
	}

	static GP_Snapshot Read(string name)
	{
		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.Title = name;
		snapshot.bytes = File.ReadAllBytes(PathOf(name));
		if (File.Exists(PathOf(name) + DESCRIPTION))
			snapshot.Description = File.ReadAllText(PathOf(name) + DESCRIPTION);
		return snapshot;
	}

	static string PathOf(string name)
	{
		return Path.Combine(PluginHost.SavedGamesFolder, name);
	}

	internal static void Reset()
	{
		Drop();
		ActionAvailableGameSavesLoaded = null;
		ActionGameSaveLoaded = null;
		ActionConflict = null;
		ActionGameSaveResult = null;
		ActionGameSaveRemoved = null;
	}
}
