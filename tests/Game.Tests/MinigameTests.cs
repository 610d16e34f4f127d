using UnityEngine;
using Xunit;

// The soccer and runner minigames, from their managers' start.
public class MinigameTests : EngineTest
{
	/// <summary>Waits for the next kicker at the spot, lets its bars run some frames, then taps three
	/// times on the screen (Input.touches, as the kicker reads them).</summary>
	static SoccerPlayer Kick(SoccerPlayer last, int wait)
	{
		LevelScene.StepUntil(() => Object.FindObjectOfType<SoccerPlayer>() != last);
		Host.Step(wait);
		for (int i = 0; i < 3; i++)
		{
			Host.SetInput(touches: new[] { LevelScene.Finger(0, new Vector2(640, 360)) });
			Host.Step();
			LevelScene.Release();
		}
		return Object.FindObjectOfType<SoccerPlayer>();
	}

	// Taps at once lock a straight shot that scores; a shot whose first tap waits for the bar's
	// end goes wide, and the miss is forgiven once (a new kick without the extra shot); the second
	// miss ends the game.
	[Fact]
	public void ThreeTapsShootAGoalCountsAndTheSecondMissEndsTheGame()
	{
		Start();
		LevelScene.Soccer();
		SoccerPlayer kicker = Kick(null, 0);
		LevelScene.StepUntil(() => kicker.goals.Text == "1");
		kicker = Kick(kicker, 5);
		kicker = Kick(kicker, 5);
		Assert.False(kicker.extraShot.activeSelf);
		Assert.Equal("1", kicker.goals.Text);
		LevelScene.StepUntil(() => kicker.popUpDead.activeSelf);
		Assert.Equal(1, GooglePlayManager.instance.leaderboardScores[AchievementsManager.LB_SOCCER]);
		LevelScene.NoExceptions();
	}

	/// <summary>Runs until a ZombieRunner on the lane reaches the player, and sends its attack clip's
	/// event.</summary>
	static void Bite(PlayerRunner player)
	{
		System.Func<ZombieRunner> near = () => System.Array.Find(Object.FindObjectsOfType<ZombieRunner>(),
			r => Vector3.Distance(r.transform.position, player.transform.position) < 2);
		LevelScene.StepUntil(() => near());
		Host.AnimationEvent(near().gameObject, "ZombieAttack");
		Host.Step();
	}

	/// <summary>A finger on the screen at x (of 1280), moved right by dx the next frame, lifted.</summary>
	static void Drag(float x, float dx)
	{
		Host.SetInput(touches: new[] { LevelScene.Finger(0, new Vector2(x, 360)) });
		Host.Step();
		Host.SetInput(touches: new[] { LevelScene.Finger(0, new Vector2(x + dx, 360)) });
		Host.Step();
		LevelScene.Release();
	}

	// Obstacles bring a zombie whose bite leaves the player dying; the first-aid kit comes, and
	// the left Uzi, aimed on the left pad, shoots it and heals; the pads turn each Uzi only within its
	// side's limits; two more bites end the run, whose distance is shown and sent.
	[Fact]
	public void TheRunnerIsHealedByTheKitItShootsAndEndsWithItsDistance()
	{
		Start();
		RunnerGame game = LevelScene.Runner();
		PlayerRunner player = game.GetPlayer();
		Bite(player);
		Assert.True(player.isDying());
		LevelScene.StepUntil(() => Object.FindObjectOfType<HitSafe>());
		UziRunner[] uzis = Object.FindObjectsOfType<UziRunner>();
		UziRunner left = System.Array.Find(uzis, u => u.type == UziRunner.UziRunnerType.Left);
		UziRunner right = System.Array.Find(uzis, u => u.type == UziRunner.UziRunnerType.Right);
		Drag(100, 1);
		Host.AnimationEvent(left.gameObject, "StartShot");
		Host.Step(2);
		Assert.False(player.isDying());
		Drag(100, 500);
		Drag(1100, 500);
		Assert.Equal(20, Vector3.Angle(Vector3.forward, left.transform.parent.localRotation * Vector3.forward), 1);
		Assert.Equal(45, Vector3.Angle(Vector3.forward, right.transform.parent.localRotation * Vector3.forward), 1);
		Bite(player);
		Bite(player);
		Assert.True(game.diePrefab.activeSelf);
		Assert.Equal(0.005f, Time.timeScale);
		long meters = GooglePlayManager.instance.leaderboardScores[AchievementsManager.LB_RUNNER];
		Assert.True(meters > 10);
		Assert.Contains(player.meterInfo.Text, new[] { meters + " M", meters + 1 + " M" });
		LevelScene.NoExceptions();
	}
}
