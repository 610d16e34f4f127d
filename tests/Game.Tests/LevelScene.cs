using System;
using UnityEngine;
using Xunit;

/// <summary>A campaign level scene as the game's level scenes hold it, for tests, under the GameManager
/// of EngineTest.Start: a LevelManager with FPSDisplay and MissionManager; the player tagged Player
/// (FPSController, CharacterMotor, CharacterController, AudioSource, player, gun and GUI cameras, the
/// GUI one drawn on top, an Inventory whose 36 gun variants are prefabs); its GUIManager HUD with the
/// TouchAreas and the end windows; a ground. Zombies, survivors and triggers are made on demand. Fingers go in through
/// Host.SetInput, clip events through Host.AnimationEvent. Dispose leaves the level, so the static
/// InputManager subscriptions end with it.</summary>
public partial class LevelScene : IDisposable
{
	public const int UI = 5, Zombies = 10, Melee = 11;

	public GameObject player, hud, guiCamera, zombiePrefab, survivorPrefab;
	public FPSController fps;
	public GUIManager gui;
	public LevelManager level;
	public MissionManager missions;
	public MoveArea move;
	public LookArea look;
	public SniperArea sniper;
	public MeleeArea melee;
	public AimLeftArea aimLeft;
	public AimRightArea aimRight;
	public TriggerButton shot;
	public AimButton aim;
	public ReloadButton reload;
	public LaserButton laser;
	public GrenadeButton launcher;
	public PauseButton pause;
	public ExitGameButton exit;
	public AmmoButton[] ammo;

	public SaveGame Save { get { return GameManager.instance.GetActualSave(); } }
	public GunController Gun { get { return fps.gun; } }
	/// <summary>The held gun's animated model, where its clips' events land.</summary>
	public GameObject GunModel { get { return Gun.weaponPoint.Find("Model").gameObject; } }

	/// <summary>Plays campaign level `number` (scene number + LVLADD) from a save that has reached it,
	/// with the loadout in slots A, B and M, each owned and with 90 rounds of every ammo kind; scene 1
	/// is an empty menu.</summary>
	public static LevelScene Load(int number, params Weapon.WpnType[] loadout)
	{
		SaveGame save = GameManager.instance.GetActualSave();
		while (save.GetBestLevel() < number) save.NextLevel();
		save.SetSelectedLevel(number);
		return Mode(number + GameManager.LVLADD, null, loadout);
	}

	/// <summary>Gives the save $100000 more and the loadout in slots A, B and M, each owned and with 90
	/// rounds of every ammo kind.</summary>
	static void Equip(Weapon.WpnType[] loadout)
	{
		SaveGame save = GameManager.instance.GetActualSave();
		save.Buy(100000);
		for (int i = 0; i < loadout.Length; i++)
		{
			save.BuyWeapon(loadout[i]);
			foreach (int kind in save.GetSelectedAmmo(loadout[i])) save.AddAmmo(loadout[i], (Ammo.AmmoType)kind, 90);
			if (i == 0) save.SetSlotA(loadout[i]); else if (i == 1) save.SetSlotB(loadout[i]); else save.SetSlotM(loadout[i]);
		}
	}

	/// <summary>Buys an add-on and fits it or not: the loadout's gun variant follows what is fitted.</summary>
	public static void Fit(Weapon.WpnType weapon, Addon.AddType addon, bool fitted = true)
	{
		SaveGame save = GameManager.instance.GetActualSave();
		save.Buy(10000);
		save.BuyAddon(weapon, addon);
		save.SelectedAddon(weapon, addon, fitted);
	}

	GameObject[] guns = new GameObject[36];
	GameObject blood;

	void Prefabs()
	{
		blood = Host.MarkPrefab(new GameObject("Blood"));
		GameObject bullet = Host.MarkPrefab(new GameObject("Bullet"));
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<TrailRenderer>();
		bullet.AddComponent<Bullet>().layerMask = 1 << Zombies;
		GameObject grenade = Host.MarkPrefab(new GameObject("Grenade"));
		grenade.AddComponent<Rigidbody>();
		GrenadeBullet gb = grenade.AddComponent<GrenadeBullet>();
		gb.filter = ~(1 << UI);
		gb.particle = blood;
		for (int i = 0; i < guns.Length; i++) guns[i] = GunPrefab(((PickupAction.WeaponIndex)i).ToString(), bullet, grenade);
		zombiePrefab = Character<ZombieAI, ZombieController>("Zombie", blood);
		survivorPrefab = Character<SurvivorAI, SurvivorController>("Survivor", blood);
	}

	/// <summary>A gun variant as its prefab holds it: the weapon of its name's prefix, two magazines,
	/// the model (animator and clip-event receiver) under the weapon point, a crosshair, a muzzle, and
	/// a laser, launcher, scope, double hands or a melee blade where the name says so.</summary>
	static GameObject GunPrefab(string variant, GameObject bullet, GameObject grenade)
	{
		Weapon.WpnType type = Weapon.WpnType.Nothing;
		foreach (Weapon.WpnType t in Enum.GetValues(typeof(Weapon.WpnType)))
			if (variant.StartsWith(t.ToString()) && (type == Weapon.WpnType.Nothing || t.ToString().Length > type.ToString().Length)) type = t;
		bool isMelee = type == Weapon.WpnType.Katana || type == Weapon.WpnType.Baseball || type == Weapon.WpnType.Axe;
		GameObject gun = Host.MarkPrefab(new GameObject(variant));
		GunController gc = gun.AddComponent<GunController>();
		gc.weaponType = type;
		gc.type = isMelee ? GunController.WeaponType.Melee : GunController.WeaponType.Auto;
		gc.autoShoot = !variant.StartsWith("Revolver");
		gc.image = new Sprite();
		gc.range = 20;
		gc.scopedFOV = new Extended.Range(10, 60);
		gc.zoomSpeed = 50;
		gc.shotAnim = new AnimationClip { length = 0.3f };
		gc.reloadAnim = new AnimationClip { length = 1 };
		gc.shotSound = Sound();
		gc.weaponPoint = Child(gun, "WeaponPoint").transform;
		gc.weaponPoint.gameObject.AddComponent<AudioSource>();
		gc.aimPoint = Child(gun, "AimPoint").transform;
		gc.aimPoint.localPosition = new Vector3(0, 0, 0.1f);
		gc.unaimedPoint = Child(gun, "UnaimedPoint").transform;
		GameObject model = Child(gc.weaponPoint.gameObject, "Model");
		model.AddComponent<Animator>();
		Child(gun, "Muzzle").AddComponent<vp_MuzzleFlash>();
		Crossair cross = Child(gun, "Crossair").AddComponent<Crossair>();
		cross.point = Sprite(gun); cross.up = Sprite(gun); cross.down = Sprite(gun); cross.left = Sprite(gun); cross.right = Sprite(gun);
		if (variant.Contains("Zoom")) { cross.scope = Sprite(gun); cross.fillLeft = Sprite(gun); cross.fillRight = Sprite(gun); }
		if (variant.Contains("Laser"))
		{
			Laser l = Child(gun, "Laser").AddComponent<Laser>();
			l.cylinder = Child(l.gameObject, "Cylinder").transform;
			l.point = Child(l.gameObject, "Point").transform;
		}
		if (variant.Contains("Launcher")) gc.grenadeLauncher = grenade;
		if (isMelee)
		{
			gc.magazines = new Magazine[0];
			model.AddComponent<AnimMeleeManager>().audioSource = model.AddComponent<AudioSource>();
			GameObject blade = Child(model, "Blade");
			blade.layer = Melee;
			blade.AddComponent<BoxCollider>().isTrigger = true;
			blade.AddComponent<Rigidbody>().useGravity = false;
			MeleeWeapon mw = blade.AddComponent<MeleeWeapon>();
			mw.audioSouce = blade.AddComponent<AudioSource>();
			mw.actual = Child(blade, "Whole");
			mw.partA = Child(blade, "PartA");
			mw.partB = Child(blade, "PartB");
			return gun;
		}
		model.AddComponent<AnimWeaponManager>();
		gc.magazines = new Magazine[2];
		for (int m = 0; m < 2; m++)
			gc.magazines[m] = new Magazine { image = new Sprite(), bullets = new[] { bullet }, capacity = new Weapon(type).GetMagazineCapacity() };
		if (variant.StartsWith("Double"))
		{
			DoubleManager dm = Child(gun, "Double").AddComponent<DoubleManager>();
			dm.type = type == Weapon.WpnType.DoubleUzi ? DoubleManager.DoubleType.Uzi : DoubleManager.DoubleType.Revolver;
			dm.weapon = model;
			dm.leftHand = Hand(dm.gameObject, "Left");
			dm.rightHand = Hand(dm.gameObject, "Right");
			gc.doubleWeapon = dm;
		}
		return gun;
	}

	static DoubleWeapon Hand(GameObject parent, string name)
	{
		GameObject hand = Child(Child(parent, name), "Gun");
		hand.AddComponent<Animator>();
		DoubleWeapon dw = hand.AddComponent<DoubleWeapon>();
		dw.exitPoint = Child(hand, "Exit").transform;
		dw.muzzle = hand.AddComponent<vp_MuzzleFlash>();
		dw.audio = hand.AddComponent<AudioSource>();
		dw.crossair = Sprite(hand);
		dw.laser = Child(hand, "Laser").AddComponent<Laser>();
		dw.laser.cylinder = dw.laser.point = Child(dw.laser.gameObject, "Beam").transform;
		hand.SetActive(false);
		return dw;
	}

	/// <summary>A zombie or survivor prefab: its AI (or the runner's ZombieRunner), body controller,
	/// agent, animator and the bones the scripts use, each with a rigidbody; the spine is the hit box
	/// (HitBody, tagged Enemy for a zombie) on the Zombie layer.</summary>
	static GameObject Character<TAI, TBody>(string name, GameObject blood) where TAI : MonoBehaviour where TBody : BodyController
	{
		GameObject go = Host.MarkPrefab(new GameObject(name));
		go.AddComponent<NavMeshAgent>().stoppingDistance = 1;
		Animator anim = go.AddComponent<Animator>();
		go.AddComponent<ControllerLOD>();
		TBody body = go.AddComponent<TBody>();
		body.reference = Child(go, "Reference").transform;
		Transform hips = Bone(body.reference, HumanBodyBones.Hips, 1);
		Transform spine = Bone(hips, HumanBodyBones.Spine, 1.5f);
		Child(spine.gameObject, "Floor");
		Transform head = Bone(spine, HumanBodyBones.Head, 2);
		foreach (Transform b in new[] { head, hips })
		{
			BoxCollider canShoot = Child(b.gameObject, "CanShoot").AddComponent<BoxCollider>();
			canShoot.isTrigger = true;
			canShoot.size = new Vector3(0.2f, 0.2f, 0.2f);
		}
		foreach (HumanBodyBones b in new[] { HumanBodyBones.LeftUpperLeg, HumanBodyBones.RightUpperLeg, HumanBodyBones.LeftLowerLeg, HumanBodyBones.RightLowerLeg, HumanBodyBones.Neck, HumanBodyBones.LeftUpperArm, HumanBodyBones.RightUpperArm, HumanBodyBones.LeftLowerArm, HumanBodyBones.RightLowerArm })
			Bone(hips, b, 1);
		body.leftFoot = anim.GetBoneTransform(HumanBodyBones.LeftLowerLeg);
		body.rightFoot = anim.GetBoneTransform(HumanBodyBones.RightLowerLeg);
		spine.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.4f, 0.6f);
		spine.gameObject.AddComponent<HitBody>().touchParticle = blood;
		go.AddComponent<TAI>();
		ZombieController zc = body as ZombieController;
		if (zc)
		{
			spine.gameObject.tag = "Enemy";
			zc.shotArea = spine.gameObject;
			zc.audioSource = go.AddComponent<AudioSource>();
			zc.fireParticle = Child(go, "Fire");
			zc.fireParticle.SetActive(false);
			zc.particleCutArm = zc.particleCutHead = blood;
			zc.cuts = new BodyController.BodyCut[3];
			for (int i = 0; i < 3; i++)
			{
				zc.cuts[i] = new BodyController.BodyCut { parent = Child(go, "Cut").transform, pairs = new BodyController.BodyPair[0] };
				zc.cuts[i].parent.gameObject.SetActive(false);
			}
			if (go.GetComponent<ZombieAI>()) go.GetComponent<ZombieAI>().audioSource = zc.audioSource;
		}
		return go;
	}

	static Transform Bone(Transform parent, HumanBodyBones bone, float height)
	{
		GameObject go = Child(parent.gameObject, bone.ToString());
		go.layer = Zombies;
		go.transform.position = new Vector3(0, height, 0);
		go.AddComponent<Rigidbody>();
		return go.transform;
	}

	void Build()
	{
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		GameObject lvl = new GameObject("LevelManager");
		lvl.AddComponent<FPSDisplay>();
		missions = lvl.AddComponent<MissionManager>();
		level = lvl.AddComponent<LevelManager>();

		player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(0, 1, 0);
		player.AddComponent<CharacterController>();
		fps = player.AddComponent<FPSController>();
		player.AddComponent<AudioSource>();
		fps.dyingSource = Child(player, "Dying").AddComponent<AudioSource>();
		fps.playerBody = Child(player, "Body").transform;
		fps.playerBody.localPosition = new Vector3(0, 0.6f, 0);
		fps.playerCamera = Child(fps.playerBody.gameObject, "PlayerCamera").AddComponent<Camera>();
		fps.playerCamera.tag = "MainCamera";
		fps.playerCamera.cullingMask = ~(1 << UI);
		fps.gunCamera = Child(fps.playerBody.gameObject, "GunCamera").AddComponent<Camera>();
		fps.gunCamera.cullingMask = 0;
		fps.inventory = Child(fps.playerBody.gameObject, "Inventory").AddComponent<Inventory>();
		fps.inventory.guns = guns;
		fps.inventory.filter = 1 << Zombies;
		fps.swayHeight = fps.swayWidth = fps.swayRotation = new AnimationCurve(new Keyframe(0, 0));
		fps.bloodParticle = blood;
		fps.respawnParticle = player.AddComponent<ParticleSystem>();
		fps.hurtSound = Sound();
		guiCamera = Child(player, "GUICamera");
		guiCamera.transform.localPosition = new Vector3(0, 100, -10);
		Camera gc = guiCamera.AddComponent<Camera>();
		gc.orthographic = true;
		gc.depth = 1;
		gc.cullingMask = 1 << UI;
		hud = Child(player, "HUD");
		hud.layer = UI;
		hud.transform.localPosition = new Vector3(0, 100, 0);
		fps.gui = gui = hud.AddComponent<GUIManager>();
		Hud();
		if (mode != null) mode(this);
	}

	void Hud()
	{
		gui.stateScreen = Sprite(hud);
		gui.missionPos = Child(hud, "MissionPos").transform;
		gui.messageText = Text(hud);
		gui.timeText = Text(hud);
		gui.scoreText = Text(hud);
		gui.bullets = Text(hud);
		gui.magazine = Text(hud);
		gui.aimSprite = new Sprite();
		gui.doubleSprite = new Sprite();
		// Buttons are matched before the pads: areas go by ascending order.
		move = Area<MoveArea>(new Rect(0, 0, 0.4f, 0.5f), 1);
		move.type = PadArea.AreaType.Joypad;
		look = Area<LookArea>(new Rect(0.4f, 0, 0.6f, 0.5f), 1);
		sniper = Area<SniperArea>(new Rect(0, 0, 1, 1), 1);
		melee = Area<MeleeArea>(new Rect(0.4f, 0, 0.6f, 0.5f), 0);
		melee.joystick = Child(melee.gameObject, "Joystick").transform;
		aimLeft = Area<AimLeftArea>(new Rect(0, 0, 0.5f, 0.7f), 1);
		aimRight = Area<AimRightArea>(new Rect(0.5f, 0, 0.5f, 0.7f), 1);
		shot = Area<TriggerButton>(new Rect(0.9f, 0.5f, 0.1f, 0.1f), 0);
		shot.type = ButtonArea.ButtonType.Both;
		aim = Area<AimButton>(new Rect(0.8f, 0.5f, 0.1f, 0.1f), 0);
		reload = Area<ReloadButton>(new Rect(0.7f, 0.5f, 0.1f, 0.1f), 0);
		laser = Area<LaserButton>(new Rect(0.6f, 0.5f, 0.1f, 0.1f), 0);
		launcher = Area<GrenadeButton>(new Rect(0.5f, 0.5f, 0.1f, 0.1f), 0);
		gui.sniperArea = sniper.gameObject; gui.moveArea = move.gameObject; gui.lookArea = look.gameObject;
		gui.meleeArea = melee.gameObject; gui.leftArea = aimLeft.gameObject; gui.rightArea = aimRight.gameObject;
		gui.shotButton = shot.gameObject; gui.aimButton = aim.gameObject; gui.laserButton = laser.gameObject;
		gui.launcherButton = launcher.gameObject;
		foreach (TouchArea a in new TouchArea[] { sniper, melee, aimLeft, aimRight, laser, launcher }) a.gameObject.SetActive(false);

		ammo = new AmmoButton[2];
		for (int i = 0; i < ammo.Length; i++)
		{
			ammo[i] = Area<AmmoButton>(new Rect(0, 0, 0, 0), -1);
			ammo[i].sprite = ammo[i].GetComponent<SpriteRenderer>();
			ammo[i].transform.localPosition = new Vector3(-6 + 1.5f * i, 3, 0);
			Text(ammo[i].gameObject);
			Text(ammo[i].gameObject);
		}
		pause = Area<PauseButton>(new Rect(0, 0, 0, 0), -1);
		pause.sprite = pause.GetComponent<SpriteRenderer>();
		gui.pause = pause;
		pause.transform.localPosition = new Vector3(6, 3, 0);
		pause.pauseSound = pause.resumeSound = Sound();
		pause.options = Child(hud, "Options");
		exit = Area<ExitGameButton>(new Rect(0.45f, 0.75f, 0.1f, 0.1f), -1);
		exit.transform.parent = pause.options.transform;
		exit.touchSound = Sound();
		exit.confirm = Child(pause.options, "Confirm");
		exit.loading = Child(hud, "Loading");
		Generic(exit.confirm, exit.gameObject, "Exit", -2);
		Generic(exit.confirm, exit.gameObject, "Cancel", 2);
		exit.confirm.SetActive(false);
		exit.loading.SetActive(false);
		pause.options.SetActive(false);

		ChangeWeaponManager change = gui.changeWeapon = Child(hud, "ChangeWeapon").AddComponent<ChangeWeaponManager>();
		change.lastButton = Area<WeaponButton>(new Rect(0.1f, 0.85f, 0.1f, 0.1f), 0);
		change.nextButton = Area<WeaponButton>(new Rect(0.3f, 0.85f, 0.1f, 0.1f), 0);
		change.dwpnLast = Sprite(hud); change.dwpnNext = Sprite(hud); change.nowSprite = Sprite(hud); change.dwpnNow = Sprite(hud);
		change.hands = new Sprite();

		ResumeWindow finish = Child(hud, "FinishWindow").AddComponent<ResumeWindow>();
		finish.transform.localPosition = new Vector3(0, 3, 0);
		finish.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
		finish.gameObject.AddComponent<AudioSource>();
		finish.touchSound = Sound();
		finish.loading = Child(hud, "Loading");
		finish.levelText = Text(hud); finish.timeTitle = Text(hud); finish.timeValue = Text(hud);
		finish.killedTitle = Text(hud); finish.killedValue = Text(hud); finish.extrasTitle = Text(hud);
		finish.extrasValue = Text(hud); finish.scoreTitle = Text(hud); finish.scoreValue = Text(hud);
		finish.rewardText = Text(hud); finish.touchScreen = Text(hud);
		finish.loading.SetActive(false);
		gui.finishWindow = finish.gameObject;
		gui.finishWindow.SetActive(false);

		gui.deadWindow = Child(hud, "DeadWindow");
		Text(gui.deadWindow);
		Replay replay = Clickable(gui.deadWindow, new Vector3(-2, 3, 0)).AddComponent<Replay>();
		replay.audioSource = replay.gameObject.AddComponent<AudioSource>();
		replay.audioClip = Sound();
		replay.loading = Child(hud, "Loading");
		BackToMenu back = Clickable(gui.deadWindow, new Vector3(2, 3, 0)).AddComponent<BackToMenu>();
		back.audioSource = back.gameObject.AddComponent<AudioSource>();
		back.touchSound = Sound();
		back.loading = replay.loading;
		replay.loading.SetActive(false);
		gui.deadWindow.SetActive(false);
	}

	T Area<T>(Rect area, int order) where T : TouchArea
	{
		GameObject go = Child(hud, typeof(T).Name);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		T a = go.AddComponent<T>();
		a.area = area;
		a.order = order;
		return a;
	}

	static GameObject Clickable(GameObject parent, Vector3 at)
	{
		GameObject go = Child(parent, "Button");
		go.transform.localPosition = at;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static void Generic(GameObject parent, GameObject target, string message, float x)
	{
		ButtonGeneric b = Clickable(parent, new Vector3(x, 2, 0)).AddComponent<ButtonGeneric>();
		b.target = target;
		b.message = message;
		b.audioSource = b.gameObject.AddComponent<AudioSource>();
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name) { layer = parent.layer };
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>A sound clip half a second long.</summary>
	public static AudioClip Sound()
	{
		return new AudioClip { length = 0.5f };
	}

	static SpriteRenderer Sprite(GameObject parent)
	{
		return Child(parent, "Sprite").AddComponent<SpriteRenderer>();
	}

	static EffectManager Text(GameObject parent)
	{
		GameObject go = Child(parent, "Text");
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<EffectManager>();
	}

	// ---- the level's things ----

	/// <summary>A zombie made from the prefab at a point, turned toward the player.</summary>
	public GameObject Zombie(Vector3 at)
	{
		Vector3 to = player.transform.position - at;
		to.y = 0;
		return (GameObject)UnityEngine.Object.Instantiate(zombiePrefab, at, Quaternion.LookRotation(to));
	}

	/// <summary>A trigger box of the level (it fires for every layer) holding one action.</summary>
	public T Trigger<T>(Vector3 at, Trigger.TriggerType type = global::Trigger.TriggerType.OnEnter) where T : TriggerAction
	{
		GameObject go = new GameObject("Trigger");
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		Trigger t = go.AddComponent<Trigger>();
		t.interact = ~0;
		t.type = type;
		return go.AddComponent<T>();
	}

	/// <summary>Walks the player (a teleport, as the motor carries it) to a point and runs a frame.</summary>
	public void Walk(Vector3 to)
	{
		player.transform.position = to;
		Host.Step();
	}

	// ---- input ----

	/// <summary>The screen pixel at the middle of an area's rect.</summary>
	public static Vector2 On(TouchArea area)
	{
		return new Vector2(area.resized.x + area.resized.width / 2, area.resized.y + area.resized.height / 2);
	}

	public static Touch Finger(int id, Vector2 position)
	{
		return new Touch { fingerId = id, position = position };
	}

	/// <summary>One finger down on an area, a frame, lifted, a frame.</summary>
	public static void Tap(TouchArea area)
	{
		Host.SetInput(touches: new[] { Finger(0, On(area)) });
		Host.Step();
		Host.SetInput();
		Host.Step();
	}

	/// <summary>One finger pressed on an area and dragged by an offset over some frames, still held.</summary>
	public static void Drag(TouchArea area, Vector2 by, int frames = 5)
	{
		Vector2 from = On(area);
		Host.SetInput(touches: new[] { Finger(0, from) });
		Host.Step();
		for (int i = 1; i <= frames; i++)
		{
			Host.SetInput(touches: new[] { Finger(0, from + by * ((float)i / frames)) });
			Host.Step();
		}
	}

	/// <summary>Every finger lifted, a frame.</summary>
	public static void Release()
	{
		Host.SetInput();
		Host.Step();
	}

	/// <summary>A shot: the fire button tapped, the shot clip's events, and those of the reload or bolt
	/// clip that follows.</summary>
	public void Fire()
	{
		Tap(shot);
		Host.AnimationEvent(GunModel, "StartShot", 0);
		Host.Step(2);
		Host.AnimationEvent(GunModel, "EndShot");
		if (Gun.isReloading()) Host.AnimationEvent(GunModel, "EndReload");
		if (Gun.isBolting()) Host.AnimationEvent(GunModel, "EndBolt");
		Host.Step();
	}

	/// <summary>The weapon wheel's next button, then frames until the gun `to` is up and idle.</summary>
	public void Switch(Weapon.WpnType to)
	{
		Tap(gui.changeWeapon.nextButton);
		StepUntil(() => Gun.weaponType == to && Gun.isIdle(), frames: 200);
	}

	/// <summary>A mouse click (the tap the engine reports as one) on a HUD object, through the GUI camera.</summary>
	public void Click(GameObject hudObject)
	{
		Vector3 v = guiCamera.GetComponent<Camera>().WorldToViewportPoint(hudObject.transform.position);
		MenuScene.Click(new Vector3(v.x * Screen.width, v.y * Screen.height, 0));
	}

	/// <summary>Fails with the first exception the game's messages and coroutines threw.</summary>
	public static void NoExceptions()
	{
		Assert.True(Host.Exceptions.Count == 0, Host.Exceptions.Count == 0 ? "" : Host.Exceptions[0].ToString());
	}

	/// <summary>Leaves the level: its objects go with their OnDisable, as on a scene load.</summary>
	public void Dispose()
	{
		Host.SetInput();
		Host.RegisterScene(0, "Empty", null);
		Host.LoadScene(0);
	}
}

