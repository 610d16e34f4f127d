/*
 * Tests that drive the menu scene built by MenuScene with simulated taps and back-key presses,
 * then check screen state, save data, PlayerPrefs and what Host recorded. Each test calls Load,
 * often with a callback that adds buttons or screens to screens[0] before the menu opens, and with
 * open: 0 to start on the main screen. A Tap spans two frames, press then release, so checks right
 * after it see the state after release. All tests but one end by asserting Host.Exceptions is
 * empty, so a script error in any frame fails them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu's accounts, screens, options, tips, difficulty, Google Play screens,
// social links and credits, each run from its button with a touch (or the back key).
public class MenuScreensTests : EngineTest
{
	/// <summary>
	/// The path runs down child names from the menu's root; if any name is missing, Transform.Find
	/// returns null and a Tap on that result throws.
	/// </summary>
	static Transform Find(MenuManager menu, string path)
	{
		return menu.transform.Find(path);
	}

	/// <summary>
	/// The device accounts must be set before Load so the menu sees both at start. The 600 goes to
	/// the save in play after loading, and the avatar tap opens the list that menu.accounts then
	/// holds.
	/// </summary>
	static MenuManager LoadWithTwoAccounts()
	{
		PluginHost.DeviceAccounts = new List<string> { "ann@mail.example", "bob@mail.example" };
		MenuManager menu = MenuScene.Load(open: 0);
		Save().AddMoney(600);
		MenuScene.Tap(Find(menu, "Main/Frame/Avatar"));
		return menu;
	}

	/// <summary>
	/// Single throws unless exactly one listed account shows this name, so a duplicate or missing
	/// entry fails here.
	/// </summary>
	static Account Option(MenuManager menu, string user)
	{
		return menu.accounts.GetComponentsInChildren<Account>().Single(a => a.text.Text == user);
	}

	[Fact]
	public void PickingTheOtherDeviceAccountMakesItsSaveTheOneInPlay()
	{
		MenuManager menu = LoadWithTwoAccounts();
		Assert.Equal(2, menu.accounts.GetComponentsInChildren<Account>().Length);

		MenuScene.Tap(Option(menu, "bob@mail.example"));
		// One frame more passes before the checks, which read the state after it.
		Host.Step();

		Assert.Null(menu.accounts);
		Assert.Equal("bob@mail.example", Save().GetUserName());
		// $400 rather than the 600 added before the switch shows the cash text follows the picked
		// account's save.
		Assert.Equal("$400", Find(menu, "Main/Cash").GetComponent<EffectManager>().Text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ADragAcrossTheAccountListPicksNoneAndTheBackKeyClosesTheListWithoutQuitting()
	{
		MenuManager menu = LoadWithTwoAccounts();
		ShowAccounts list = menu.accounts;

		// The finger lifts 20% of the screen height away from where it went down, so the list must
		// treat this as a drag and keep the first account.
		MenuScene.Tap(Option(menu, "bob@mail.example"), new Vector3(0, 0.2f * Screen.height, 0));
		Assert.Equal("ann@mail.example", Save().GetUserName());
		Assert.True(list.gameObject.activeSelf);

		// Escape here only closes the list; the quit check below proves it does not fall through
		// to the main screen's quit.
		MenuScene.Press(KeyCode.Escape);
		Assert.False(list.gameObject.activeSelf);
		Assert.False(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AScreenOpensFromItsButtonAndBackOrTheBackKeyReturnsThenTheBackKeyOnTheMainScreenQuits()
	{
		TransitionButton toOptions = null;
		// Options becomes screens[1]; Link puts the transition button on main and a Back button at
		// (-7, 4) on Options.
		MenuManager menu = MenuScene.Load(m => toOptions = MenuScene.Link(m.screens[0], MenuScene.Options(m).gameObject, -6, -4), open: 0);
		GameObject main = menu.screens[0], options = menu.screens[1];

		MenuScene.Tap(toOptions);
		Assert.True(options.activeSelf);
		Assert.False(main.activeSelf);
		MenuScene.Tap(Find(menu, "Options/Back"));
		Assert.True(main.activeSelf);
		Assert.False(options.activeSelf);

		MenuScene.Tap(toOptions);
		MenuScene.Press(KeyCode.Escape);
		Assert.True(main.activeSelf);
		Assert.False(Host.QuitRequested);

		// Back on the main screen, a second Escape is the one that asks to quit.
		MenuScene.Press(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AMenuOpenedOnAnotherScreenGoesBackToTheMainScreen()
	{
		// Without open, Load uses -1, so the menu opens on the last screen added, Options, and
		// Back must still reach screens[0].
		MenuManager menu = MenuScene.Load(m => MenuScene.Link(m.screens[0], MenuScene.Options(m).gameObject, -6, -4));
		MenuScene.Tap(Find(menu, "Options/Back"));
		Assert.True(menu.screens[0].activeSelf);
		Assert.False(menu.screens[1].activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OptionButtonsStoreEachSettingInTheSaveLightTheirBarsAndTheVolumesFollow()
	{
		MenuManager menu = MenuScene.Load(m => MenuScene.Options(m));
		// Tabs are rows at y = 4 - 1.5 * tab and levels columns at x = 2 * level - 6, so each name
		// hits one button.
		foreach (string button in new[] { "Graphics 2", "Sound 3", "Music 6", "Look 0", "Move 4" })
			MenuScene.Tap(Find(menu, "Options/" + button));

		SaveGame save = Save();
		Assert.Equal(new[] { 2, 3, 6, 0, 4 }, new[] { save.GetSelectedGraphics(), save.GetSelectedSound(), save.GetSelectedMusic(), save.GetSelectedLook(), save.GetSelectedMove() });
		Assert.Equal(new[] { false, true, false }, new[] { "Graphics 1", "Graphics 2", "Graphics 3" }.Select(b => Find(menu, "Options/" + b).GetComponent<SpriteRenderer>().enabled));
		Assert.Equal(new[] { true, true, false }, new[] { "Sound 0", "Sound 3", "Sound 4" }.Select(b => Find(menu, "Options/" + b).GetComponent<SpriteRenderer>().enabled));
		// Sound level 3 of 6 gives 3 / 6 = 0.5 and Music level 6 gives 6 / 6 = 1, checked to three
		// decimals.
		Assert.Equal(0.5f, Find(menu, "Options/Effects").GetComponent<AudioSource>().volume, 3);
		Assert.Equal(1f, Find(menu, "Music").GetComponent<AudioSource>().volume, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DifficultyButtonsSetTheGameDifficulty()
	{
		MenuManager menu = MenuScene.Load(m => MenuScene.Options(m));
		MenuScene.Tap(Find(menu, "Options/Hard"));
		Assert.Equal(GameManager.Difficulty.Hard, GameManager.instance.GetDifficulty());
		MenuScene.Tap(Find(menu, "Options/Easy"));
		Assert.Equal(GameManager.Difficulty.Easy, GameManager.instance.GetDifficulty());
	}

	static MenuManager LoadWithTipsButton()
	{
		return MenuScene.Load(m =>
		{
			ShowButton button = MenuScene.Button<ShowButton>(m.screens[0], "Tips", 6, 4);
			button.target = m.tips;
			button.options = ShowButton.ShowOptions.Show;
		}, open: 0);
	}

	[Fact]
	public void TheTipsWindowBrowsesTheTipsAndKeepsTheShowTipsSwitchInPlayerPrefs()
	{
		MenuManager menu = LoadWithTipsButton();
		MenuScene.Tap(Find(menu, "Main/Tips"));
		TipManager tips = menu.tips.GetComponent<TipManager>();
		// The starting tip is read rather than assumed; the checks below take the tips as a cycle
		// of three.
		int shown = System.Array.IndexOf(tips.tips, tips.tip.sprite);

		MenuScene.Tap(Find(menu, "Tips/Next"));
		Assert.Same(tips.tips[(shown + 1) % 3], tips.tip.sprite);
		MenuScene.Tap(Find(menu, "Tips/Back"));
		MenuScene.Tap(Find(menu, "Tips/Back"));
		// Next then Back twice ends one step behind the start, shown - 1, which is (shown + 2) %
		// 3.
		Assert.Same(tips.tips[(shown + 2) % 3], tips.tip.sprite);

		Assert.True(tips.ok.enabled);
		MenuScene.Tap(Find(menu, "Tips/Show"));
		Assert.False(tips.ok.enabled);
		// Turning the switch off writes 0 under the TIPS key.
		Assert.Equal(0, PlayerPrefs.GetInt("TIPS"));
		MenuScene.Tap(Find(menu, "Tips/Close"));
		Assert.False(menu.tips.activeSelf);
		Assert.Empty(Host.Exceptions);

		// The reloaded game reads the switch back from PlayerPrefs, so the setting survives a
		// restart.
		Assert.False(Restart().tips);
	}

	[Fact]
	public void WhileTheTipsAreOpenTheScreenBehindTakesNoTouch()
	{
		MenuManager menu = LoadWithTipsButton();
		MenuScene.Tap(Find(menu, "Main/Tips"));
		// With the tips open, this avatar tap must not open the account list; after Close the same
		// tap does.
		MenuScene.Tap(Find(menu, "Main/Frame/Avatar"));
		Assert.Null(menu.accounts);

		MenuScene.Tap(Find(menu, "Tips/Close"));
		MenuScene.Tap(Find(menu, "Main/Frame/Avatar"));
		Assert.NotNull(menu.accounts);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheAchievementsAndLeaderboardsButtonsOpenGooglePlaysScreens()
	{
		MenuManager menu = MenuScene.Load(m =>
		{
			MenuScene.Generic(m.screens[0], "ShowAchivmentsUI", null, -6, -4);
			MenuScene.Generic(m.screens[0], "ShowLeaderBoardsUI", null, -4, -4);
		}, online: true, open: 0);
		MenuScene.Tap(Find(menu, "Main/ShowAchivmentsUI"));
		MenuScene.Tap(Find(menu, "Main/ShowLeaderBoardsUI"));
		Assert.Equal(new[] { "achievements", "leaderboards" }, GooglePlayManager.instance.shownUIs);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSocialButtonSlidesOutItsLinksToBeTappedAndSlidesThemBack()
	{
		SocialShow social = null;
		MenuManager menu = MenuScene.Load(m =>
		{
			social = MenuScene.Put(m.screens[0], "Social", 6, -4).AddComponent<SocialShow>();
			social.audioSource = m.GetComponent<AudioSource>();
			social.forwardSound = social.reverseSound = new AudioClip { length = 0.2f };
			social.links = new SpriteRenderer[2];
			for (int i = 0; i < 2; i++)
			{
				social.links[i] = MenuScene.Put(m.screens[0], "Link" + i, 6, -4).AddComponent<SpriteRenderer>();
				social.links[i].gameObject.AddComponent<GoUrl>().url = "https://example.com/" + i;
			}
		}, open: 0);

		MenuScene.Tap(social);
		// Sixty frames give the slide time to finish before positions are read.
		Host.Step(60);
		// Slid out, the second link sits two xDistance to the left of the social button.
		Assert.Equal(social.transform.position.x - 2 * social.xDistance, social.links[1].transform.position.x, 3);
		MenuScene.Tap(social.links[1]);
		Assert.Equal(new[] { "https://example.com/1" }, Host.OpenedUrls);

		MenuScene.Tap(social);
		Host.Step(60);
		Assert.Equal(social.transform.position.x - social.xDistance, social.links[1].transform.position.x, 3);
		MenuScene.Tap(social.links[1]);
		// Slid back, a tap on the link opens nothing more, so only the first URL stays recorded.
		Assert.Single(Host.OpenedUrls);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheCreditsScrollOverTheirSongWithTheMenuMusicOffUntilLeft()
	{
		TransitionButton toCredits = null;
		CreditsFilm credits = null;
		MenuManager menu = MenuScene.Load(m => toCredits = MenuScene.Link(m.screens[0], (credits = MenuScene.Credits(m)).gameObject, -6, -4), open: 0);
		AudioSource music = Find(menu, "Music").GetComponent<AudioSource>();

		MenuScene.Tap(toCredits);
		Assert.False(music.enabled);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// Three hundred frames are expected to be half the 20 s song, leaving the strip near 10,
		// halfway from start -10 to end 30.
		Host.Step(300);
		Assert.InRange(credits.cinta.localPosition.y, 9, 11);
		Host.Step(300);
		// After the song's full length the strip stops exactly at end.
		Assert.Equal(credits.end, credits.cinta.localPosition.y);

		MenuScene.Tap(Find(menu, "Credits/Back"));
		Assert.True(music.enabled);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.Empty(Host.Exceptions);
	}
}
