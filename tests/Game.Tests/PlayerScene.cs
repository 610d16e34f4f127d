using UnityEngine;

/// <summary>The objects a level scene holds, made the way a scene builder makes them: its LevelManager,
/// the player and the player's HUD.</summary>
static class PlayerScene
{
	/// <summary>A level, after EngineTest.Start: the LevelManager, and the player standing on the ground at the origin with a
	/// revolver in slot A (every gun variant of the Inventory is one gun with a fire button) and its
	/// HUD, whose move pad is the lower left quarter of the screen and fire button the lower right one.
	/// Answers the player.</summary>
	public static GameObject Level()
	{
		SaveGame save = GameManager.instance.GetActualSave();
		save.Buy(10000);
		save.BuyWeapon(Weapon.WpnType.Revolver);
		save.WeaponNext(0);

		GameObject prefab = Host.MarkPrefab(new GameObject("Gun"));
		GameObject player = null;
		Host.Build(() => {
			GunController gc = prefab.AddComponent<GunController>();
			gc.autoShoot = false;
			gc.weaponType = save.GetWeaponBySlot(0);
			gc.scopedFOV = new Extended.Range();
			gc.shotAnim = gc.reloadAnim = new AnimationClip { length = 0.5f };
			gc.magazines = new[] { new Magazine { image = new Sprite(), infinite = true } };
			gc.weaponPoint = Child(prefab, "WeaponPoint").transform;
			gc.aimPoint = Child(prefab, "AimPoint").transform;
			gc.unaimedPoint = Child(prefab, "UnaimedPoint").transform;
			gc.weaponPoint.gameObject.AddComponent<Animator>();
			gc.weaponPoint.gameObject.AddComponent<AudioSource>();
			Crossair cross = Child(prefab, "Crossair").AddComponent<Crossair>();
			cross.point = Sprite(prefab); cross.up = Sprite(prefab); cross.down = Sprite(prefab);
			cross.left = Sprite(prefab); cross.right = Sprite(prefab);

			GameObject level = new GameObject("Level");
			level.AddComponent<FPSDisplay>();
			level.AddComponent<MissionManager>().missions = new MissionManager.Mission[0];
			LevelManager manager = level.AddComponent<LevelManager>();
			manager.zombieLayers = new LevelManager.NavLayers();
			manager.survivorLayers = new LevelManager.NavLayers();

			player = new GameObject("Player") { tag = "Player" };
			player.transform.position = Vector3.up;
			FPSController fps = player.AddComponent<FPSController>();
			fps.audioSource = player.AddComponent<AudioSource>();
			fps.dyingSource = Child(player, "Dying").AddComponent<AudioSource>();
			fps.playerCamera = Child(player, "PlayerCamera").AddComponent<Camera>();
			fps.gunCamera = Child(player, "GunCamera").AddComponent<Camera>();
			fps.swayHeight = fps.swayWidth = fps.swayRotation = new AnimationCurve(new Keyframe(0, 0));
			fps.moveGunRotation = new Extended.ControlledValue();
			fps.lookGunRotation = new Extended.ControlledValue();
			fps.inventory = Child(player, "Inventory").AddComponent<Inventory>();
			fps.inventory.aimColor = new Extended.AimColor();
			fps.inventory.guns = new GameObject[36];
			for (int i = 0; i < 36; i++) fps.inventory.guns[i] = prefab;
			fps.gui = Hud(Child(player, "HUD"));
		});
		Host.Step(2);
		return player;
	}

	static GUIManager Hud(GameObject hud)
	{
		GUIManager gui = hud.AddComponent<GUIManager>();
		MoveArea move = Child(hud, "MoveArea").AddComponent<MoveArea>();
		move.type = PadArea.AreaType.Joypad;
		move.area = new Rect(0, 0, 0.5f, 0.5f);
		gui.moveArea = move.gameObject;
		TriggerButton fire = Child(hud, "ShotButton").AddComponent<TriggerButton>();
		fire.type = ButtonArea.ButtonType.Both;
		fire.area = new Rect(0.75f, 0, 0.25f, 0.5f);
		gui.shotButton = fire.gameObject;
		gui.lookArea = Child(hud, "LookArea");
		gui.sniperArea = Child(hud, "SniperArea");
		gui.laserButton = Child(hud, "LaserButton");
		gui.launcherButton = Child(hud, "LauncherButton");
		gui.aimButton = Sprite(hud).gameObject;
		gui.meleeArea = Child(hud, "MeleeArea");
		gui.stateScreen = Sprite(hud);
		gui.timeText = Text(hud);
		gui.scoreText = Text(hud);
		gui.bullets = Text(hud);
		gui.magazine = Text(hud);
		AmmoButton ammo = Sprite(hud).gameObject.AddComponent<AmmoButton>();
		ammo.sprite = Sprite(ammo.gameObject);
		ammo.sprite.sprite = new Sprite();
		Text(ammo.gameObject);
		Text(ammo.gameObject);
		gui.pause = Sprite(hud).gameObject.AddComponent<PauseButton>();
		gui.pause.sprite = gui.pause.GetComponent<SpriteRenderer>();
		gui.pause.sprite.sprite = new Sprite();
		gui.pause.options = Child(hud, "Options");
		gui.changeWeapon = Child(hud, "ChangeWeapon").AddComponent<ChangeWeaponManager>();
		gui.changeWeapon.lastButton = Sprite(hud).gameObject.AddComponent<WeaponButton>();
		gui.changeWeapon.nextButton = Sprite(hud).gameObject.AddComponent<WeaponButton>();
		gui.changeWeapon.nowSprite = Sprite(hud);
		gui.changeWeapon.dwpnNow = Sprite(hud);
		return gui;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static SpriteRenderer Sprite(GameObject parent)
	{
		return Child(parent, "Sprite").AddComponent<SpriteRenderer>();
	}

	public static EffectManager Text(GameObject parent)
	{
		GameObject go = Child(parent, "Text");
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<EffectManager>();
	}

	/// <summary>Ends a level as leaving it does, so its objects' static InputManager subscriptions end.</summary>
	public static void Leave(GameObject player)
	{
		if (player) Object.Destroy(player);
		Host.Step();
	}
}
