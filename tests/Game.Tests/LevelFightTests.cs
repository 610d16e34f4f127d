using UnityEngine;
using Xunit;

// The fight with the level's zombies: bullet time from the damage dealt, zombies that
// chase and hit the player (the attack clip's event sent as the clip would), and a survivor whose
// death fails the level.
public class LevelFightTests : EngineTest
{
	// Damage dealt charges the level's bullet time; kept over the limit, it slows the game (and its
	// physics step) down to half speed through GameManager's TimeManager, then brings it back.
	[Fact]
	public void DamageDealtStartsBulletTime()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			ZombieController zombie = scene.Zombie(new Vector3(0, 0, 8)).GetComponent<ZombieController>();
			Host.Step();
			Transform spine = zombie.GetBone(HumanBodyBones.Spine);
			for (int i = 0; i < 200 && Time.timeScale == 1; i++)
			{
				zombie.Damage(spine, 100, 1, false);
				Host.Step();
			}
			Assert.Equal(1, scene.gui.stateScreen.color.g);
			float lowest = 1;
			for (int frame = 0; frame < 300; frame++)
			{
				Host.Step();
				lowest = Mathf.Min(lowest, Time.timeScale);
				if (frame == 30) Assert.Equal(0.02f * Time.timeScale, Time.fixedDeltaTime, 5);
			}
			Assert.Equal(0.5f, lowest, 3);
			Assert.Equal(1f, Time.timeScale);
			// The level's own bullet time trigger, its fade-out as short as its half speed, also ends
			// back at full speed.
			scene.Trigger<BulletTimeAction>(new Vector3(0, 1, -10)).fadeOut = 0.5f;
			Host.Step();
			scene.Walk(new Vector3(0, 1, -10));
			LevelScene.StepUntil(() => Time.timeScale < 1, frames: 10);
			Host.Step(300);
			Assert.Equal(1f, Time.timeScale);
			LevelScene.NoExceptions();
		}
	}

	// A zombie chases the player and its attack hurts; the extra life revives the player once
	// (full health, the zombies near thrown off), and the next death shows the dead window.
	[Fact]
	public void AZombieHitsThePlayerWhoRevivesOnceThenDies()
	{
		Start();
		GameManager.instance.ExtraLife(true);
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 8));
			Animator anim = zombie.GetComponent<Animator>();
			GameObject aside = scene.Zombie(new Vector3(6, 0, -6));
			aside.GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			LevelScene.StepUntil(() => anim.GetBool("Attack"), frames: 300);
			Assert.True(Vector3.Distance(zombie.transform.position, scene.player.transform.position) < 2.9f);
			Host.Step(15);
			Host.AnimationEvent(zombie, "ZombieAttack", 0);
			Host.Step();
			Assert.True(scene.fps.dyingSource.volume > 0.04f);
			bool revived = false;
			for (int i = 0; i < 100 && !scene.gui.deadWindow.activeSelf; i++)
			{
				Host.AnimationEvent(zombie, "ZombieAttack", 0);
				Host.Step(10);
				if (!revived && Time.timeScale < 1)
				{
					revived = true;
					Assert.Equal(0, scene.fps.dyingSource.volume, 1);
					// The zombie standing about 7 m away, beyond the revival's push, is not thrown (nor pulled in).
					Rigidbody hips = aside.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>();
					for (int frame = 0; frame < 60; frame++)
					{
						Host.Step();
						Assert.True(hips.velocity.magnitude < 0.1f);
					}
					Assert.False(anim.enabled);
					zombie = scene.Zombie(scene.player.transform.position + new Vector3(0, -1, 1.5f));
					Host.Step(15);
				}
			}
			Assert.True(revived);
			Assert.True(scene.gui.deadWindow.activeSelf);
			Assert.False(scene.gui.finishWindow.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			LevelScene.NoExceptions();
		}
	}

	// A zombie drawn in body LOD sets of one renderer each shows its nearest set once it
	// is alive, so it is seen swinging at the player.
	[Fact]
	public void AZombieDrawnInLodSetsIsShown()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			// The zombie prefab's LOD is one set for each body cut, the whole body's last.
			GameObject prefab = scene.zombiePrefab;
			Object.Destroy(prefab.GetComponent<ControllerLOD>());
			Host.Step();
			ZombieLOD lod = prefab.AddComponent<ZombieLOD>();
			lod.lods = new Extended.CharLOD[8];
			for (int i = 0; i < 8; i++)
			{
				GameObject body = LevelScene.Child(prefab, "Body");
				body.transform.localPosition = Vector3.up;
				lod.lods[i] = new Extended.CharLOD { parent = body, lods = new Renderer[] { body.AddComponent<SkinnedMeshRenderer>() } };
			}
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 8));
			Host.Step();
			Assert.True(zombie.GetComponent<ZombieLOD>().lods[7].lods[0].enabled);
			LevelScene.StepUntil(() => zombie.GetComponent<Animator>().GetBool("Attack"), frames: 300);
			LevelScene.NoExceptions();
		}
	}

	// A survivor that must not die is killed by a zombie; a second later the level is failed.
	[Fact]
	public void ASurvivorKilledByAZombieFailsTheLevel()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject survivor = (GameObject)Object.Instantiate(scene.survivorPrefab, new Vector3(0, 0, 20), Quaternion.identity);
			survivor.GetComponent<SurvivorController>().loseOnDie = true;
			Host.Step();
			survivor.GetComponent<SurvivorAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			GameObject zombie = (GameObject)Object.Instantiate(scene.zombiePrefab, new Vector3(0, 0, 22), Quaternion.LookRotation(-Vector3.forward));
			Host.Step(60);
			for (int i = 0; i < 10 && !survivor.GetComponent<SurvivorController>().isDead(); i++)
			{
				Host.AnimationEvent(zombie, "ZombieAttack", 0);
				Host.Step();
			}
			Assert.False(scene.gui.deadWindow.activeSelf);
			Host.Step(45);
			Assert.True(scene.gui.deadWindow.activeSelf);
			Assert.Equal("You fail!", scene.gui.deadWindow.GetComponentInChildren<EffectManager>().Text);
			LevelScene.NoExceptions();
		}
	}
}
