using UnityEngine;
using Xunit;

// The player's in-level controls, each from a finger on its HUD control through
// AreaManager, InputManager and the player's gun, with the clip events the gun's model would send.
public class LevelControlsTests : EngineTest
{
	// A finger dragged on the move pad walks the player; held by the pad, it steers on as it slides
	// onto the fire button, which does not fire; lifted, the player stops.
	[Fact]
	public void AFingerDraggedOnTheMovePadWalksThePlayerAndDoesNotFireOnTheButtonItCrosses()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			Vector3 start = scene.player.transform.position;
			LevelScene.Drag(scene.move, new Vector2(0, 200));
			Host.Step(30);
			Assert.True(scene.player.transform.position.z - start.z > 1);
			Host.SetInput(touches: new[] { LevelScene.Finger(0, LevelScene.On(scene.shot)) });
			Host.Step(2);
			Assert.True(scene.player.GetComponent<CharacterMotor>().inputMoveDirection.x > 0);
			LevelScene.Release();
			Host.Step(30);
			Vector3 stopped = scene.player.transform.position;
			Host.Step(10);
			Assert.Equal(stopped, scene.player.transform.position);
			Assert.True(scene.Gun.isIdle());
			LevelScene.NoExceptions();
		}
	}

	// The move pad's full push is divided by the gun's weight, and by 1.5 more while aiming.
	[Fact]
	public void AimingSlowsTheMovePad()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
		{
			CharacterMotor motor = scene.player.GetComponent<CharacterMotor>();
			LevelScene.Drag(scene.move, new Vector2(0, 300));
			Assert.Equal(1, motor.inputMoveDirection.magnitude, 3);
			LevelScene.Release();
			LevelScene.Tap(scene.aim);
			Assert.True(scene.Gun.isAiming());
			LevelScene.Drag(scene.move, new Vector2(0, 300));
			Assert.Equal(1 / 1.5f, motor.inputMoveDirection.magnitude, 3);
			LevelScene.NoExceptions();
		}
	}

	// The ladder: walked into a ladder's trigger, the player climbs it at the ladder speed while the
	// move pad is pushed forward, and leaves it past the top.
	[Fact]
	public void TheMovePadClimbsALadderAndThePlayerLeavesItPastTheTop()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			LadderAction ladder = scene.Trigger<LadderAction>(new Vector3(0, 2, 3));
			ladder.GetComponent<BoxCollider>().size = new Vector3(2, 4, 1);
			Host.Step();
			scene.Walk(new Vector3(0, 1, 2.5f));
			Host.Step();
			Assert.True(scene.fps.isOnLadder());
			LevelScene.Drag(scene.move, new Vector2(0, Screen.height / 2f));
			float y = scene.player.transform.position.y;
			Host.Step(6);
			Assert.Equal(y + 6 * Time.deltaTime * scene.fps.ladderSpeed, scene.player.transform.position.y, 1);
			LevelScene.StepUntil(() => !scene.fps.isOnLadder(), frames: 60);
			Assert.True(scene.player.transform.position.y > 4);
			LevelScene.NoExceptions();
		}
	}

	// The look pad turns the view; the pitch stops at 75 degrees.
	[Fact]
	public void TheLookPadTurnsTheViewWithThePitchClamped()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
		{
			Transform body = scene.fps.playerBody;
			LevelScene.Drag(scene.look, new Vector2(100, 0), 10);
			Assert.True(Vector3.Angle(Vector3.forward, body.forward) > 10);
			LevelScene.Drag(scene.look, new Vector2(0, 400), 40);
			Host.Step(10);
			float pitch = 90 - Vector3.Angle(Vector3.up, body.forward);
			Assert.Equal(75, pitch, 0);
			LevelScene.NoExceptions();
		}
	}

	// The fire button shoots; the bullet the shot clip launches hurts the zombie in the line of
	// fire and the one behind it, but stops there, and the round is spent from the magazine filled
	// from the save's pool. The hurt zombie comes for the player.
	[Fact]
	public void TheFireButtonShootsAZombieInTheLineOfFireAndSpendsARound()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			// The zombie prefab names its body on the spine's hit box, as set in the editor; this zombie
			// stands still.
			scene.zombiePrefab.GetComponentInChildren<HitBody>().controller = scene.zombiePrefab.GetComponent<ZombieController>();
			ZombieController zombie = scene.Zombie(new Vector3(0, 0, 8)).GetComponent<ZombieController>();
			zombie.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			ZombieController second = scene.Zombie(new Vector3(0, 0, 10)).GetComponent<ZombieController>();
			ZombieController third = scene.Zombie(new Vector3(0, 0, 12)).GetComponent<ZombieController>();
			Host.Step();
			Assert.False(scene.aim.gameObject.activeSelf);
			LevelScene.Tap(scene.shot);
			Assert.True(scene.Gun.isShooting());
			Assert.True(scene.GunModel.GetComponent<Animator>().GetBool("Shot"));
			Host.AnimationEvent(scene.GunModel, "StartShot", 0);
			Host.Step();
			Host.AnimationEvent(scene.GunModel, "EndShot");
			Host.Step();
			Assert.True(zombie.health < 100);
			Assert.True(second.health < 100);
			Assert.Equal(100, third.health);
			Assert.True(scene.Gun.isIdle());
			Assert.Equal(5, scene.Gun.magazines[0].GetBullets());
			Assert.Equal(84, scene.Save.GetAmmoCount(Weapon.WpnType.Revolver, 0));
			// Hurt, it comes for the player.
			LevelScene.StepUntil(() => Vector3.Distance(zombie.transform.position, scene.player.transform.position) < 4, frames: 300);
			LevelScene.NoExceptions();
		}
	}

	// A fat zombie shot twice bursts; its blast hurts another fat zombie 6 m away, which
	// lives on, so Google Play hears of no kill by the blast.
	[Fact]
	public void AFatZombieShotBurstsAndTheNeighbourItHurtsIsNoKill()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			HitFat Fat(Vector3 at)
			{
				GameObject fat = new GameObject("Fat") { layer = LevelScene.Zombies };
				fat.transform.position = at;
				fat.AddComponent<NavMeshAgent>();
				fat.AddComponent<Animator>();
				fat.AddComponent<ControllerLOD>();
				fat.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
				fat.AddComponent<FatZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
				HitFat hit = fat.AddComponent<HitFat>();
				hit.explosion = new GameObject("Blast");
				return hit;
			}
			HitFat shot = Fat(new Vector3(0, 0, 12)), near = Fat(new Vector3(6, 0, 12));
			scene.Fire();
			scene.Fire();
			Assert.False(shot);
			Assert.InRange(near.life, 0, 49);
			Assert.DoesNotContain(AchievementsManager.BUTTERFLY_EFFECT, GooglePlayManager.instance.unlockedAchievements);
			LevelScene.NoExceptions();
		}
	}

	// With the magazine and the pool empty, the fire button does nothing.
	[Fact]
	public void AnEmptyGunDoesNotShoot()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Save.SpendBullets(Weapon.WpnType.Revolver, 0, 84);
			for (int i = 0; i < 6; i++) scene.Fire();
			Assert.True(scene.Gun.magazines[0].isEmpty());
			Assert.True(scene.Gun.isIdle());
			LevelScene.Tap(scene.shot);
			Assert.True(scene.Gun.isIdle());
			LevelScene.NoExceptions();
		}
	}

	// The sparks of a shot face out of the wall it strikes, back at the shooter: the
	// wall's own hit effect, and the bullet's spray on the plain wall behind it.
	[Fact]
	public void ImpactEffectsFaceOutOfTheStruckWall()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			Bullet bullet = scene.Gun.magazines[0].bullets[0].GetComponent<Bullet>();
			bullet.layerMask = 1 << LevelScene.Wall;
			bullet.defaultParticle = Host.MarkPrefab(new GameObject("Spray"));
			GameObject[] walls = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				walls[i] = new GameObject("Wall") { layer = LevelScene.Wall };
				walls[i].AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
				walls[i].transform.position = new Vector3(0, 1.5f, 5 + 3 * i);
			}
			walls[0].AddComponent<HitSurface>().particle = Host.MarkPrefab(new GameObject("Sparks"));
			scene.Fire();
			Assert.Equal(-1, walls[0].transform.Find("Sparks(Clone)").forward.z, 3);
			Assert.Equal(-1, GameObject.Find("Spray(Clone)").transform.forward.z, 3);
			LevelScene.NoExceptions();
		}
	}

	// The aim button raises a scoped gun to the eye and opens the scope, which swaps the pads for
	// the sniper area; spreading two fingers on it zooms in.
	[Fact]
	public void AimingAScopedGunOpensTheScopeAndAPinchZooms()
	{
		Start();
		LevelScene.Fit(Weapon.WpnType.M4, Addon.AddType.Zoom);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
		{
			LevelScene.Tap(scene.aim);
			Host.Step(60);
			Assert.True(scene.Gun.isScoped());
			Assert.True(scene.sniper.gameObject.activeSelf);
			Assert.False(scene.move.gameObject.activeSelf);
			float fov = scene.fps.playerCamera.fieldOfView;
			Vector2 a = new Vector2(400, 200), b = new Vector2(700, 200);
			Host.SetInput(touches: new[] { LevelScene.Finger(0, a) });
			Host.Step();
			Host.SetInput(touches: new[] { LevelScene.Finger(0, a), LevelScene.Finger(1, b) });
			Host.Step();
			Host.SetInput(touches: new[] { LevelScene.Finger(0, a), LevelScene.Finger(1, b + new Vector2(200, 0)) });
			Host.Step();
			Assert.True(scene.fps.playerCamera.fieldOfView < fov - 1);
			LevelScene.NoExceptions();
		}
	}

	// The reload button refills a part-spent magazine from the pool; an ammo button returns the
	// loaded rounds to the pool and loads the other kind.
	[Fact]
	public void ReloadRefillsTheMagazineAndAnAmmoButtonLoadsAnotherKind()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Fire();
			LevelScene.Tap(scene.reload);
			Assert.True(scene.Gun.isReloading());
			Host.AnimationEvent(scene.GunModel, "EndReload");
			Host.AnimationEvent(scene.GunModel, "EndBolt");
			Assert.Equal(6, scene.Gun.magazines[0].GetBullets());
			Assert.Equal(83, scene.Save.GetAmmoCount(Weapon.WpnType.Revolver, 0));
			LevelScene.Tap(scene.ammo[1]);
			Assert.Equal(1, scene.Gun.GetSelectedMagazine());
			Assert.Equal(89, scene.Save.GetAmmoCount(Weapon.WpnType.Revolver, 0));
			Host.AnimationEvent(scene.GunModel, "EndReload");
			Assert.Equal(6, scene.Gun.magazines[1].GetBullets());
			Assert.Equal(84, scene.Save.GetAmmoCount(Weapon.WpnType.Revolver, 1));
			LevelScene.NoExceptions();
		}
	}

	// A full magazine is not reloaded, and no ammo switch is taken while reloading.
	[Fact]
	public void AFullMagazineIsNotReloadedAndAmmoIsNotSwitchedWhileReloading()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			LevelScene.Tap(scene.reload);
			Assert.True(scene.Gun.isIdle());
			LevelScene.Tap(scene.ammo[1]);
			Assert.True(scene.Gun.isReloading());
			LevelScene.Tap(scene.ammo[0]);
			Assert.Equal(1, scene.Gun.GetSelectedMagazine());
			LevelScene.NoExceptions();
		}
	}

	// With the gun's standard magazine endless, an ammo button whose kind has no rounds
	// left, loaded or in the pool, is refused.
	[Fact]
	public void AnAmmoKindWithNoRoundsIsNotLoadedOverAnEndlessMagazine()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Gun.magazines[0].infinite = true;
			scene.Save.SpendBullets(Weapon.WpnType.Revolver, 1, 90);
			LevelScene.Tap(scene.ammo[1]);
			Assert.Equal(0, scene.Gun.GetSelectedMagazine());
			Assert.True(scene.Gun.isIdle());
			LevelScene.NoExceptions();
		}
	}

	// The weapon wheel's button packs the gun in hand and raises the next one.
	[Fact]
	public void TheWeaponButtonSwitchesToTheNextGun()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver, Weapon.WpnType.M4))
		{
			scene.Switch(Weapon.WpnType.M4);
			Assert.True(scene.aim.gameObject.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	// A gun that is not idle (here, shooting) is not packed.
	[Fact]
	public void TheWeaponIsNotSwitchedWhileShooting()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver, Weapon.WpnType.M4))
		{
			LevelScene.Tap(scene.shot);
			LevelScene.Tap(scene.gui.changeWeapon.nextButton);
			Host.Step(100);
			Assert.Equal(Weapon.WpnType.Revolver, scene.Gun.weaponType);
			Assert.True(scene.Gun.isShooting());
			LevelScene.NoExceptions();
		}
	}

	// The laser button, shown for a gun with the laser fitted, turns its laser on; a gun without
	// it fitted (even bought) shows no button.
	[Fact]
	public void TheLaserButtonTurnsTheFittedLaserOn()
	{
		Start();
		LevelScene.Fit(Weapon.WpnType.M4, Addon.AddType.Laser);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
		{
			Laser laser = scene.Gun.GetComponentInChildren<Laser>();
			Assert.Null(laser);
			LevelScene.Tap(scene.laser);
			Assert.True(scene.Gun.isLaserActive());
			Assert.NotNull(scene.Gun.GetComponentInChildren<Laser>());
			LevelScene.NoExceptions();
		}
		LevelScene.Fit(Weapon.WpnType.M4, Addon.AddType.Laser, false);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
			Assert.False(scene.laser.gameObject.activeSelf);
	}

	// The grenade launcher fires once its 50 s cooldown is over, and the grenade's blast kills
	// the zombie where it lands; before that the button does nothing.
	[Fact]
	public void TheGrenadeLauncherFiresAfterItsCooldown()
	{
		Start();
		LevelScene.Fit(Weapon.WpnType.M4, Addon.AddType.Launcher);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.M4))
		{
			LevelScene.Tap(scene.launcher);
			Host.Step(30);
			Assert.Null(Object.FindObjectOfType<GrenadeBullet>());
			Host.FrameStep = 1;
			Host.Step(50);
			Host.FrameStep = 1 / 30f;
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 16));
			zombie.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			LevelScene.Tap(scene.launcher);
			LevelScene.StepUntil(() => Object.FindObjectOfType<GrenadeBullet>(), frames: 100);
			Host.Step(60);
			Assert.Null(Object.FindObjectOfType<GrenadeBullet>());
			Assert.True(zombie.GetComponent<ZombieController>().isDead());
			LevelScene.NoExceptions();
		}
	}

	// A swipe on the melee pad swings the bat, which hurts the zombie the swing carries it into
	// and wears the bat in the save; worn out, it breaks, leaves the loadout and must be bought again,
	// new. Holding the swipe in one direction swings once.
	[Fact]
	public void ASwipeSwingsTheBatWhichHurtsAZombieAndBreaksWhenWornOut()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Baseball))
		{
			scene.Save.DamageWeapon(Weapon.WpnType.Baseball, 99.9999f);
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 3));
			zombie.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			int swings = 0;
			InputManager.MeleeHandler count = trigger => swings++;
			InputManager.MeleeEvent += count;
			LevelScene.Drag(scene.melee, new Vector2(300, 0), 10);
			InputManager.MeleeEvent -= count;
			Assert.Equal(1, swings);
			MeleeWeapon bat = scene.Gun.GetComponentInChildren<MeleeWeapon>();
			Assert.True(bat.isAttacking());
			bat.transform.position = zombie.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position;
			Host.Step(2);
			Assert.True(zombie.GetComponent<ZombieController>().health < 100);
			Assert.False(scene.Save.WeaponBuyed(Weapon.WpnType.Baseball));
			Assert.Equal((int)Weapon.WpnType.Nothing, scene.Save.GetSlotA());
			Assert.Equal(bat.damage * 0.1f, bat.GetDamage());
			Host.AnimationEvent(scene.GunModel, "EndAttack");
			Assert.False(bat.isAttacking());
			Assert.Equal(SaveGame.SaveMessage.Buyed, scene.Save.BuyWeapon(Weapon.WpnType.Baseball));
			Assert.Equal(100, scene.Save.GetWeaponEndurance(Weapon.WpnType.Baseball));
			LevelScene.NoExceptions();
		}
	}

	// 30 s into the level the double revolver's aim button shows; it starts double mode (the
	// aim pads replace move and look, no pause, bullet time), a tap on a zombie queues a shot that a
	// hand fires at it, and after a quiet spell the mode ends and gives the pads back.
	[Fact]
	public void DoubleModeShootsTheTappedZombieThenEnds()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.DoubleRevolver))
		{
			Host.Step();
			Assert.False(scene.aim.gameObject.activeSelf);
			Host.FrameStep = 1;
			Host.Step(31);
			Host.FrameStep = 1 / 30f;
			Assert.True(scene.aim.gameObject.activeSelf);
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 6));
			zombie.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			LevelScene.Tap(scene.aim);
			Assert.True(scene.Gun.IsDoubleMode());
			Assert.True(scene.aimLeft.gameObject.activeSelf);
			Assert.False(scene.move.gameObject.activeSelf);
			Assert.False(scene.pause.enabled);
			MenuScene.Tap(zombie.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine));
			Assert.True(Time.timeScale < 1);
			GameObject hand = scene.Gun.doubleWeapon.rightHand.gameObject;
			LevelScene.StepUntil(() => hand.GetComponent<Animator>().GetBool("Shot"), frames: 1000);
			Host.AnimationEvent(hand, "StartShot");
			Host.Step();
			Host.AnimationEvent(hand, "EndShot");
			LevelScene.StepUntil(() => !scene.Gun.IsDoubleMode(), frames: 1000);
			Assert.True(zombie.GetComponent<ZombieController>().health < 100);
			Assert.True(scene.move.gameObject.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	// In the double uzi's mode with its laser on, a hand's beam ends on the zombie
	// in front instead of running the gun's full range.
	[Fact]
	public void TheDoubleUziLaserEndsOnTheZombieInFront()
	{
		Start();
		LevelScene.Fit(Weapon.WpnType.DoubleUzi, Addon.AddType.Laser);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.DoubleUzi))
		{
			LevelScene.Tap(scene.laser);
			Host.FrameStep = 1;
			Host.Step(31);
			Host.FrameStep = 1 / 30f;
			scene.Zombie(new Vector3(0, 0, 6)).GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			LevelScene.Tap(scene.aim);
			Assert.True(scene.Gun.IsDoubleMode());
			Laser beam = scene.Gun.doubleWeapon.rightHand.laser;
			Assert.True(beam.gameObject.activeSelf);
			Assert.InRange(beam.cylinder.localScale.y, 2.5f, 3);
			LevelScene.NoExceptions();
		}
	}
}
