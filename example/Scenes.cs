// The host's scenes: the code that creates the objects of the boot scene (0) and the menu scene (1).
// Only the objects and fields their scripts use are made, blank where art would be. Tests reuse them.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene(0, "Loading", () => Boot());
		Host.RegisterScene(1, "Menu", () => Menu());
	}

	// Scene 0: the GameManager object (kept through loads) with its Unity Ads helper, and the loading
	// screen with its icon.
	public static GameManager Boot()
	{
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<UnityAdsHelper>();
		GameManager gm = manager.AddComponent<GameManager>();
		gm.saveShot = new Texture2D(2, 2);
		LoadingScreen loading = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
		loading.loadingIcon = Child(loading.gameObject, "LoadingIcon").transform;
		return gm;
	}

	// Scene 1: the camera, the menu root (MenuManager and the buttons' AudioSource), its music, its
	// loading overlay and tips window (both hidden), and the main screen as screens[0].
	public static MenuManager Menu()
	{
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject root = new GameObject("Menu");
		MenuManager menu = root.AddComponent<MenuManager>();
		AudioSource sounds = root.AddComponent<AudioSource>();
		menu.screens = new GameObject[0];

		AudioSource music = Child(root, "Music").AddComponent<AudioSource>();
		music.clip = new AudioClip { length = 60 };
		music.gameObject.AddComponent<MenuMusic>();
		music.Play(); // the scene's source plays on awake

		menu.loading = Child(root, "Loading", false);
		menu.loading.AddComponent<SpriteRenderer>();
		menu.loading.AddComponent<RandomSprite>().sprites = Sprites(6); // PopUpWave shows picture 5

		menu.tips = Child(root, "Tips", false);
		TipManager tips = menu.tips.AddComponent<TipManager>();
		tips.manager = menu;
		tips.ok = Child(menu.tips, "Ok").AddComponent<SpriteRenderer>();
		tips.tip = Child(menu.tips, "Tip").AddComponent<SpriteRenderer>();
		tips.tips = Sprites(3);
		string[] messages = { "Back", "Next", "Show", "Close" };
		for (int i = 0; i < messages.Length; i++)
		{
			string message = messages[i];
			ButtonGeneric button = Child(menu.tips, message).AddComponent<ButtonGeneric>();
			button.transform.localPosition = new Vector3(3 * i - 4.5f, -3, 0);
			button.gameObject.AddComponent<BoxCollider2D>();
			button.target = menu.tips;
			button.message = message;
			button.audioSource = sounds;
		}

		MainScreen(AddScreen(menu, "Main"));
		return menu;
	}

	// The main screen: the account avatar in its frame, which opens the device accounts list, the
	// connection light and the money.
	static void MainScreen(GameObject screen)
	{
		GameObject accounts = Child(screen, "Accounts", false);
		accounts.AddComponent<ShowAccounts>().accountPrefab = AccountPrefab();

		GameObject frame = Child(screen, "Frame");
		frame.AddComponent<SpriteRenderer>();
		GameObject avatar = Child(frame, "Avatar");
		avatar.AddComponent<MeshRenderer>();
		avatar.AddComponent<BoxCollider2D>(); // its Start hides Button.Start, which would add it
		AccountAvatar account = avatar.AddComponent<AccountAvatar>();
		account.defaultTexture = new Texture2D(2, 2);
		account.target = accounts;
		account.options = ShowButton.ShowOptions.Switch;

		Child(screen, "Connection").AddComponent<SpriteRenderer>().gameObject.AddComponent<CheckConnection>();

		GameObject cash = Child(screen, "Cash");
		cash.AddComponent<UpdateCash>().cash = cash.AddComponent<EffectManager>();
	}

	static GameObject AccountPrefab()
	{
		GameObject prefab = Host.MarkPrefab(new GameObject("Account"));
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<BoxCollider2D>();
		Account account = prefab.AddComponent<Account>();
		account.avatar = Child(prefab, "Avatar").AddComponent<MeshRenderer>();
		account.normal = Child(prefab, "Normal").AddComponent<SpriteRenderer>();
		account.selected = Child(prefab, "Selected").AddComponent<SpriteRenderer>();
		account.text = Child(prefab, "Name").AddComponent<EffectManager>();
		return prefab;
	}

	/// <summary>A new screen under the menu root, the next of MenuManager.screens (the first is the main
	/// screen). MenuManager.Start shows only the one menuScene picks.</summary>
	public static GameObject AddScreen(MenuManager menu, string name)
	{
		GameObject screen = Child(menu.gameObject, name);
		System.Array.Resize(ref menu.screens, menu.screens.Length + 1);
		menu.screens[menu.screens.Length - 1] = screen;
		return screen;
	}

	/// <summary>A child object of parent, active or not.</summary>
	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	/// <summary>Blank sprites where the scene has art.</summary>
	public static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = new Sprite();
		return sprites;
	}
}
