using UnityEngine;
using Xunit;

// The daily gift, the rewarded video and the achievements: the game's glue to Google Play and Unity
// Ads, from GameManager's start on the device's one account (a new save with $400). The money packs:
// MoneyMenuTests; a video for a minigame: ModesMenuTests; the cloud save: CloudSaveTests.
public class ServicesTests : EngineTest
{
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
