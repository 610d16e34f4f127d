using UnityEngine;
using Xunit;

// J36: bullet time slows the game and its physics step, then brings both back.
public class BulletTimeTests : EngineTest
{
	[Fact]
	public void BulletTimeSlowsThenRestoresTimeAndPhysicsStep()
	{
		TimeManager timeManager = new TimeManager();
		timeManager.BulletTime(0.5f, 2, 1, 2);
		float lowest = 1;
		for (int frame = 0; frame < 300; frame++)
		{
			Host.Step();
			timeManager.Update();
			lowest = Mathf.Min(lowest, Time.timeScale);
			if (frame == 30) Assert.Equal(0.02f * Time.timeScale, Time.fixedDeltaTime, 5);
		}
		Assert.Equal(0.5f, lowest, 3);
		Assert.Equal(1f, Time.timeScale);
	}
}
