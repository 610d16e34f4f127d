using System;
using UnityEngine;
using Xunit;

/// <summary>The other modes' scenes, built on the level scene: a mode's scene of its build index,
/// loaded as its menu button loads it, holds the level's things and what the mode adds (its manager,
/// spawn points, pickups); the HUD's trader window; the steps a test takes there.</summary>
public partial class LevelScene
{
	public const int Wall = 12;

	Action<LevelScene> mode;
	public Trader trader;
	public GameObject traderBuy, traderExit, moreCash, moreCashBack, moreCashOpen;

	/// <summary>Plays the mode scene of build index `index` (GameManager.LoadLevel, as its menu button
	/// does), with what `mode` adds to the level and the loadout as Load gives it.</summary>
	public static LevelScene Mode(int index, Action<LevelScene> mode, params Weapon.WpnType[] loadout)
	{
		Equip(loadout);
		LevelScene scene = new LevelScene { mode = mode };
		scene.Prefabs();
		Play(index, scene.Build);
		return scene;
	}

	/// <summary>A survival (or arena) map: the Waves manager with one zombie a wave plus one more each
	/// wave, 3 s between waves; a wall (layer Wall) behind the player hiding two spawn nodes, plain
	/// and fat, and a third node in the open; two trader points on the right and two cash points on
	/// the left (the game picks a point other than the last one); the trader window.</summary>
	public Waves AddWaves(Waves.WaveType type)
	{
		GameObject wall = new GameObject("Wall") { layer = Wall };
		wall.AddComponent<BoxCollider>().size = new Vector3(20, 3, 1);
		wall.transform.position = new Vector3(0, 1.5f, -5);
		At("Node", new Vector3(-3, 0, -10)).tag = "WaveNode";
		At("Fat", new Vector3(3, 0, -10)).tag = "WaveFat";
		At("Node", new Vector3(-10, 0, 0)).tag = "WaveNode";
		for (int i = 0; i < 2; i++)
		{
			At("Trader", new Vector3(10, 0, 4 * i)).tag = "WaveTrader";
			At("Cash", new Vector3(-10, 0, 5 + 4 * i)).tag = "WaveCash";
		}
		Waves w = new GameObject("Waves").AddComponent<Waves>();
		w.gameObject.AddComponent<AudioSource>();
		w.type = type;
		w.startNumberZombies = w.extraZombiesPerWave = 1;
		w.timeBetweenWaves = 3;
		w.layerMask = 1 << Wall;
		w.startWaveSound = w.endWaveSound = w.traderSound = w.cashSound = Sound();
		w.mission = Child(hud, "Mission").AddComponent<MissionAnimation>();
		w.mission.gameObject.AddComponent<SpriteRenderer>();
		Text(w.mission.gameObject);
		w.mission.gameObject.SetActive(false);
		w.waveShow = Text(Child(Child(hud, "WaveShow"), "Number"));
		w.traderPrefab = Pickup<TraderAction>("Trader");
		w.cashPrefab = Pickup<CashAction>("Cash");
		w.zombies = new[] { zombiePrefab, zombiePrefab };
		AddTrader(type);
		return w;
	}

	/// <summary>A prefab trigger box holding one action and a label.</summary>
	static GameObject Pickup<T>(string name) where T : TriggerAction
	{
		GameObject go = Host.MarkPrefab(new GameObject(name));
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		Trigger t = go.AddComponent<Trigger>();
		t.interact = ~0;
		t.actions = new TriggerAction[0];
		go.AddComponent<T>();
		Text(go);
		return go;
	}

	/// <summary>The HUD's trader window (gui.trader, hidden): the two gun slots with two ammo icons
	/// each and the melee slot with its repair icon on the left, the buy button, the exit, and the
	/// more-cash button that swaps to a panel with a back button.</summary>
	public void AddTrader(Waves.WaveType type)
	{
		GameObject t = gui.trader = Child(hud, "Trader");
		trader = t.AddComponent<Trader>();
		trader.waveType = type;
		trader.audioSource = t.AddComponent<AudioSource>();
		trader.selectAmmoSound = trader.buyAmmoSound = trader.cantBuySound = Sound();
		trader.WeaponUp = Sprite(t); trader.WeaponUp2 = Sprite(t); trader.WeaponDown = Sprite(t); trader.WeaponDown2 = Sprite(t);
		trader.Melee = Sprite(t);
		trader.ammoUp = new[] { Icon<TraderAmmo>(t, -6, 4), Icon<TraderAmmo>(t, -4, 4) };
		trader.ammoDown = new[] { Icon<TraderAmmo>(t, -6, 2), Icon<TraderAmmo>(t, -4, 2) };
		foreach (TraderAmmo a in trader.GetComponentsInChildren<TraderAmmo>()) a.trader = trader;
		Icon<TraderRepair>(trader.Melee.gameObject, -2, 4).trader = trader;
		trader.ammoInfo = Child(t, "AmmoInfo");
		trader.ammoName = Text(t); trader.ammoAmmount = Text(t); trader.ammoClip = Text(t); trader.ammoPrice = Text(t);
		trader.moneyText = Text(t); trader.buyText = Text(t); trader.discountText = Text(t);
		trader.selectAmmoParticle = Child(t, "Particle").AddComponent<ParticleSystem>();
		trader.weapons = new Sprite[12];
		trader.ammos = new Sprite[12];
		traderBuy = Icon<TraderBuyAmmo>(t, 2, 4).gameObject;
		traderBuy.GetComponent<TraderBuyAmmo>().trader = trader;
		ExitTrader exitTrader = Icon<ExitTrader>(t, 6, 4);
		traderExit = exitTrader.gameObject;
		exitTrader.trader = t;
		exitTrader.audioSource = t.GetComponent<AudioSource>();
		exitTrader.exitSound = Sound();
		moreCash = trader.moreCash = Child(hud, "MoreCash");
		BackMoneyTrader back = Icon<BackMoneyTrader>(moreCash, 6, 4);
		moreCashBack = back.gameObject;
		back.parent = moreCash;
		back.trader = t;
		back.audioSource = t.GetComponent<AudioSource>();
		back.audioClip = Sound();
		moreCash.SetActive(false);
		ButtonGeneric open = Icon<ButtonGeneric>(t, 4, 4);
		moreCashOpen = open.gameObject;
		open.target = t;
		open.message = "MoreCash";
		open.audioSource = t.GetComponent<AudioSource>();
		t.SetActive(false);
	}

	/// <summary>A defense map: the Defense manager with one shelter point - its spot (a DefenseAction
	/// trigger) 10 m to the left, one door 10 m to the right whose survivors and zombies come out 4 m
	/// behind it and walk a one-node path in (where they go), and a zombie spawn behind the player;
	/// the results pop-up (DefenseResume, back to menu screen 3); the trader window.</summary>
	public Defense AddDefense()
	{
		zombiePrefab.tag = "Zombie";
		survivorPrefab.tag = "Friendly";
		Defense d = new GameObject("Defense").AddComponent<Defense>();
		d.gameObject.AddComponent<AudioSource>();
		d.finishSound = d.goSound = Sound();
		d.zombies = new[] { zombiePrefab };
		DefenseAction spot = Trigger<DefenseAction>(new Vector3(-10, 1, 0));
		DefenseDoorAction door = Trigger<DefenseDoorAction>(new Vector3(10, 1, 0));
		door.GetComponent<Trigger>().credits = -1;
		door.gameObject.AddComponent<AudioSource>();
		door.zombieSound = door.survivorSound = Sound();
		door.survivor = survivorPrefab;
		door.zombies = new[] { zombiePrefab };
		door.fatExplosion = blood;
		Text(door.gameObject);
		Child(door.gameObject, "Spawn").tag = "WaveNode";
		door.transform.Find("Spawn").localPosition = new Vector3(4, -1, 0);
		door.path = door.gameObject.AddComponent<Pathway>();
		door.path.destroyOnFinish = true;
		door.path.nodes = new[] { Child(door.gameObject, "Node").AddComponent<PathNode>() };
		Transform anoying = At("Anoying", new Vector3(0, 0, -10)).transform;
		d.points = new[] { new Defense.DefensePoint { point = spot, doors = new[] { door }, anoying = new[] { anoying } } };
		GameObject popUp = d.resumePopUp = Child(hud, "DefenseResume");
		popUp.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
		DefenseResume r = popUp.AddComponent<DefenseResume>();
		r.defense = d;
		r.scene = 3;
		r.levelText = Text(popUp); r.timeTitle = Text(popUp); r.timeValue = Text(popUp);
		r.killedTitle = Text(popUp); r.killedValue = Text(popUp); r.survivorsTitle = Text(popUp);
		r.survivorsValue = Text(popUp); r.scoreTitle = Text(popUp); r.scoreValue = Text(popUp);
		r.rewardText = Text(popUp); r.touchScreen = Text(popUp);
		popUp.SetActive(false);
		AddTrader(Waves.WaveType.Normal);
		return d;
	}

	/// <summary>The zombie launcher on the LevelManager's object: a zombie every 3 s after a 1 s
	/// warning, launched 8 m ahead at eye height (a floating box on the Zombies layer, its
	/// HitRagdoll the target), and three life sprites.</summary>
	public ZombieLauncher AddLauncher()
	{
		ZombieLauncher zl = level.gameObject.AddComponent<ZombieLauncher>();
		level.gameObject.AddComponent<AudioSource>();
		zl.frequency = 3;
		zl.warningTime = 1;
		zl.warningSound = zl.launchSound = Sound();
		Transform at = At("Launch", new Vector3(0, 1.6f, 8)).transform;
		zl.points = new[] { new ZombieLauncher.ZombieLauncherPoint { launch = at, warning = at } };
		zl.warning = Host.MarkPrefab(new GameObject("Warning"));
		GameObject ragdoll = Host.MarkPrefab(new GameObject("Ragdoll") { layer = Zombies });
		ragdoll.AddComponent<BoxCollider>();
		ragdoll.AddComponent<Rigidbody>().useGravity = false;
		HitRagdoll hit = ragdoll.AddComponent<HitRagdoll>();
		hit.particle = blood;
		hit.audioSource = ragdoll.AddComponent<AudioSource>();
		hit.audioClip = Sound();
		zl.zombies = new[] { ragdoll };
		zl.startText = Text(hud);
		zl.lifesSprites = new[] { Sprite(hud), Sprite(hud), Sprite(hud) };
		return zl;
	}

	/// <summary>The final boss's fight: the Fishman at arm's length ahead on the Zombies layer (agent,
	/// animator, capsule, kinematic body, renderer, the prefabs its states make) with life `vida`;
	/// FishmanManager on the LevelManager's object, its zombies coming out 10 m behind the player; the
	/// RPG's rockets (explosive, named as the boss expects); an RPG pickup 5 m to the left and a katana
	/// one 5 m to the right.</summary>
	public Fishman AddBoss(float vida)
	{
		FishmanManager fm = level.gameObject.AddComponent<FishmanManager>();
		fm.zombies = new[] { zombiePrefab };
		fm.spawnPoints = new[] { At("Spawn", new Vector3(0, 0, -10)).transform };
		GameObject boss = At("Fishman", new Vector3(0, 1, 0.8f));
		boss.layer = Zombies;
		boss.AddComponent<Animator>();
		boss.AddComponent<NavMeshAgent>().stoppingDistance = 1;
		boss.AddComponent<AudioSource>();
		boss.AddComponent<CapsuleCollider>();
		boss.AddComponent<Rigidbody>().isKinematic = true;
		Fishman f = boss.AddComponent<Fishman>();
		f.vida = vida;
		f.renderer = boss.AddComponent<SkinnedMeshRenderer>();
		f.damagePrefab = f.deathPrefab = f.blockPrefab = f.aguaPrefab = f.explosionPrefab = f.bombaPrefab = blood;
		f.bombaParts = new[] { boss.transform, boss.transform, boss.transform };
		f.blockPart = boss.transform;
		f.damageClip = f.blockClip = f.deathClip = Sound();
		GameObject rocket = Host.MarkPrefab(new GameObject("RPGNormal"));
		rocket.AddComponent<Rigidbody>().useGravity = false;
		rocket.AddComponent<TrailRenderer>();
		Bullet b = rocket.AddComponent<Bullet>();
		b.layerMask = 1 << Zombies;
		b.explosive = true;
		foreach (Magazine m in guns[(int)PickupAction.WeaponIndex.RPG].GetComponent<GunController>().magazines) m.bullets = new[] { rocket };
		Trigger<PickupAction>(new Vector3(-5, 1, 0)).pickUp = PickupAction.WeaponIndex.RPG;
		Trigger<PickupAction>(new Vector3(5, 1, 0)).pickUp = PickupAction.WeaponIndex.Katana;
		return f;
	}

	/// <summary>A clickable HUD sprite at (x, y) of its parent, with a component.</summary>
	static T Icon<T>(GameObject parent, float x, float y) where T : Component
	{
		return Clickable(parent, new Vector3(x, y, 0)).AddComponent<T>();
	}

	/// <summary>Runs a frame (so the zombies just made have started) and kills the zombies there were
	/// before it, as a deadly hit at the hips does.</summary>
	public static void KillZombies()
	{
		ZombieController[] alive = UnityEngine.Object.FindObjectsOfType<ZombieController>();
		Host.Step();
		foreach (ZombieController z in alive)
			if (z && !z.isDead()) z.Damage(z.GetBone(HumanBodyBones.Hips), 1000, 1, false);
	}

	/// <summary>Runs frames until the condition holds (and fails the test if it never does),
	/// killing the zombies on the way when asked.</summary>
	public static void StepUntil(Func<bool> done, bool kill = false, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++)
			if (kill) KillZombies(); else Host.Step();
		Assert.True(done(), Host.Exceptions.Count > 0 ? Host.Exceptions[0].ToString() : "not reached");
	}
}
