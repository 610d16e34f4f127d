/*
 * Opens the more-money screen with Load, which keeps its MoreMoney in a field, and taps buttons by
 * child path through Tap. Load must come before Tap in each test. The tests check the save's
 * money, the lock and notice objects, and the Google Play or ad calls.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The "more money" screen's buttons, each a ButtonGeneric sending its name to MoreMoney, on a
// new save ($400); online the game is signed in to Google Play.
public class MoneyMenuTests : EngineTest
{
	MoreMoney money;

	SaveGame Load(bool online)
	{
		MenuScene.Load(m => money = MenuScene.Money(m), online);
		return GameManager.instance.GetActualSave();
	}

	void Tap(string button)
	{
		MenuScene.Tap(money.transform.Find(button));
	}

	// On a device that writes dates day first.
	[Fact]
	public void TheDailyRewardPaysOnceAndThenLocks()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The day-first culture holds for both the claim and the restart. The finally block puts
		// the previous culture back even when an assertion fails.
		CultureInfo.CurrentCulture = new CultureInfo("en-GB");
		try
		{
			SaveGame save = Load(false);
			Tap("Daily");
			// The second tap pays nothing more.
			Tap("Daily");
			Assert.Equal(400 + SaveGame.DAILY, save.GetMoney());
			Assert.True(money.lockDaily.activeSelf);
			Assert.Empty(Host.Exceptions);

			// The claim is in the save the reward wrote: the next start doesn't pay it again.
			GameManager gm = Restart();
			Assert.Equal(400 + SaveGame.DAILY, gm.GetActualSave().GetMoney());
			Assert.False(gm.CanDaily());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheGiftGoesToGooglePlayAndPays()
	{
		SaveGame save = Load(true);
		Tap("Gift");
		Assert.Single(GooglePlayManager.instance.giftRequests);
		Assert.Equal(400 + SaveGame.GIFT, save.GetMoney());
		Assert.True(money.lockGift.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheBannerPaysEachThreeSecondsOnScreenAndForAClickUntilTurnedOff()
	{
		SaveGame save = Load(true);
		Tap("Banner");
		// While the banner is on screen these 100 frames pay BANNER once, and a tap on the banner
		// adds CLICK.
		Host.Step(100);
		Assert.Equal(400 + SaveGame.BANNER, save.GetMoney());
		GoogleMobileAd.TapBanner();
		Assert.Equal(400 + SaveGame.BANNER + SaveGame.CLICK, save.GetMoney());

		Tap("Banner");
		// The second tap turns the banner off. Later frames and taps pay nothing.
		Assert.False(save.GetBanner());
		Host.Step(200);
		GoogleMobileAd.TapBanner();
		Assert.Equal(400 + SaveGame.BANNER + SaveGame.CLICK, save.GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheInterstitialAndTheRewardedVideoPayWhenShownAndATapOnTheInterstitialPaysTheClick()
	{
		SaveGame save = Load(true);
		// The click is queued before the interstitial shows, so the first showing pays POPUP plus
		// CLICK. The second showing, with no click queued, pays POPUP only.
		GoogleMobileAd.TapInterstitial();
		Tap("PopUp");
		Assert.Equal(400 + SaveGame.POPUP + SaveGame.CLICK, save.GetMoney());
		Tap("PopUp");
		Assert.Equal(400 + 2 * SaveGame.POPUP + SaveGame.CLICK, save.GetMoney());
		Tap("Video");
		// The video's reward is paid on the next frame, and the time scale is back at 1
		// afterwards.
		Host.Step();
		Assert.Equal(400 + 2 * SaveGame.POPUP + SaveGame.CLICK + SaveGame.VIDEO, save.GetMoney());
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	// The billing stand-in answers unpaid until the test says paid.
	[Fact]
	public void AMoneyPackPaysOnlyWhenPaidAndTheOpenPanelHoldsTheOtherButtonsUntilClosed()
	{
		SaveGame save = Load(true);
		Tap("Buy");
		Assert.True(money.inApp.activeSelf);
		Assert.Equal("$0.99", money.inApp.GetComponent<MoneyPackManager>().price1.Text);

		Tap("InApp/Pack1");
		// Neither the unpaid pack nor Daily, behind the open panel, changes the money.
		Tap("Daily");
		Assert.Equal(400, save.GetMoney());
		Assert.True(money.inApp.activeSelf);

		MenuScene.Press(KeyCode.Escape);
		Assert.False(money.inApp.activeSelf);
		Tap("Daily");
		Assert.Equal(400 + SaveGame.DAILY, save.GetMoney());

		Tap("Buy");
		BillingStore.Paid = true;
		Tap("InApp/Pack2");
		// Pack2 pays five times BUY and closes the panel.
		Assert.Equal(400 + SaveGame.DAILY + 5 * SaveGame.BUY, save.GetMoney());
		Assert.False(money.inApp.activeSelf);
		Host.Step(40);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OfflineTheAdGiftAndPackButtonsShowTheNoConnectionNotice()
	{
		SaveGame save = Load(false);
		foreach (string button in new[] { "PopUp", "Video", "Gift", "Buy" })
		{
			// 150 frames let the previous button's notice fade out, as checked next. Each tap then
			// shows the notice fully opaque.
			Host.Step(150);
			Assert.False(money.wifiMessage.gameObject.activeSelf);
			Tap(button);
			Assert.True(money.wifiMessage.gameObject.activeSelf, button);
			Assert.Equal(1f, money.wifiMessage.GetComponentInChildren<SpriteRenderer>().color.a);
		}
		// Buy opens no panel offline, and no button changes the $400.
		Assert.False(money.inApp.activeSelf);
		Assert.Equal(400, save.GetMoney());
		Assert.Empty(Host.Exceptions);
	}
}
