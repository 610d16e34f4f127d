using UnityEngine;
using Xunit;

// The level's triggers, each run by the player (or a zombie) entering its box: pickups,
// notes, missions, tutorial and messages, a cinematic, and the scripted world's actions.
public class LevelTriggerTests : EngineTest
{
	// A weapon pickup adds the gun and raises it; a conditional one gives nothing for a weapon
	// not owned; bullets go to the save's pool and cash to the save's money.
	[Fact]
	public void PickupsGiveAGunAmmoAndCashButNotAWeaponNotOwned()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Trigger<PickupAction>(new Vector3(0, 1, 10)).pickUp = PickupAction.WeaponIndex.M4;
			scene.Trigger<PickupConditionalAction>(new Vector3(0, 1, 20)).pickUp = PickupAction.WeaponIndex.DRS50;
			PickUpBullets bullets = scene.Trigger<PickUpBullets>(new Vector3(0, 1, 30));
			bullets.weaponType = Weapon.WpnType.Revolver;
			bullets.ammount = 30;
			scene.Trigger<CashAction>(new Vector3(0, 1, 40)).cash = 25;
			Host.Step();
			int money = scene.Save.GetMoney();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.Equal(Weapon.WpnType.M4, scene.Gun.weaponType);
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.Equal(Weapon.WpnType.M4, scene.Gun.weaponType);
			scene.Walk(new Vector3(0, 1, 30));
			Host.Step();
			Assert.Equal(84 + 30, scene.Save.GetAmmoCount(Weapon.WpnType.Revolver, 0));
			scene.Walk(new Vector3(0, 1, 40));
			Host.Step();
			Assert.Equal(money + 25, scene.Save.GetMoney());
			LevelScene.NoExceptions();
		}
	}

	// A note found nearly stops time and shows its first page on the HUD; its arrow turns the
	// page (the arrows hide at the ends) and its close button brings time back and hides it.
	[Fact]
	public void ANoteFoundIsShownPagedAndClosed()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject note = new GameObject("Note") { layer = LevelScene.UI };
			note.SetActive(false);
			NoteManager notes = note.AddComponent<NoteManager>();
			note.AddComponent<AudioSource>();
			notes.cycleSound = LevelScene.Sound();
			CycleNoteText next = Button(note, new Vector3(2, 2, 0)).AddComponent<CycleNoteText>();
			next.type = CycleNoteText.CycleNoteType.Next;
			CycleNoteText back = Button(note, new Vector3(-2, 2, 0)).AddComponent<CycleNoteText>();
			back.type = CycleNoteText.CycleNoteType.Back;
			CloseNote close = Button(note, new Vector3(0, 3, 0)).AddComponent<CloseNote>();
			close.manager = notes;
			for (int page = 0; page < 2; page++)
			{
				GameObject text = LevelScene.Child(note, "Page");
				text.AddComponent<MeshRenderer>();
				text.AddComponent<EffectManager>();
			}
			scene.Trigger<NoteAction>(new Vector3(0, 1, 10)).note = note;
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.True(note.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			Assert.Equal(1, scene.level.GetFoundedNotes());
			Assert.False(back.GetComponent<Collider>().enabled);
			scene.Click(next.gameObject);
			Assert.False(next.GetComponent<Collider>().enabled);
			Assert.True(back.GetComponent<Collider>().enabled);
			scene.Click(close.gameObject);
			Assert.Equal(1, Time.timeScale);
			Host.Step(20);
			Assert.False(note.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	static GameObject Button(GameObject parent, Vector3 at)
	{
		GameObject go = LevelScene.Child(parent, "Button");
		go.transform.localPosition = at;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		return go;
	}

	// Event triggers walked into: a start event shows its missions stacked from the HUD's mission
	// place; an end event shows its message, wipes its mission away and restacks the others; a trigger
	// gated on that event fires only after it, and the event "LOSE" fails the level.
	[Fact]
	public void EventTriggersStartEndAndGateMissionsAndLOSEFailsTheLevel()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			MissionAnimation escape = Mission(), survive = Mission();
			scene.missions.missions = new[] {
				new MissionManager.Mission { name = "Escape", startEvent = "DOOR", endEvent = "OUT", mission = escape },
				new MissionManager.Mission { name = "Survive", startEvent = "DOOR", endEvent = "SAFE", mission = survive } };
			scene.Trigger<EventAction>(new Vector3(0, 1, 10)).gameEvent = "DOOR";
			EventAction end = scene.Trigger<EventAction>(new Vector3(0, 1, 20));
			end.gameEvent = "OUT";
			end.message = "Out!";
			EventAction lose = scene.Trigger<EventAction>(new Vector3(0, 1, 30));
			lose.gameEvent = "LOSE";
			lose.GetComponent<Trigger>().neededEvents.Add("OUT");
			Host.Step();
			scene.Walk(new Vector3(0, 1, 30));
			Host.Step();
			Assert.False(scene.gui.deadWindow.activeSelf);
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Vector3 place = scene.gui.missionPos.localPosition;
			Assert.Equal(place + Vector3.down * MissionManager.spaceY, survive.transform.localPosition);
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.Equal("Out!", scene.gui.messageText.Text);
			Assert.False(scene.missions.isActive("Escape"));
			Host.Step(60);
			Assert.False(escape.gameObject.activeSelf);
			Assert.True(Vector3.Distance(place, survive.transform.localPosition) < 0.01f);
			scene.Walk(new Vector3(0, 1, 30));
			Host.Step();
			Assert.True(scene.gui.deadWindow.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	static MissionAnimation Mission()
	{
		GameObject banner = new GameObject("Mission") { layer = LevelScene.UI };
		banner.AddComponent<SpriteRenderer>();
		LevelScene.Child(banner, "Text").AddComponent<EffectManager>();
		banner.SetActive(false);
		return banner.AddComponent<MissionAnimation>();
	}

	// A tutorial panel nearly stops time for its duration in real seconds; a message trigger
	// writes its message on the HUD.
	[Fact]
	public void ATutorialPanelPausesForItsDurationAndAMessageIsShown()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			TutorialAction tutorial = scene.Trigger<TutorialAction>(new Vector3(0, 1, 10));
			tutorial.guiPanel = new GameObject("Panel");
			tutorial.guiPanel.SetActive(false);
			scene.Trigger<MessageAction>(new Vector3(0, 1, 20)).message = "Run!";
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.True(tutorial.guiPanel.activeSelf);
			Assert.Equal(0.005f, Time.timeScale);
			Host.Step(80);
			Assert.Equal(0.005f, Time.timeScale);
			Host.Step(20);
			Assert.Equal(1, Time.timeScale);
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.Equal("Run!", scene.gui.messageText.Text);
			LevelScene.NoExceptions();
		}
	}

	// A camera trigger plays its movie: the player's cameras and pads stop, the movie camera
	// follows its path, and at the end goes back and gives the player control again.
	[Fact]
	public void ACinematicStopsThePlayerThenGivesControlBack()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject cam = new GameObject("MovieCamera");
			Vector3 start = cam.transform.position = new Vector3(0, 5, 25);
			cam.AddComponent<Camera>();
			MovieMaker movie = cam.AddComponent<MovieMaker>();
			Pathway path = Path(new Vector3(0, 5, 30), new Vector3(5, 5, 30));
			movie.actions = new[] { new MovieMaker.CameraSet { path = path } };
			scene.Trigger<CameraAction>(new Vector3(0, 1, 10)).director = movie;
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step(15);
			Assert.True(cam.GetComponent<Camera>().enabled);
			Assert.False(scene.fps.playerCamera.enabled);
			Assert.False(scene.move.gameObject.activeSelf);
			Assert.NotEqual(start, cam.transform.position);
			Host.Step(150);
			Assert.False(cam.GetComponent<Camera>().enabled);
			Assert.Equal(start, cam.transform.position);
			Assert.True(scene.fps.playerCamera.enabled);
			Assert.True(scene.move.gameObject.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	// A movie camera turns in place at a turning node, is then put at its path's end
	// mark, and its next path leads on from that mark.
	[Fact]
	public void AMovieCameraTurnsInPlaceAndGoesOnFromItsPathsEndMark()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject cam = new GameObject("MovieCamera");
			cam.transform.position = new Vector3(0, 5, 25);
			cam.AddComponent<Camera>();
			MovieMaker movie = cam.AddComponent<MovieMaker>();
			Pathway first = Path(new Vector3(0, 5, 30), new Vector3(0, 5, 30)), second = Path(new Vector3(20, 5, 40));
			first.nodes[1].rotate = true;
			first.nodes[1].transform.rotation = Quaternion.Euler(0, 90, 0);
			first.next = new GameObject("Mark").transform;
			first.next.position = new Vector3(20, 5, 30);
			movie.actions = new[] { new MovieMaker.CameraSet { path = first, transition = Mover.Transition.Both }, new MovieMaker.CameraSet { path = second } };
			scene.Trigger<CameraAction>(new Vector3(0, 1, 10)).director = movie;
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step(60);
			Assert.InRange(Quaternion.Angle(Quaternion.identity, cam.transform.rotation), 20, 70);
			Host.Step(60);
			Assert.Equal(20, cam.transform.position.x, 2);
			Assert.InRange(cam.transform.position.z, 31, 39);
			LevelScene.NoExceptions();
		}
	}

	static Pathway Path(params Vector3[] at)
	{
		Pathway path = new GameObject("Path").AddComponent<Pathway>();
		path.nodes = new PathNode[at.Length];
		for (int i = 0; i < at.Length; i++)
		{
			path.nodes[i] = LevelScene.Child(path.gameObject, "Node").AddComponent<PathNode>();
			path.nodes[i].transform.position = at[i];
		}
		return path;
	}

	// Zombies in triggers: a ragdoll trigger throws the zombie down, a fire trigger (a one-sided
	// die) sets it burning, and an erase trigger stops it and removes it.
	[Fact]
	public void ZombiesEnteringTriggersAreRagdolledSetOnFireAndErased()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			scene.Trigger<RagdollAction>(new Vector3(10, 1, 20)).points = new Transform[0];
			scene.Trigger<FireAction>(new Vector3(0, 1, 20)).dice = 1;
			scene.Trigger<EraseAction>(new Vector3(-10, 1, 20)).delay = 0.5f;
			Host.Step();
			GameObject[] zombies = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				zombies[i] = scene.Zombie(new Vector3(10 - 10 * i, 0, 20));
				zombies[i].GetComponent<ZombieAI>().SetBehaviour(AIController.AIBehaviour.Frozen);
			}
			Host.Step(3);
			Assert.False(zombies[0].GetComponent<Animator>().enabled);
			Host.Step(42);
			Assert.True(zombies[1].GetComponent<ZombieController>().health < 100);
			Assert.True(zombies[2] == null);
			LevelScene.NoExceptions();
		}
	}

	// Navigation layers: a nav layer trigger sets the zombies' area mask; a nav layers trigger
	// turns single layers of the survivors' mask on, keeping the others.
	[Fact]
	public void NavLayerTriggersChangeTheAgentsAreaMasks()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			GameObject zombie = scene.Zombie(new Vector3(0, 0, 40));
			GameObject survivor = (GameObject)Object.Instantiate(scene.survivorPrefab, new Vector3(5, 0, 40), Quaternion.identity);
			NavLayerAction zombieLayers = scene.Trigger<NavLayerAction>(new Vector3(0, 1, 10));
			zombieLayers.navLayers = new LevelManager.NavLayers { puerta0 = true };
			NavLayersAction survivorLayers = scene.Trigger<NavLayersAction>(new Vector3(0, 1, 20));
			survivorLayers.type = NavLayersAction.CharType.Survivor;
			survivorLayers.layers = new NavLayersAction.LayerPair { jump = NavLayersAction.LayerPair.LayerPairType.Enable };
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.Equal(1 + 8, zombie.GetComponent<NavMeshAgent>().areaMask);
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.Equal(1 + 4, survivor.GetComponent<NavMeshAgent>().areaMask);
			Assert.Equal(1 + 8, zombie.GetComponent<NavMeshAgent>().areaMask);
			LevelScene.NoExceptions();
		}
	}

	// The player's triggers: a transmission trigger runs another trigger, here a teleport; a
	// trigger with a reset action fires again for the same player (here switching an object on, then
	// off) and plays its sound; a delete trigger removes its object.
	[Fact]
	public void PlayerTriggersTransmitTeleportSwitchResetSoundAndDelete()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			TeleportAction teleport = scene.Trigger<TeleportAction>(new Vector3(50, 1, 50));
			teleport.point = new GameObject("Point").transform;
			teleport.point.position = new Vector3(-30, 1, 0);
			scene.Trigger<TransmisionAction>(new Vector3(0, 1, 10)).target = teleport.GetComponent<Trigger>();
			ActivateAction activate = scene.Trigger<ActivateAction>(new Vector3(0, 1, 20));
			activate.action = ActivateAction.ActivateState.Switch;
			activate.go = new GameObject("Lamp");
			activate.go.SetActive(false);
			activate.gameObject.AddComponent<ResetTriggerAction>();
			SoundAction sound = activate.gameObject.AddComponent<SoundAction>();
			sound.audioSource = activate.gameObject.AddComponent<AudioSource>();
			sound.sound = LevelScene.Sound();
			DeleteAction delete = scene.Trigger<DeleteAction>(new Vector3(0, 1, 30));
			delete.go = new GameObject("Wall");
			activate.GetComponent<Trigger>().credits = -1;
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step(2);
			Assert.Equal(new Vector3(-30, 1, 0), scene.player.transform.position);
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.True(activate.go.activeSelf);
			Assert.True(sound.audioSource.isPlaying);
			scene.Walk(new Vector3(0, 1, 0));
			scene.Walk(new Vector3(0, 1, 20));
			Host.Step();
			Assert.False(activate.go.activeSelf);
			scene.Walk(new Vector3(0, 1, 30));
			Host.Step();
			Assert.True(delete.go == null);
			LevelScene.NoExceptions();
		}
	}

	// A trigger given its list of actions, a combiner's among them, runs those (here a
	// switch on another object) and not its own unlisted message, and fires again for the same player.
	[Fact]
	public void ATriggerWithACombinerRunsItsListedActionsEachTime()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			CombinerAction combine = scene.Trigger<CombinerAction>(new Vector3(0, 1, 10));
			combine.combiner = new GameObject("Rooms").AddComponent<MeshCombiner>();
			combine.gameObject.AddComponent<MessageAction>().message = "Unlisted";
			ActivateAction lamp = new GameObject("Switch").AddComponent<ActivateAction>();
			lamp.action = ActivateAction.ActivateState.Switch;
			lamp.go = new GameObject("Lamp");
			Trigger trigger = combine.GetComponent<Trigger>();
			trigger.actions = new TriggerAction[] { combine, lamp };
			trigger.credits = -1;
			Host.Step();
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.False(lamp.go.activeSelf);
			Assert.NotEqual("Unlisted", scene.gui.messageText.Text);
			scene.Walk(new Vector3(0, 1, 0));
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.True(lamp.go.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	// A trigger that takes the last gun away, walked into with the middle of three guns
	// in hand, leaves only the first gun up.
	[Fact]
	public void TakingTheLastGunAwayLeavesOnlyTheFirstUp()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver, Weapon.WpnType.M4, Weapon.WpnType.Katana))
		{
			scene.Trigger<RemoveLastWeapon>(new Vector3(0, 1, 10));
			scene.Switch(Weapon.WpnType.M4);
			GameObject m4 = scene.Gun.gameObject;
			scene.Walk(new Vector3(0, 1, 10));
			Host.Step();
			Assert.False(m4.activeSelf);
			Assert.Equal(Weapon.WpnType.Revolver, scene.Gun.weaponType);
			Assert.True(scene.Gun.gameObject.activeSelf);
			LevelScene.NoExceptions();
		}
	}

	// Doors and factories: the player's trigger opens its door and starts its factory, whose
	// zombies come for the player.
	[Fact]
	public void ATriggerOpensADoorAndStartsAFactorysZombies()
	{
		Start();
		using (LevelScene scene = LevelScene.Load(2, Weapon.WpnType.Revolver))
		{
			DoorAction door = scene.Trigger<DoorAction>(new Vector3(0, 1, 5));
			door.door = new GameObject("Door").AddComponent<Door>();
			Factory factory = new GameObject("Factory").AddComponent<Factory>();
			factory.transform.position = new Vector3(0, 0, 60);
			factory.characters = new[] { scene.zombiePrefab };
			door.gameObject.AddComponent<FactoryAction>().factory = factory;
			Host.Step(10);
			Assert.False(door.door.open);
			Assert.Equal(0, scene.level.GetZombieCount());
			scene.Walk(new Vector3(0, 1, 5));
			Host.Step(90);
			Assert.True(door.door.open);
			Assert.True(Quaternion.Angle(door.door.transform.rotation, Quaternion.Euler(0, 90, 0)) < 1);
			Assert.True(factory.isStarted());
			Assert.True(scene.level.GetZombieCount() > 1);
			Assert.True(Object.FindObjectOfType<ZombieAI>().transform.position.z < 60);
			LevelScene.NoExceptions();
		}
	}
}
