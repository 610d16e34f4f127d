using System.IO;
using UnityEngine;
using Xunit;

// The cloud save: when nothing is sent (the stand-in itself takes nothing signed out);
// how the next sign-in merges the cloud copy with a local save that went on without it; deleting it.
public class CloudSaveTests : EngineTest
{
	string Snapshot { get { return Path.Combine(PluginHost.SavedGamesFolder, SavedGames.SAVE_NAME); } }

	[Fact]
	public void NothingIsSentWithoutANewLocalSaveOrWhileOffline()
	{
		GameManager gm = Start();
		gm.DirectCloudSave();
		Host.Step(2);
		Assert.False(File.Exists(Snapshot));

		// Still signed in when the network goes.
		gm.SaveGame();
		Host.InternetReachability = NetworkReachability.NotReachable;
		gm.DirectCloudSave();
		Host.Step(2);
		Assert.False(File.Exists(Snapshot));
	}

	[Fact]
	public void TheNextSignInTakesTheRicherCopyAndKeepsTheBestProgressOfBothThenTheCopyIsDeleted()
	{
		GameManager gm = Start();
		gm.GetActualSave().AddMoney(10000);
		gm.DirectCloudSave();
		Host.Step(2);
		Assert.True(File.Exists(Snapshot));

		// The local save goes on alone: poorer, but a level further.
		gm.GetActualSave().PlayMiniGame(10000);
		gm.NextLevel();
		gm.SaveGame();

		gm = Restart(true);
		Assert.Equal(10400, gm.GetActualSave().GetMoney());
		Assert.Equal(2, gm.GetBestLevel());

		BorrarSave borrar = null;
		Host.Build(() => borrar = new GameObject("Borrar").AddComponent<BorrarSave>());
		Host.Step();
		borrar.gameObject.SendMessage("OnMouseDown");
		Assert.Empty(Directory.GetFiles(PluginHost.SavedGamesFolder));
	}
}
