using System;
using UnityEngine;
using Xunit;

// J26 and J28 and the touch routing under every in-level control: a finger set through the engine's
// input reaches the HUD's TouchAreas through GameManager's AreaManager, then InputManager and the
// player.
public class ControlsTests : EngineTest, IDisposable
{
	readonly GameObject player;
	readonly GunController gun;

	// Screen points (1280 x 720) on the move pad (lower left) and the fire button (lower right).
	static readonly Vector2 onPad = new Vector2(300, 200), onFire = new Vector2(1100, 150);

	public ControlsTests()
	{
		Start();
		player = PlayerScene.Level();
		gun = player.GetComponent<FPSController>().gun;
		Assert.Empty(Host.Exceptions);
	}

	public new void Dispose()
	{
		PlayerScene.Leave(player);
		base.Dispose();
	}

	static Touch Finger(int id, Vector2 position)
	{
		return new Touch { fingerId = id, position = position };
	}

	[Fact]
	public void AFingerDraggedOnTheMovePadWalksThePlayer()
	{
		Vector3 start = player.transform.position;
		Host.SetInput(touches: new[] { Finger(0, onPad) });
		Host.Step();
		Host.SetInput(touches: new[] { Finger(0, onPad + new Vector2(0, 200)) });
		Host.Step(30);
		Assert.True(player.transform.position.z - start.z > 1);
		Host.SetInput();
		Host.Step(30);
		Vector3 stopped = player.transform.position;
		Host.Step(10);
		Assert.Equal(stopped, player.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ATapOnTheFireButtonFiresTheGun()
	{
		Host.SetInput(touches: new[] { Finger(3, onFire) });
		Host.Step(2);
		Assert.True(gun.isShooting());
		Assert.True(gun.weaponPoint.GetComponent<Animator>().GetBool("Shot"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFingerHeldByTheMovePadDoesNotPressTheFireButtonItCrosses()
	{
		Host.SetInput(touches: new[] { Finger(0, onPad) });
		Host.Step();
		Host.SetInput(touches: new[] { Finger(0, onFire) });
		Host.Step(2);
		Assert.True(player.GetComponent<CharacterMotor>().inputMoveDirection.x > 0);
		Host.SetInput();
		Host.Step(2);
		Assert.True(gun.isIdle());
		Assert.Empty(Host.Exceptions);
	}
}
