using System.IO;
using UnityEngine;
using Xunit;

// J1, J16, J19, J20, J57, J58 and the achievements: the game's glue to Google Play, Unity Ads and
// billing, from GameManager's start on the device's one account (a new save with $400).
public class ServicesTests : EngineTest
{
	static EffectManager Label(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<EffectManager>();
	}

	[Fact]
	public void SignedInStartReportsFourServicesSoTheLoadingScreenLeavesEarly()
	{
		Host.RegisterScene(1, "Menu", null);
		Start();
		Host.Build(() => new GameObject("Loading").AddComponent<LoadingScreen>().loadingIcon = new GameObject("Icon").transform);
		Host.Step(5);

		Assert.Equal(4, GameManager.instance.loadedServices);
		Assert.Equal(1, Application.loadedLevel);
		// Offline, the wait ends at once (10), and the store loaded after that doesn't count past it.
		Assert.Equal(10, Restart().loadedServices);
	}

	[Fact]
	public void GiftPaysOnceADayAndOnlyWhenTheRequestGoesOut()
	{
		GameManager gm = Start();
		SaveGame save = gm.GetActualSave();

		// Signed out, the request fails and pays nothing.
		GooglePlusAPI.instance.ClearDefaultAccount();
		gm.Gift();
		Assert.Equal(400, save.GetMoney());

		gm.Login("player@mail.example");
		gm.Gift();
		gm.Gift();
		Assert.Equal(400 + SaveGame.GIFT, save.GetMoney());
		// The claim is in the save the gift wrote, so a restart doesn't offer the gift again.
		Assert.False(Restart().CanGift());
	}

	[Fact]
	public void MoneyPackIsCreditedOnlyWhenPaidThenThePanelCloses()
	{
		GameManager gm = Start();
		MoreMoney moreMoney = null;
		MoneyPackManager packs = null;
		Host.Build(() =>
		{
			GameObject screen = new GameObject("MoreMoney");
			screen.AddComponent<AudioSource>();
			moreMoney = screen.AddComponent<MoreMoney>();
			moreMoney.audioSource = screen.GetComponent<AudioSource>();
			moreMoney.cash = Label("Cash", screen);
			moreMoney.lockDaily = new GameObject("LockDaily");
			moreMoney.lockGift = new GameObject("LockGift");
			moreMoney.backButton = new GameObject("Back");
			EffectManager[] texts = new EffectManager[6];
			for (int i = 0; i < texts.Length; i++)
			{
				GameObject button = new GameObject("Button" + i);
				button.AddComponent<BoxCollider2D>();
				texts[i] = Label("Text", button);
			}
			moreMoney.bannerText = texts[0]; moreMoney.popUpText = texts[1]; moreMoney.videoText = texts[2];
			moreMoney.giftText = texts[3]; moreMoney.buyText = texts[4]; moreMoney.dailyText = texts[5];
			moreMoney.inApp = new GameObject("InApp");
			packs = moreMoney.inApp.AddComponent<MoneyPackManager>();
			packs.manager = moreMoney;
			packs.price1 = Label("Price1", moreMoney.inApp); packs.price2 = Label("Price2", moreMoney.inApp);
			packs.price3 = Label("Price3", moreMoney.inApp); packs.price4 = Label("Price4", moreMoney.inApp);
			moreMoney.inApp.SetActive(false);
		});
		Host.Step();
		SaveGame save = gm.GetActualSave();

		moreMoney.Buy();
		Assert.Equal("$2.99", packs.price2.Text);
		packs.BuyPack(MoneyPackManager.BuyPackType.Pack2);
		Assert.Equal(400, save.GetMoney());
		Assert.True(moreMoney.inApp.activeSelf);

		BillingStore.Paid = true;
		packs.BuyPack(MoneyPackManager.BuyPackType.Pack2);
		Assert.Equal(400 + 5 * SaveGame.BUY, save.GetMoney());
		Assert.False(moreMoney.inApp.activeSelf);
		Host.Step(40);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FinishedRewardedVideoPaysAndStartsTheMinigameItWasShownFor()
	{
		GameManager gm = Start();
		Host.RegisterScene(5, "Minigame", null);
		PlayMinigame button = null;
		Host.Build(() =>
		{
			GameObject panel = new GameObject("Panel");
			new GameObject("Loading").transform.parent = panel.transform;
			GameObject go = new GameObject("Play");
			go.transform.parent = panel.transform;
			button = go.AddComponent<PlayMinigame>();
			Label("Price", go);
			button.games = new GameObject("Minigames").AddComponent<Minigames>();
			button.price = 800;
			button.level = 5;
		});
		Host.Step();

		// $400 is short of $800 by more than a pop-up pays, so the button asks for a video.
		button.gameObject.SendMessage("OnMouseDown");
		Host.Step(3);

		Assert.Equal(400 + SaveGame.VIDEO - 800, gm.GetActualSave().GetMoney());
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void VideoThatFailsPaysNothingAndUnpausesTheGame()
	{
		Start();
		// Started again offline, the saved account plays on, but Unity Ads never initialises.
		GameManager gm = Restart();
		Assert.False(gm.isVideoLoaded());

		gm.Video();
		Host.Step(2);

		Assert.Equal(400, gm.GetActualSave().GetMoney());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CloudSaveCarriesTheSaveToAFreshDeviceWhereItCanBeDeleted()
	{
		GameManager gm = Start();
		gm.GetActualSave().AddMoney(600);
		gm.DirectCloudSave();
		Host.Step(2);

		File.Delete(prefsFile);
		gm = Restart(true);
		Assert.Equal(1000, gm.GetActualSave().GetMoney());

		BorrarSave borrar = null;
		Host.Build(() => borrar = new GameObject("Borrar").AddComponent<BorrarSave>());
		Host.Step();
		borrar.gameObject.SendMessage("OnMouseDown");
		Assert.Empty(Directory.GetFiles(PluginHost.SavedGamesFolder));
	}

	[Fact]
	public void GameEventsReachGooglePlayAndKeepTheSaveStatistics()
	{
		GameManager gm = Start();
		SaveGame save = gm.GetActualSave();

		save.BuyWeapon(Weapon.WpnType.Revolver);
		gm.achievementsManager.ZombieDie(LevelManager.DamageType.Melee);
		gm.achievementsManager.ZombieDie(LevelManager.DamageType.RevolverNormal);
		gm.achievementsManager.HeadOff(LevelManager.DamageType.RevolverNormal);

		GooglePlayManager gplay = GooglePlayManager.instance;
		// The Baseball of the starting pack was bought before sign-in, so it never reached Google Play.
		Assert.Equal(new[] { "weapon_revolver" }, gplay.unlockedAchievements);
		Assert.Equal(2, gplay.achievementSteps[AchievementsManager.ZOMBIE_KILLER]);
		Assert.Equal(1, gplay.achievementSteps[AchievementsManager.CLOSE_COMBAT]);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { save.Kills(), save.Beated(), save.HeadCount() });
	}
}
