using System;
using UnityEngine;
using Xunit;

// J44 (doors and factories set off by level triggers), and the menu's offline notice (J13) and
// empty-loadout warning (J12): the small pieces the game's scripts drive.
public class LevelPiecesTests : EngineTest, IDisposable
{
	GameObject player;

	public new void Dispose()
	{
		PlayerScene.Leave(player);
		base.Dispose();
	}

	// A trigger box 5 units ahead of the player that the player sets off, holding the action.
	static T TriggerAhead<T>() where T : TriggerAction
	{
		GameObject zone = new GameObject("Trigger");
		zone.transform.position = new Vector3(0, 1, 5);
		zone.transform.localScale = new Vector3(4, 2, 2);
		zone.AddComponent<BoxCollider>();
		Trigger trigger = zone.AddComponent<Trigger>();
		trigger.interact = 1;
		T action = zone.AddComponent<T>();
		trigger.actions = new TriggerAction[] { action };
		return action;
	}

	void WalkIntoTrigger()
	{
		player.GetComponent<CharacterController>().Move(Vector3.forward * 5);
	}

	static void MenuCamera()
	{
		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
	}

	[Fact]
	public void WalkingIntoADoorTriggerOpensTheDoor()
	{
		Start();
		player = PlayerScene.Level();
		Door door = null;
		Host.Build(() => {
			door = new GameObject("Door").AddComponent<Door>();
			door.transform.position = new Vector3(0, 1, 10);
			TriggerAhead<DoorAction>().door = door;
		});
		Host.Step(10);
		Assert.False(door.open);
		WalkIntoTrigger();
		Host.Step(90);
		Assert.True(door.open);
		Assert.True(Quaternion.Angle(door.transform.rotation, Quaternion.Euler(0, 90, 0)) < 1);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFactoryTriggerStartsSpawningZombiesThatGoForThePlayer()
	{
		Start();
		player = PlayerScene.Level();
		GameObject zombie = Host.MarkPrefab(new GameObject("Zombie"));
		Factory factory = null;
		Host.Build(() => {
			zombie.AddComponent<NavMeshAgent>();
			zombie.AddComponent<Animator>();
			zombie.AddComponent<ControllerLOD>();
			zombie.AddComponent<ZombieAI>();
			factory = new GameObject("Factory").AddComponent<Factory>();
			factory.transform.position = new Vector3(0, 0, 60);
			factory.characters = new[] { zombie };
			TriggerAhead<FactoryAction>().factory = factory;
		});
		LevelManager level = GameManager.instance.GetLevelManager();
		Host.Step(10);
		Assert.Equal(0, level.GetZombieCount());
		WalkIntoTrigger();
		Host.Step(90);
		Assert.True(factory.isStarted());
		Assert.True(level.GetZombieCount() > 1);
		ZombieAI first = UnityEngine.Object.FindObjectOfType<ZombieAI>();
		Assert.True(first.transform.position.z < 60);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AskingForVideoMoneyOfflineShowsTheNoConnectionNotice()
	{
		Start();
		MoreMoney screen = null;
		WifiMessage notice = null;
		GameObject video = null;
		Host.Build(() => {
			MenuCamera();
			GameObject go = new GameObject("MoreMoney");
			screen = go.AddComponent<MoreMoney>();
			screen.audioSource = go.AddComponent<AudioSource>();
			screen.cash = PlayerScene.Text(go);
			screen.bannerText = PlayerScene.Text(go);
			screen.popUpText = PlayerScene.Text(go);
			screen.videoText = PlayerScene.Text(go);
			screen.giftText = PlayerScene.Text(go);
			screen.buyText = PlayerScene.Text(go);
			screen.dailyText = PlayerScene.Text(go);
			screen.lockDaily = PlayerScene.Child(go, "LockDaily");
			screen.lockGift = PlayerScene.Child(go, "LockGift");
			screen.inApp = PlayerScene.Child(go, "InApp");
			screen.inApp.SetActive(false);
			notice = PlayerScene.Child(go, "NoConnection").AddComponent<WifiMessage>();
			PlayerScene.Sprite(notice.gameObject);
			notice.gameObject.SetActive(false);
			screen.wifiMessage = notice;
			video = PlayerScene.Sprite(go).gameObject;
			video.AddComponent<BoxCollider2D>();
			ButtonGeneric button = video.AddComponent<ButtonGeneric>();
			button.target = go;
			button.message = "Video";
			button.audioSource = screen.audioSource;
		});
		Host.Step();
		int money = GameManager.instance.GetActualSave().GetMoney();
		Host.InternetReachability = NetworkReachability.NotReachable;
		Tap(video);
		Assert.True(notice.gameObject.activeSelf);
		Assert.Equal(1f, notice.GetComponentInChildren<SpriteRenderer>().color.a);
		Host.Step(150);
		Assert.False(notice.gameObject.activeSelf);
		Assert.Equal(money, GameManager.instance.GetActualSave().GetMoney());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void GoingOnWithAnEmptyLoadoutWarnsAndFlashesTheNextButton()
	{
		Start();
		GameObject menu = null;
		SpriteRenderer warning = null, flash = null;
		Host.Build(() => {
			MenuCamera();
			menu = new GameObject("Inventory");
			menu.AddComponent<SpriteRenderer>();
			menu.AddComponent<BoxCollider2D>();
			InventoryMenu inventory = menu.AddComponent<InventoryMenu>();
			inventory.slots = new WeaponShow[0];
			inventory.weapons = new InventoryMenu.WeaponInventory[0];
			inventory.money = PlayerScene.Text(menu);
			inventory.audioSource = menu.AddComponent<AudioSource>();
			inventory.wrongSound = new AudioClip { length = 0.3f };
			inventory.warningPopUp = PlayerScene.Child(menu, "Warning");
			warning = PlayerScene.Sprite(inventory.warningPopUp);
			warning.color = new Color(1, 1, 1, 0);
			warning.gameObject.AddComponent<FadeOut>();
			inventory.next = PlayerScene.Child(menu, "Next");
			inventory.next.AddComponent<BoxCollider2D>();
			flash = PlayerScene.Sprite(inventory.next);
			flash.gameObject.AddComponent<FadeIn>();
			PlayerScene.Text(inventory.next);
		});
		Host.Step();
		Tap(menu);
		Assert.Equal(1f, warning.color.a);
		Assert.True(flash.color.a < 0.5f);
		Host.Step(150);
		Assert.Equal(0f, warning.color.a);
		Assert.Equal(1f, flash.color.a);
		Assert.Empty(Host.Exceptions);
	}
}
