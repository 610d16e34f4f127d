using System;
using UnityEngine;

/// <summary>The menu scene as the menu tests run it: scene 0 and the menu of example/'s Scenes, with the
/// other screens built here as the scene would hold them (only the objects and fields their scripts use,
/// each button at its own place), and a player's touch and back key.</summary>
public static class MenuScene
{
	/// <summary>Starts the game at scene 0, on- or offline, and runs it into the menu, whose scene also gets
	/// what build adds. The menu opens on screens[open] (the last screen added when open is -1), as
	/// GameManager.menuScene asks. Scenes 2 to 14 are the levels, empty.</summary>
	public static MenuManager Load(Action<MenuManager> build = null, bool online = false, int open = -1)
	{
		Host.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		MenuManager menu = null;
		Scenes.Register();
		Host.RegisterScene(1, "Menu", () =>
		{
			menu = Scenes.Menu();
			if (build != null) build(menu);
			GameManager.instance.menuScene = open < 0 ? menu.screens.Length - 1 : open;
		});
		for (int level = 2; level <= 14; level++) Host.RegisterScene(level, "Level " + level, null);
		Host.Run(1);
		for (int frame = 0; frame < 100 && Application.loadedLevel != 1; frame++) Host.Step();
		Host.Step(2);
		return menu;
	}

	/// <summary>A finger down on the object and up again, moved by drag pixels.</summary>
	public static void Tap(Component target, Vector3 drag = default(Vector3))
	{
		Click(Host.ScreenPoint(target.gameObject), drag);
	}

	/// <summary>The mouse pressed at a screen pixel for a frame, then let go there (moved by drag) for a frame.</summary>
	public static void Click(Vector3 point, Vector3 drag = default(Vector3))
	{
		Host.SetInput(point, true);
		Host.Step();
		Host.SetInput(point + drag, false);
		Host.Step();
	}

	public static void Press(KeyCode key)
	{
		Host.SetInput(keys: new[] { key });
		Host.Step();
		Host.SetInput();
		Host.Step();
	}

	/// <summary>A child at (x, y) of its parent, with a BoxCollider2D to take touches.</summary>
	public static GameObject Put(GameObject parent, string name, float x, float y)
	{
		GameObject go = Scenes.Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	/// <summary>A ButtonGeneric sending message to target (the GameManager object when null).</summary>
	public static ButtonGeneric Generic(GameObject parent, string message, GameObject target, float x, float y)
	{
		ButtonGeneric button = Put(parent, message, x, y).AddComponent<ButtonGeneric>();
		button.target = target;
		button.message = message;
		button.audioSource = parent.transform.root.GetComponent<AudioSource>();
		button.touchSound = LevelScene.Sound();
		return button;
	}

	public static T Button<T>(GameObject parent, string name, float x, float y) where T : Button
	{
		T button = Put(parent, name, x, y).AddComponent<T>();
		button.touchSound = LevelScene.Sound();
		return button;
	}

	/// <summary>A button on from that opens to, and a back button (and back key) on to.</summary>
	public static TransitionButton Link(GameObject from, GameObject to, float x, float y)
	{
		Button<BackButton>(to, "Back", -7, 4);
		TransitionButton button = Button<TransitionButton>(from, "To" + to.name, x, y);
		button.next = to;
		return button;
	}

	public static EffectManager Text(GameObject parent, string name)
	{
		GameObject go = Scenes.Child(parent, name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<EffectManager>();
	}

	public static SpriteRenderer Sprite(GameObject parent, string name, bool enabled = true)
	{
		SpriteRenderer sprite = Scenes.Child(parent, name).AddComponent<SpriteRenderer>();
		sprite.enabled = enabled;
		return sprite;
	}

	static AudioSource Sounds(GameObject screen)
	{
		return screen.transform.root.GetComponent<AudioSource>();
	}

	/// <summary>The "no connection" notice, hidden until played.</summary>
	public static WifiMessage Wifi(GameObject parent)
	{
		GameObject wifi = Scenes.Child(parent, "Wifi", false);
		Sprite(wifi, "Icon");
		return wifi.AddComponent<WifiMessage>();
	}

	/// <summary>One model per weapon code, as the inventory and the shop show them.</summary>
	static InventoryMenu.WeaponInventory[] Weapons()
	{
		InventoryMenu.WeaponInventory[] weapons = new InventoryMenu.WeaponInventory[(int)Weapon.WpnType.Nothing];
		for (int i = 0; i < weapons.Length; i++)
		{
			GameObject model = Host.MarkPrefab(new GameObject(((Weapon.WpnType)i).ToString()));
			model.AddComponent<MeshRenderer>();
			weapons[i] = new InventoryMenu.WeaponInventory { weapon = model, code = model.name };
		}
		return weapons;
	}

	/// <summary>The options: a button for each level 0 to 6 of each tab (a row a tab), the difficulty buttons
	/// and a sound source whose volume follows the sound option.</summary>
	public static OptionsManager Options(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Options");
		OptionsManager options = screen.AddComponent<OptionsManager>();
		options.audioSource = Sounds(screen);
		foreach (OptionsManager.OptionTab tab in Enum.GetValues(typeof(OptionsManager.OptionTab)))
			for (int level = 0; level <= 6; level++)
			{
				OptionsButton button = Button<OptionsButton>(screen, tab + " " + level, 2 * level - 6, 4 - 1.5f * (int)tab);
				button.gameObject.AddComponent<SpriteRenderer>();
				button.type = tab;
				button.level = level;
				button.options = options;
			}
		Button<DifficultyButton>(screen, "Easy", -2, -4).difficulty = GameManager.Difficulty.Easy;
		Button<DifficultyButton>(screen, "Hard", 2, -4).difficulty = GameManager.Difficulty.Hard;
		GameObject effects = Scenes.Child(screen, "Effects");
		effects.AddComponent<AudioSource>();
		effects.AddComponent<SoundVolume>().type = SoundVolume.AudioType.Sound;
		return options;
	}

	/// <summary>The loadout: three weapon slots with their arrows and add-on racks, the extra life, the play
	/// button and the empty-loadout warning. The screen's own collider lies behind the buttons.</summary>
	public static InventoryMenu Loadout(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Loadout");
		GameObject back = Put(screen, "Inventory", 0, 0);
		back.transform.localPosition = Vector3.forward;
		back.GetComponent<BoxCollider2D>().size = new Vector2(18, 10);
		InventoryMenu inventory = back.AddComponent<InventoryMenu>();
		inventory.weapons = Weapons();
		inventory.addons = Scenes.Sprites(8);
		inventory.audioSource = Sounds(screen);
		inventory.cycleWeapons = inventory.equipAddon = inventory.unequipAddon = inventory.wrongSound = LevelScene.Sound();
		inventory.money = Text(screen, "Cash");
		inventory.slots = new WeaponShow[3];
		for (int slot = 0; slot < 3; slot++)
		{
			WeaponShow show = Scenes.Child(screen, "Slot" + slot).AddComponent<WeaponShow>();
			show.transform.localPosition = new Vector3(5 * slot - 5, 1, 0);
			show.text = Text(show.gameObject, "Name");
			show.weaponRack = Scenes.Child(show.gameObject, "Rack").transform;
			show.addonRacks = new AddonButton[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject rack = Put(show.gameObject, "Addon" + i, i - 1.5f, -2);
				rack.AddComponent<SpriteRenderer>();
				show.addonRacks[i] = rack.AddComponent<AddonButton>();
			}
			inventory.slots[slot] = show;
			foreach (ChangeWeapon.ChgWpnType type in new[] { ChangeWeapon.ChgWpnType.Back, ChangeWeapon.ChgWpnType.Next })
			{
				ChangeWeapon arrow = Put(screen, type + " " + slot, 5 * slot - 5 + (type == ChangeWeapon.ChgWpnType.Back ? -1.5f : 1.5f), 3).AddComponent<ChangeWeapon>();
				arrow.type = type;
				arrow.slot = slot;
			}
		}

		ExtraLife life = Put(screen, "ExtraLife", -6, -4).AddComponent<ExtraLife>();
		life.cost = Text(life.gameObject, "Cost");
		life.ok = Sprite(life.gameObject, "Ok", false);
		GameObject particles = Scenes.Child(life.gameObject, "Particles");
		particles.AddComponent<ParticleSystem>();
		life.wanderer = particles.AddComponent<WanderRotate>();
		life.audioSource = Sounds(screen);
		life.selected = life.unselected = life.negative = LevelScene.Sound();

		inventory.warningPopUp = Scenes.Child(screen, "Warning");
		Sprite(inventory.warningPopUp, "Sign").color = new Color(1, 1, 1, 0);
		inventory.warningPopUp.GetComponentInChildren<SpriteRenderer>().gameObject.AddComponent<FadeOut>();
		inventory.next = Button<PlayLevelButton>(screen, "Play", 6, -4).gameObject;
		Sprite(inventory.next, "Flash").gameObject.AddComponent<FadeIn>();
		return inventory;
	}

	/// <summary>The campaign map: the level preview and name, the back and next arrows, and the play button
	/// that opens the loadout.</summary>
	public static CampaignManager Campaign(MenuManager menu, GameObject loadout)
	{
		GameObject screen = Scenes.AddScreen(menu, "Campaign");
		CampaignManager campaign = screen.AddComponent<CampaignManager>();
		LevelScreen preview = Scenes.Child(screen, "Preview").AddComponent<LevelScreen>();
		preview.spriteRenderer = preview.gameObject.AddComponent<SpriteRenderer>();
		preview.levels = Scenes.Sprites(SaveGame.LEVELS);
		preview.time = Text(preview.gameObject, "Time");
		preview.score = Text(preview.gameObject, "Score");
		campaign.lvlScreen = preview;
		campaign.levelText = Text(screen, "Name");
		campaign.audioSouce = Sounds(screen);
		campaign.changeLvlSound = LevelScene.Sound();
		foreach (CampaignCycleMap.CycleMapEnum type in new[] { CampaignCycleMap.CycleMapEnum.Back, CampaignCycleMap.CycleMapEnum.Next })
		{
			GameObject arrow = Put(screen, type.ToString(), type == CampaignCycleMap.CycleMapEnum.Back ? -6 : 6, 0);
			arrow.AddComponent<SpriteRenderer>();
			CampaignCycleMap cycle = arrow.AddComponent<CampaignCycleMap>();
			cycle.type = type;
			cycle.cpnmanager = campaign;
		}
		campaign.back = screen.transform.Find("Back").gameObject;
		campaign.next = screen.transform.Find("Next").gameObject;
		Button<CampaignTransition>(screen, "Play", 6, -4).next = loadout;
		return campaign;
	}

	/// <summary>The weapon shop: the weapon arrows and buy button, four add-on racks with their info panel,
	/// four ammo racks with theirs, and the confirm window.</summary>
	public static ShopMenu Shop(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Shop");
		ShopMenu shop = screen.AddComponent<ShopMenu>();
		shop.weapons = Weapons();
		shop.addons = Scenes.Sprites(8);
		shop.ammos = Scenes.Sprites(5);
		shop.weaponText = Text(screen, "Name");
		shop.cashText = Text(screen, "Cash");
		shop.weaponRack = Scenes.Child(screen, "Rack").transform;
		shop.audioSource = Sounds(screen);
		shop.buySound = shop.cycleSound = shop.unbuySound = shop.selectSound = LevelScene.Sound();
		shop.equipSound = shop.unequipSound = shop.cancelBuy = LevelScene.Sound();

		shop.addonRacks = new AddonShopButton[4];
		shop.ammoRacks = new AmmoShopButton[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject addon = Put(screen, "Addon" + i, -6, 2 - i);
			addon.AddComponent<SpriteRenderer>();
			shop.addonRacks[i] = addon.AddComponent<AddonShopButton>();
			GameObject ammo = Put(screen, "Ammo" + i, 6, 2 - i);
			ammo.AddComponent<SpriteRenderer>();
			shop.ammoRacks[i] = ammo.AddComponent<AmmoShopButton>();
		}
		GameObject addonInfo = Put(screen, "AddonInfo", -3, 0);
		addonInfo.AddComponent<SpriteRenderer>();
		shop.info = addonInfo.AddComponent<AddonShopInfo>();
		shop.info.text = Scenes.Child(addonInfo, "Texts");
		shop.info.nombre = Text(shop.info.text, "Name");
		shop.info.coste = Text(shop.info.text, "Cost");
		shop.info.descripcion = Text(shop.info.text, "Description");
		shop.info.comprar = Text(shop.info.text, "Buy");
		shop.ammoInfo = Put(screen, "AmmoInfo", 3, 0).AddComponent<AmmoShopInfo>();
		shop.ammoInfo.text = Scenes.Child(shop.ammoInfo.gameObject, "Texts");
		shop.ammoInfo.nombre = Text(shop.ammoInfo.text, "Name");
		shop.ammoInfo.price = Text(shop.ammoInfo.text, "Price");
		shop.ammoInfo.ammount = Text(shop.ammoInfo.text, "Amount");
		shop.ammoInfo.magazine = Text(shop.ammoInfo.text, "Magazine");
		shop.ammoInfo.buy = Scenes.Child(shop.ammoInfo.gameObject, "Buy");
		Text(shop.ammoInfo.buy, "Label");

		GameObject buy = Put(screen, "BuyWeapon", 0, -3);
		buy.AddComponent<SpriteRenderer>();
		shop.buyWeapon = buy.AddComponent<BuyWeaponButton>();
		shop.buyWeapon.text = Text(buy, "Price");
		ChangeShopWeapon back = Put(screen, "BackWeapon", -2, -4).AddComponent<ChangeShopWeapon>();
		back.type = ChangeShopWeapon.ChgWpnType.Back;
		ChangeShopWeapon next = Put(screen, "NextWeapon", 2, -4).AddComponent<ChangeShopWeapon>();
		next.type = ChangeShopWeapon.ChgWpnType.Next;
		shop.buttons = new[] { back.gameObject, next.gameObject, buy };

		shop.confirmWindow = Scenes.Child(screen, "Confirm", false);
		shop.confirmText = Text(shop.confirmWindow, "Question");
		foreach (ConfirmButton.ConfirmButtonType type in new[] { ConfirmButton.ConfirmButtonType.Ok, ConfirmButton.ConfirmButtonType.Cancel })
		{
			ConfirmButton button = Put(shop.confirmWindow, type.ToString(), type == ConfirmButton.ConfirmButtonType.Ok ? -1 : 1, 4).AddComponent<ConfirmButton>();
			button.type = type;
			button.manager = shop;
			button.parent = shop.confirmWindow;
		}
		return shop;
	}

	/// <summary>The "more money" screen: the banner, pop-up, video, gift, buy and daily buttons (each sends
	/// its name to MoreMoney), their locks, the no-connection notice and the hidden money packs panel
	/// with its four packs and cancel button.</summary>
	public static MoreMoney Money(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Money");
		MoreMoney money = screen.AddComponent<MoreMoney>();
		money.cash = Text(screen, "Cash");
		money.lockDaily = Scenes.Child(screen, "LockDaily");
		money.lockGift = Scenes.Child(screen, "LockGift");
		money.audioSource = Sounds(screen);
		money.addMoneySound = LevelScene.Sound();
		money.wifiMessage = Wifi(screen);
		money.bannerText = Text(Generic(screen, "Banner", screen, -5, 2).gameObject, "Label");
		money.popUpText = Text(Generic(screen, "PopUp", screen, -3, 2).gameObject, "Label");
		money.videoText = Text(Generic(screen, "Video", screen, -1, 2).gameObject, "Label");
		money.giftText = Text(Generic(screen, "Gift", screen, 1, 2).gameObject, "Label");
		money.buyText = Text(Generic(screen, "Buy", screen, 3, 2).gameObject, "Label");
		money.dailyText = Text(Generic(screen, "Daily", screen, 5, 2).gameObject, "Label");
		money.backButton = Scenes.Child(screen, "Back");

		money.inApp = Scenes.Child(screen, "InApp", false);
		MoneyPackManager packs = money.inApp.AddComponent<MoneyPackManager>();
		packs.manager = money;
		packs.price1 = Text(money.inApp, "Price1");
		packs.price2 = Text(money.inApp, "Price2");
		packs.price3 = Text(money.inApp, "Price3");
		packs.price4 = Text(money.inApp, "Price4");
		foreach (MoneyPackManager.BuyPackType type in Enum.GetValues(typeof(MoneyPackManager.BuyPackType)))
		{
			BuyPackButton button = Button<BuyPackButton>(money.inApp, type.ToString(), 2 * (int)type - 4, -2);
			button.type = type;
			button.packManager = packs;
		}
		return money;
	}

	/// <summary>The survival maps: five previews cycled by Last and Next, each with its best wave and score,
	/// and the play button that opens the pop-up of the five maps and its Back.</summary>
	public static PopUpWave Waves(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Waves");
		WaveMap map = screen.AddComponent<WaveMap>();
		map.maps = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			map.maps[i] = Scenes.Child(screen, "Map" + (9 + i), false);
			LoadWaveScore score = map.maps[i].AddComponent<LoadWaveScore>();
			score.map = 9 + i;
			score.waveText = Text(map.maps[i], "Wave");
			score.scoreText = Text(map.maps[i], "Score");
		}
		ButtonGeneric last = Generic(screen, "Last", screen, -6, 0);
		ButtonGeneric next = Generic(screen, "Next", screen, 6, 0);
		GameObject play = Put(screen, "Play", 0, -4);
		play.AddComponent<SpriteRenderer>();
		Scenes.Child(play, "Label").AddComponent<MeshRenderer>();
		PopUpWave popUp = play.AddComponent<PopUpWave>();
		popUp.audioClip = LevelScene.Sound();
		popUp.objects = new[] { last.gameObject, next.gameObject };
		popUp.colliders = new BoxCollider2D[0];
		popUp.popUp = Scenes.Child(screen, "PopUp", false);
		string[] messages = { "Cloaca1", "Calle1", "Cloaca2", "Calle2", "Cloaca3", "Back" };
		for (int i = 0; i < messages.Length; i++)
			Generic(popUp.popUp, messages[i], play, 2 * i - 5, 2);
		return popUp;
	}

	/// <summary>The minigames screen with one minigame's play button.</summary>
	public static PlayMinigame Minigame(MenuManager menu, int level, int price)
	{
		GameObject screen = Scenes.AddScreen(menu, "Minigames");
		PlayMinigame play = Button<PlayMinigame>(screen, "Play", 0, -2);
		Text(play.gameObject, "Price");
		play.games = screen.AddComponent<Minigames>();
		play.wifiMessage = Wifi(screen);
		play.level = level;
		play.price = price;
		return play;
	}

	/// <summary>The credits: a strip scrolled over the length of the screen's song (20 s) while the menu music
	/// is off.</summary>
	public static CreditsFilm Credits(MenuManager menu)
	{
		GameObject screen = Scenes.AddScreen(menu, "Credits");
		screen.AddComponent<AudioSource>().clip = new AudioClip { length = 20 };
		CreditsFilm film = screen.AddComponent<CreditsFilm>();
		film.manager = menu;
		film.background = Sprite(screen, "Background");
		film.logo = Sprite(screen, "Logo");
		film.cinta = Scenes.Child(screen, "Strip").transform;
		film.start = -10;
		film.end = 30;
		film.menuMusic = menu.transform.Find("Music").GetComponent<AudioSource>();
		return film;
	}
}
