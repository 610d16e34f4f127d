/*
 * Loads the menu through MenuScene, taps its buttons, then checks the loaded scene, the save's
 * money and Host.Exceptions. The map tests open the survival preview with MenuScene.Waves. The
 * minigame tests use Play, which puts a price on a scene-14 button, taps it and runs a frame; the
 * online flag decides whether an ad can cover a shortfall.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The survival map choice (scenes 9 to 13) and a minigame (scene 14) started from the menu,
// paid from the money or, online, through an ad.
public class ModesMenuTests : EngineTest
{
	[Fact]
	public void TheMapArrowsCycleThePreviewsAndAMapPickedInThePopUpLoadsItsScene()
	{
		PopUpWave popUp = null;
		MenuScene.Load(m =>
		{
			// Map i records i + 1 waves, so a preview's wave text tells which map it is.
			for (int map = 0; map < 5; map++) Save().SetWaveData(map, map + 1, 0);
			popUp = MenuScene.Waves(m);
		});
		GameObject[] maps = popUp.transform.parent.GetComponent<WaveMap>().maps;
		int shown = System.Array.FindIndex(maps, map => map.activeSelf);

		MenuScene.Tap(popUp.transform.parent.Find("Next"));
		MenuScene.Tap(popUp.transform.parent.Find("Next"));
		MenuScene.Tap(popUp.transform.parent.Find("Last"));
		// Next, Next, Last is one step forward, wrapping at five. If preview 4 was shown, only
		// preview 0 is now active, and it shows 1.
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
		// The opener's collider is on again, which the second tap on it below needs.
		Assert.True(popUp.GetComponent<BoxCollider2D>().enabled);

		MenuScene.Tap(popUp);
		MenuScene.Press(KeyCode.Escape);
		Assert.False(popUp.popUp.activeSelf);
		// Escape closes the open pop-up instead of quitting, and the menu scene 1 stays loaded.
		Assert.False(Host.QuitRequested);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	// A minigame of scene 14 at the price, its play button tapped.
	static PlayMinigame Play(int price, bool online = false)
	{
		PlayMinigame play = null;
		MenuScene.Load(m => play = MenuScene.Minigame(m, 14, price), online);
		MenuScene.Tap(play);
		Host.Step();
		return play;
	}

	[Fact]
	public void AMinigameIsPaidFromTheMoney()
	{
		Play(100);
		Assert.Equal(14, Application.loadedLevel);
		// A new save holds 400, so a price of 100 leaves 300.
		Assert.Equal(300, Save().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMinigameShortByNoMoreThanAnInterstitialPaysIsPlayedThroughOne()
	{
		Play(450, true);
		Assert.Equal(14, Application.loadedLevel);
		// 400 is 50 short of 450, so an interstitial is shown and its pay is added before the
		// price is taken.
		Assert.Equal(400 + SaveGame.POPUP - 450, Save().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	// Short by more than a pop-up pays, the button asks for a video, whose reward starts the minigame.
	[Fact]
	public void FinishedRewardedVideoPaysAndStartsTheMinigameItWasShownFor()
	{
		Play(800, true);
		Assert.Equal(14, Application.loadedLevel);
		Assert.Equal(400 + SaveGame.VIDEO - 800, Save().GetMoney());
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OfflineAMinigameTheMoneyCannotPayShowsTheNoConnectionNotice()
	{
		PlayMinigame play = Play(450);
		// Offline, the price label asks for an ad that can't be shown, so nothing loads and the
		// money is untouched.
		Assert.Equal("Advertisement", play.transform.Find("Price").GetComponent<EffectManager>().Text);
		Assert.True(play.wifiMessage.gameObject.activeSelf);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(400, Save().GetMoney());
		Assert.Empty(Host.Exceptions);
	}
}
