using UnityEngine;

/// <summary>The minigame scenes, which hold no FPS player: soccer free kicks and the runner, each
/// built as the scene of its build index under the GameManager of EngineTest.Start and loaded as its
/// menu button loads it (GameManager.LoadLevel).</summary>
public partial class LevelScene
{
	/// <summary>Loads the scene of a build index as a menu button does (GameManager.LoadLevel); scene 1
	/// is an empty menu.</summary>
	static void Play(int index, System.Action build)
	{
		Host.RegisterScene(1, "Menu", null);
		Host.RegisterScene(index, "Mode", build);
		GameManager.instance.LoadLevel(index);
		Host.Step(3);
	}

	static GameObject At(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	/// <summary>The free-kick stadium: a pitch (layer Escenario, which the ball's flight prediction
	/// skips), the goal's trigger (Porteria, 7 x 2.4 m) 20 m ahead, the ball spot with the kicker's 3 m
	/// behind it, a wall post and the pared off the line, the keeper beside the goal, and the
	/// SoccerManager with its stadium camera 2 m behind the kicker's spot. The kicker's three bars run
	/// over -1..1 from 0.</summary>
	public static SoccerManager Soccer()
	{
		GameObject kicker = Host.MarkPrefab(new GameObject("Kicker"));
		kicker.AddComponent<AudioSource>();
		SoccerPlayer p = kicker.AddComponent<SoccerPlayer>();
		p.playerCamera = Child(kicker, "Camera").AddComponent<Camera>();
		p.guiCamera = Child(kicker, "GUICamera").AddComponent<Camera>();
		p.swayWidth = p.swayHeight = p.swayRotation = new AnimationCurve(new Keyframe(0, 0));
		p.controls = Child(kicker, "Controls");
		p.horizontal = Sprite(p.controls); p.vertical = Sprite(p.controls); p.fuerza = Sprite(p.controls); p.maxForce = Sprite(p.controls);
		p.horizontalRange = new Extended.Range { min = -1 };
		p.verticalRange = new Extended.Range { min = -1 };
		p.fuerzaRange = new Extended.Range { min = -1 };
		p.goalEffect = Text(kicker);
		p.goals = Text(kicker);
		p.extraShot = Child(kicker, "ExtraShot");
		p.popUpDead = Child(kicker, "PopUpDead");
		p.popUpDead.SetActive(false);
		p.shotSound = p.superShotSound = p.stepSound = Sound();
		GameObject ball = Host.MarkPrefab(new GameObject("Pelota"));
		ball.AddComponent<BoxCollider>().size = Vector3.one * 0.22f;
		ball.AddComponent<Rigidbody>();
		Ball b = ball.AddComponent<Ball>();
		b.fireParticle = Child(ball, "Fire"); b.normalTrail = Child(ball, "Trail"); b.fireTrail = Child(ball, "FireTrail");
		GameObject keeper = Host.MarkPrefab(new GameObject("Portero"));
		keeper.AddComponent<Animator>();
		foreach (HumanBodyBones bone in System.Enum.GetValues(typeof(HumanBodyBones)))
			Child(keeper, bone.ToString()).AddComponent<Rigidbody>().isKinematic = true;
		SoccerManager m = null;
		Play(17, () =>
		{
			GameObject pitch = At("Pitch", new Vector3(0, -0.5f, 0));
			pitch.layer = 9;
			pitch.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
			m = At("Soccer", Vector3.zero).AddComponent<SoccerManager>();
			m.gameObject.AddComponent<AudioListener>();
			Porteria goal = At("Goal", new Vector3(0, 1.2f, 20)).AddComponent<Porteria>();
			goal.gameObject.AddComponent<BoxCollider>().size = new Vector3(7, 2.4f, 1);
			goal.GetComponent<Collider>().isTrigger = true;
			goal.manager = m;
			m.playerPrefab = kicker;
			m.porteroPrefab = keeper;
			m.barreraPrefabs = new[] { Host.MarkPrefab(new GameObject("Barrera")) };
			m.pelotaPrefabs = new[] { ball };
			m.porteroSpawn = At("Keeper", new Vector3(5, 0, 20)).transform;
			m.stadiumCamera = At("StadiumCamera", new Vector3(0, 1.6f, -5)).AddComponent<Camera>().transform;
			m.pared = At("Pared", new Vector3(10, 1, 10)).AddComponent<BoxCollider>();
			m.puntosFalta = new[] { new SoccerManager.PuntoFalta {
				barreras = new[] { new SoccerManager.PuntoFalta.Barrera { puntos = new[] { At("Post", new Vector3(10, 0, 5)).transform } } },
				pelota = At("Spot", new Vector3(0, 0.11f, 0)).transform, player = At("Kicker", new Vector3(0, 1.6f, -3)).transform, delay = 10 } };
		});
		return m;
	}

	/// <summary>The runner: a LevelManager (for the zombies' bodies); the RunnerGame whose obstacle
	/// comes every 4 s 18 m ahead, scrolling, with a spawner that may place a ZombieRunner on the lane,
	/// its first-aid kit (a 4 m HitSafe box on the Zombies layer) and its end pop-up; the player
	/// (PlayerRunner) at the origin, its camera holding the two Uzis ahead at eye height, and its HUD:
	/// the aim pads, left and right halves of the screen, and the meters.</summary>
	public static RunnerGame Runner()
	{
		GameObject blood = Host.MarkPrefab(new GameObject("Blood"));
		GameObject bullet = Host.MarkPrefab(new GameObject("Bullet"));
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<TrailRenderer>();
		bullet.AddComponent<Bullet>().layerMask = 1 << Zombies;
		GameObject zombie = Character<ZombieRunner, ZombieController>("ZombieRunner", blood);
		GameObject obstacle = Host.MarkPrefab(new GameObject("Obstacle"));
		obstacle.AddComponent<MoverRunner>();
		RunnerSpawner spawner = Child(obstacle, "Spawner").AddComponent<RunnerSpawner>();
		spawner.randomZombies = new[] { zombie };
		spawner.randomActions = new[] { new RunnerSpawner.RandomActions { attackAnimation = 1, actions = new[] { new ZombieRunner.ZombieActions { time = 100 } } } };
		GameObject kit = Host.MarkPrefab(new GameObject("FirstAid") { layer = Zombies });
		kit.AddComponent<BoxCollider>().size = Vector3.one * 4;
		kit.AddComponent<HitSafe>().particleRender = Child(kit, "Particle");
		RunnerGame g = null;
		Play(18, () =>
		{
			GameObject lvl = new GameObject("LevelManager");
			lvl.AddComponent<FPSDisplay>();
			lvl.AddComponent<MissionManager>().missions = new MissionManager.Mission[0];
			LevelManager manager = lvl.AddComponent<LevelManager>();
			manager.survivorLayers = new LevelManager.NavLayers();
			manager.zombieLayers = new LevelManager.NavLayers();
			g = new GameObject("Runner").AddComponent<RunnerGame>();
			g.prefabs = new[] { obstacle };
			g.safePrefab = kit;
			g.randomZombie = new[] { zombie };
			g.diePrefab = new GameObject("DieWindow");
			g.diePrefab.SetActive(false);
			GameObject player = new GameObject("Player");
			PlayerRunner p = player.AddComponent<PlayerRunner>();
			p.audioSource = player.AddComponent<AudioSource>();
			p.dyingSource = Child(player, "Dying").AddComponent<AudioSource>();
			p.stepSound = p.hurtSound = Sound();
			p.bloodParticle = Child(player, "Blood");
			p.swayWidth = p.swayHeight = p.swayRotation = new AnimationCurve(new Keyframe(0, 0));
			p.playerCamera = Child(player, "Camera").AddComponent<Camera>();
			p.playerCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
			p.guiCamera = Child(player, "GUICamera").AddComponent<Camera>();
			GameObject hud = Child(p.guiCamera.gameObject, "HUD");
			p.meterInfo = Text(hud);
			Child(hud, "AimLeft").AddComponent<AimLeftArea>().area = new Rect(0, 0, 0.5f, 1);
			Child(hud, "AimRight").AddComponent<AimRightArea>().area = new Rect(0.5f, 0, 0.5f, 1);
			for (int i = 0; i < 2; i++)
			{
				GameObject at = Child(p.playerCamera.gameObject, "Aim");
				at.transform.localPosition = new Vector3(i == 0 ? -0.3f : 0.3f, -0.2f, 0.5f);
				GameObject gun = Child(at, "Uzi");
				gun.AddComponent<Animator>();
				UziRunner uzi = gun.AddComponent<UziRunner>();
				uzi.type = (UziRunner.UziRunnerType)i;
				uzi.exitPoint = Child(gun, "Exit").transform;
				uzi.muzzle = gun.AddComponent<vp_MuzzleFlash>();
				uzi.audio = gun.AddComponent<AudioSource>();
				uzi.crossair = Sprite(gun);
				uzi.shotSound = Sound();
				uzi.bulletPrefab = bullet;
			}
		});
		return g;
	}
}
