using System.Linq;
using UnityEngine;
using Xunit;

// J24 and J25: the survival map choice (scenes 9 to 13) and a minigame (scene 14) started from the menu.
public class ModesMenuTests : EngineTest
{
	[Fact]
	public void TheMapArrowsCycleThePreviewsAndAMapPickedInThePopUpLoadsItsScene()
	{
		PopUpWave popUp = null;
		MenuScene.Load(m =>
		{
			for (int map = 0; map < 5; map++) GameManager.instance.GetActualSave().SetWaveData(map, map + 1, 0);
			popUp = MenuScene.Waves(m);
		});
		GameObject[] maps = popUp.transform.parent.GetComponent<WaveMap>().maps;
		int shown = System.Array.FindIndex(maps, map => map.activeSelf);

		MenuScene.Tap(popUp.transform.parent.Find("Next"));
		MenuScene.Tap(popUp.transform.parent.Find("Next"));
		MenuScene.Tap(popUp.transform.parent.Find("Last"));
		Assert.Equal(new[] { (shown + 1) % 5 }, Enumerable.Range(0, 5).Where(i => maps[i].activeSelf));
		Assert.Equal(((shown + 1) % 5 + 1).ToString(), maps[(shown + 1) % 5].GetComponent<LoadWaveScore>().waveText.Text);

		MenuScene.Tap(popUp);
		Assert.True(popUp.popUp.activeSelf);
		MenuScene.Tap(popUp.popUp.transform.Find("Calle2"));
		Host.Step();
		Assert.Equal(12, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackOrTheBackKeyClosesTheMapPopUpWithoutLoading()
	{
		PopUpWave popUp = null;
		MenuScene.Load(m => popUp = MenuScene.Waves(m));
		MenuScene.Tap(popUp);
		MenuScene.Tap(popUp.popUp.transform.Find("Back"));
		Assert.False(popUp.popUp.activeSelf);
		Assert.True(popUp.GetComponent<BoxCollider2D>().enabled);

		MenuScene.Tap(popUp);
		MenuScene.Press(KeyCode.Escape);
		Assert.False(popUp.popUp.activeSelf);
		Assert.False(Host.QuitRequested);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMinigameIsPaidFromTheMoney()
	{
		PlayMinigame play = null;
		MenuScene.Load(m => play = MenuScene.Minigame(m, 14, 100));
		MenuScene.Tap(play);
		Host.Step();
		Assert.Equal(14, Application.loadedLevel);
		Assert.Equal(300, GameManager.instance.GetActualSave().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMinigameShortByNoMoreThanAnInterstitialPaysIsPlayedThroughOne()
	{
		PlayMinigame play = null;
		MenuScene.Load(m => play = MenuScene.Minigame(m, 14, 450), true);
		MenuScene.Tap(play);
		Host.Step();
		Assert.Equal(14, Application.loadedLevel);
		Assert.Equal(400 + SaveGame.POPUP - 450, GameManager.instance.GetActualSave().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OfflineAMinigameTheMoneyCannotPayShowsTheNoConnectionNotice()
	{
		PlayMinigame play = null;
		MenuScene.Load(m => play = MenuScene.Minigame(m, 14, 450));
		Assert.Equal("Advertisement", play.transform.Find("Price").GetComponent<EffectManager>().Text);
		MenuScene.Tap(play);
		Host.Step();
		Assert.True(play.wifiMessage.gameObject.activeSelf);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(400, GameManager.instance.GetActualSave().GetMoney());
		Assert.Empty(Host.Exceptions);
	}
}
