using UnityEngine;

public class GunController : MonoBehaviour {

	public const float BULLET_TIME = 30;
	public const float LAUNCHER_TIME = 50;

	public enum WeaponType
	{
		Bolt,
		SemiAuto,
		Auto,
		FullAuto,
		Melee
	}
	
	public WeaponType 		type;
	public Sprite			image;
	public bool 			autoShoot = true;
	public bool				autoReload = true;
	public bool				manualReload;
	public float 			weight = 1.0f;		//HOW HEAVY (USED TO SLOW DOWN AIMING) 0.0 IT DOESN'T DELAY IT AT ALL - 1.0 IT DELAYS NORMALLY
	public float 			range = 5.0f; 		//AIMING RANGE WHERE YOU CAN SHOOT
	public float 			dispersion = 1.0f;	//AIMING DISPERSION
	[HideInInspector]
	public float			baseJam = 0.0f; 	//NATURAL PROBABILITY TO GET JAMMED
	public float 			fireSpeed; 			//REPEAT SHOT SPEED
	public float 			reloadSpeed; 		//RELOAD SPEED
	public float 			recoil = 1.0f;		//REACTION AFTER SHOT. 0.0 IT DOESN'T SHAKE CAMERA AT ALL - 1.0 ITS NORMAL SHAKING

	public float 			zoomSpeed = 1.0f; 	//SCROLL WHELL SPEED
	public float 			aimSpeed = 1.0f; 	//GUN MOVING SPEED TO THE CAMERA
	public float 			aimFOV = 40.0f; 	//CAMERA FIELD OF VIEW WHEN AIMING
	public Extended.Range 	scopedFOV;			//CAMERA FIELD OF VIEW WHEN AIMING WITH SCOPE
	public Transform 		weaponPoint;		//POINT WHERE THE WEAPON WILL BE
	public Transform 		aimPoint; 			//WEAPON POSITION WHEN AIM MODE 
	public Transform 		unaimedPoint;		//WEAPON POSITION WHEN NOT AIM MODE
	public Magazine[] 		magazines; 			//WEAPON MAGAZINES

	protected AudioSource	audioSource;		//WEAPON AUDIO SOURCE
	public AudioClip 		clickSound; 		//SOUND WHEN TRIGGER IS PRESSED
	public AudioClip 		shotSound; 			//SOUND WHEN WEAPON IS SHOT
	public AudioClip 		boltSound; 			//SOUND WHEN BOLT MOVES
	public AudioClip 		reloadSound; 		//SOUND WHEN RELOADING
	public AudioClip 		grenadeSound; 		//SOUND WHEN GRENADE WAS SHOT

	public AnimationClip	idleAnim; 			//IDLE ANIMATION
	public AnimationClip	shotAnim;			//SHOT ANIMATION
	public AnimationClip	reloadAnim; 			//RELOAD ANIMATION
	public AnimationClip	boltAnim; 			//BOLT ANIMATION

	public Weapon.WpnType	weaponType;			//WEAPON TYPE
	public DoubleManager	doubleWeapon;		//DOUBLE MODE MANAGER
	public GameObject 		grenadeLauncher;	//GRENADE LAUNCHER PARTICLE

	protected GunState		state = GunState.Idle;
	protected bool			aiming;				//AIM MODE (NOT SCOPE)
	protected bool			scoped;				//SCOPE MODE
	protected bool			triggerPressed;		//TRIGGER STATE
	protected bool			jammed; 			//IS JAMMED?

	protected FPSController	controller;			//FPS CONTROLLER REFERENCE 
	protected Inventory		inventory;			//INVENTORY (WEAPON MANAGER)
	protected int 			m; 					//SELECTED MAGAZINE
	protected Crossair		crossair;			//CROSSAIR COMPONENT
	protected vp_MuzzleFlash[] muzzle;			//MUZZLE FLASH COMPONENT
	protected Animator		animator;			//WEAPON ANIMATOR
	protected float			fireDelay;			//FIRE DELAY (TO SHOT WHEN YOU AIMING TO AN ENEMY)
	protected bool			cocked;
	protected Collider 		target;				//TARGET TO SHOT
	protected Laser[]		laser;				//LASER ARRAY (FOR MULTIPLE CANON WEAPONS)
	protected bool			hasLaser;			//WEAPON HAS LASER?
	protected bool 			laserActive;		//LASER ENABLED?
	protected bool			hasLauncher;		//WEAPON HAS GRENADE LAUNCHER?
	protected Vector3 		desiredPosition;	//DESIRED WEAPON POSITION
	protected Vector3		playerPosition;		//PLAYER POSITION
	protected bool			doubleMode;			//DOUBLE WEAPON MODE?
	protected bool			grenading;			//IS THROWING A GRENADE?
	protected bool			shouldShoot;		//SHOULD SHOOT? (USED TO DECIDE WHETER CONTINUE SHOOTING OR STARTING RELOADING OR BOLTING)


												//SOME CONFIGURATION
	protected float			enterTime = 1.0f;
	protected float			idleAnimSpeed = 1.0f;
	protected float			shotAnimSpeed = 1.0f;
	protected float 		reloadAnimSpeed = 1.0f;
	protected float			boltAnimSpeed = 1.0f;
	protected int			weaponIndex = -1;
	private float			initialAimFOV = 40.0f;
	private float			normalFOV = 60.0f;
	protected float			doubleCounter = BULLET_TIME;
	protected float			grenadeTimer = LAUNCHER_TIME;
	//--------------------------------------
	
	public enum GunState
	{
		Idle,
		Shooting,
		Bolting,
		Reloading,
		Switching
	}

	public void Init(int index)
	{
		weaponIndex = index;
		controller = transform.root.GetComponent<FPSController>();
		inventory = controller.inventory;
		state = GunState.Idle;

		// Any weapon other than the one currently held starts in Switching, so it must be raised
		// before it can act.
		if(weaponIndex != inventory.weaponNow)
			state = GunState.Switching;
		else
			state = GunState.Idle;
		
		desiredPosition = weaponPoint.localPosition;
		crossair = GetComponentInChildren<Crossair> ();
		muzzle = GetComponentsInChildren<vp_MuzzleFlash> ();
		hasLaser = GameManager.instance.HasAddon(weaponType, Addon.AddType.Laser);
		hasLauncher = grenadeLauncher != null && GameManager.instance.HasAddon(weaponType, Addon.AddType.Launcher);
		laser = GetComponentsInChildren<Laser>();

		if(laser == null || laser.Length == 0)
			hasLaser = false;
		else
		{
			foreach(Laser l in laser)
				l.gameObject.SetActive(false);
		}

		if(fireSpeed <= 0.0f)
			fireSpeed = shotAnim.length + Time.fixedDeltaTime * 2.0f;

		if(reloadSpeed <= 0.0f)
			reloadSpeed = reloadAnim.length + Time.fixedDeltaTime * 2.0f;

		animator = weaponPoint.GetComponentInChildren<Animator>();
		
		initialAimFOV = controller.gunCamera.fieldOfView;
		normalFOV = controller.playerCamera.fieldOfView;
		
		// The scope's widest field of view is 80% of the normal one. Example: 60 gives 48, and
		// zoom starts there.
		scopedFOV.max = normalFOV * 0.8f;
		scopedFOV.Set(scopedFOV.max);
		
		m = 0;
		cocked = true;
		
		for(int i = 0; i < magazines.Length; i ++)
		{
			magazines[i].Init(weaponType, i, i == m);
		}

		audioSource = weaponPoint.GetComponent<AudioSource>();
	}

	public void SetGUI()
	{
		if(!controller)
			return;

		controller.gui.ClearMagazines();

		// Magazines are listed from last to first. The selected one is set last and marked active.
		for(int i = magazines.Length - 1; i >= 0; i --)
		{
			controller.gui.SetMagazine(magazines[i].image, i);
			if(i != m)
				controller.gui.SetAmmo(i, magazines[i], false);
		}

		if(magazines.Length > 0)
		{
			controller.gui.SetAmmo(m, magazines[m], true);
		}

		controller.gui.SetSelectedMagazine(m);
		controller.gui.ShowLaser(hasLaser);
		controller.gui.ShowLauncher(hasLauncher);
		controller.gui.ShowMelee(type == WeaponType.Melee);

		if(hasLauncher)
			controller.gui.ActiveLauncher(false);

		if(magazines.Length > 0)
			controller.gui.SetAimButton(doubleWeapon == null || (doubleCounter < 0.0f && (magazines[m].GetBullets() + GameManager.instance.GetAmmoCount(weaponType, m) >= magazines[m].capacity)), weaponType);

		if(type != WeaponType.Melee)
			controller.gui.SetFireMode(autoShoot);
	}

	void OnEnable()
	{
		EnableEvents();
	}

	void OnDisable()
	{
		DisableEvents();
	}

	void OnDestroy()
	{
		// Finite magazines hand their remaining rounds back to the pool when the weapon is
		// destroyed.
		foreach (Magazine w in magazines)
		{
			if(!w.infinite)
			{
				w.ReturnToPool();
			}
		}
	}

	void Update()
	{
		audioSource.pitch = Time.timeScale;

		// In double mode this component does nothing further per frame, because DoubleManager
		// drives firing.
		if(doubleMode)
			return;

		//PREVENT GUN MOVING WHEN SHOOTING GRENADES
		if(hasLauncher)
		{
			// Counts down every frame, even while grenading. The launcher button turns on once the
			// timer goes negative.
			grenadeTimer -= Time.deltaTime;

			if(grenadeTimer < 0.0f)
				controller.gui.ActiveLauncher(true);
			
			if(grenading)
			{
				crossair.SetPoint(false);

				GunToHips();
				if(MoveToLaunch())
				{
					audioSource.PlayOneShot(grenadeSound, GameManager.instance.GetVolume());

					Instantiate(grenadeLauncher, weaponPoint.position + Vector3.up * 0.25f, weaponPoint.rotation * Quaternion.AngleAxis(-15.0f, Vector3.right));
					
					controller.gui.ActiveLauncher(false);
					grenadeTimer = LAUNCHER_TIME;
					grenading = false;
				}

				return;
			}
		}

		//PREVENT TO CHANGE AMMO IF THE WEAPON HAS A DOUBLE MODE WHEN NOT AMMO
		if(doubleWeapon)
		{
			doubleCounter -= Time.deltaTime;
			// The aim (double mode) button is offered only after BULLET_TIME seconds have elapsed
			// and only when the loaded rounds plus the pool can fill a whole magazine.
			controller.gui.SetAimButton(doubleCounter < 0.0f && (magazines[m].GetBullets() + GameManager.instance.GetAmmoCount(weaponType, m) >= magazines[m].capacity), weaponType);
		}

		bool isPressingTrigger = false;

		crossair.SetPoint(false);
		
		//IF WEAPON IS BEING SWITCHED
		if(state == GunState.Switching)
		{
			SwitchingWeapons();
		}
		
		//IF PLAYER IS GOING DOWN THE LADDER
		else if(controller.isOnLadder())
		{
			Climbing();
		}
		
		//CANT SHOOT WHEN PLAYER IS IN A LADDER
		else if(type != WeaponType.Melee)
		{
			crossair.SetPoint(aiming == false && laserActive == false);
			
			isPressingTrigger = CanShoot();
		}

		//DECIDE WHETHER TO SHOOT OR JUST RELOAD OR BOLT IF AUTO-RELOAD OR AUTO-BOLT IS ACTIVE
		shouldShoot = (isPressingTrigger && autoShoot) || triggerPressed;

		//BEHAVIOUR FOR EACH STATE
		switch(state)
		{
		case GunState.Idle:

			if(shouldShoot)
				Shoot();

			break;
			
		case GunState.Shooting:
			
			break;
		case GunState.Bolting:

			break;
			
		case GunState.Reloading:

			// Reloading forces the weapon out of scope and aim every frame until the state
			// changes.
			if(scoped)
				ShowScope(false);

			aiming = false;

			break;
		}
		
		if(aiming)
			GunToShoulder();
		else
			GunToHips();
		
		weaponPoint.localPosition = desiredPosition + playerPosition;
	}

	//START TO SHOOT
	protected void Shoot()
	{
		// An empty magazine leaves the state unchanged (Idle), so nothing plays.
		if(!magazines[m].isEmpty())
		{
			GameManager.instance.GetLevelManager().AddExtra(magazines[m].GetCost());
			state = GunState.Shooting;
			animator.SetTrigger("Shot");
			// Scales the shot clip so one cycle lasts fireSpeed seconds. Example: a 0.5 s clip
			// with fireSpeed 0.25 plays at speed 2.
			animator.speed = shotAnim.length / fireSpeed;
			animator.SetBool("Idle", false);
		}
	}

	//GO TO IDLE
	public void Idle()
	{
		state = GunState.Idle;
		if(animator)
		{
			animator.SetBool("Idle", true);
			animator.speed = 1.0f;
		}
	}

	public void WeaponMelee(string animTrigger)
	{
		if(animTrigger != null)
			animator.SetTrigger(animTrigger);
	}

	//CHECK IF CAN SHOOT
	protected bool CanShoot()
	{
		return CanShoot(controller.playerCamera.transform.position, controller.playerCamera.transform.forward);
	}

	//CHECK IF CAN SHOOT
	protected bool CanShoot(Vector3 rayStart, Vector3 rayDirection)
	{
		RaycastHit hit;

		bool hitted = Physics.Raycast(rayStart, rayDirection, out hit, range, inventory.filter);
		
		// fireDelay grows while the ray misses or the hit collider changed since last frame. It
		// shrinks only while the same Enemy collider stays under the ray. Aiming halves the growth
		// and doubles the shrink.
		if(hit.collider == null || target != hit.collider)
			fireDelay += Time.deltaTime / (aiming == true ? 2.0f : 1.0f);	
		else if(hit.collider.tag == "Enemy")
			fireDelay -= Time.deltaTime * (aiming == true ? 2.0f : 1.0f);
		
		// Shooting is allowed only once fireDelay reaches 0. The upper clamp at
		// inventory.shotDelay bounds how long re-acquiring a target can take.
		fireDelay = Mathf.Clamp(fireDelay, 0.0f, inventory.shotDelay);
		
		// Stored after the comparison above, so the next frame compares against this frame's
		// collider.
		target = hit.collider;
		
		Vector3 hitPoint = rayStart + rayDirection * range;
		
		if(target != null)
		{
			// Hits closer than three player radii are pushed out to that distance, so the weapon
			// does not swing toward a point beside the camera.
			float distance = controller.GetRadius() * 3.0f;
			hitPoint = hit.distance > distance ? hit.point : rayStart + rayDirection * distance;
		}

		// At the hip, or when scoped, the weapon turns toward the hit point. When aiming without a
		// scope it follows aimPoint's rotation.
		weaponPoint.rotation = !aiming || scoped ? Quaternion.Slerp(weaponPoint.rotation, Quaternion.LookRotation(hitPoint - weaponPoint.position) * Quaternion.Euler(0.0f, 0.0f, 0.0f), Time.deltaTime * 3.0f) :
			Quaternion.Slerp(weaponPoint.rotation, aimPoint.rotation, Time.deltaTime * 6.0f);
		
		if(!laserActive)
			SetCrossair(hit);
		else if(hasLaser)
			SetLaser(hitted, hitPoint, hitted ? hit.normal : Vector3.forward);

		return fireDelay <= 0.0f;
	}

	public void SmoothMovement(Vector3 position)
	{
		playerPosition = position;
	}

	protected void SetLaser(bool hitted, Vector3 point, Vector3 normal)
	{
		foreach(Laser l in laser)
		{
			if(state == GunState.Idle || state == GunState.Shooting)
				l.transform.rotation = Quaternion.Lerp(l.transform.rotation, weaponPoint.rotation, 2.0f * Time.deltaTime);
			
			l.SetLaser(hitted, point, normal);
		}
	}

	//SET CROSSAIR COLOR AND POSITION TO AIM
	protected void SetCrossair(RaycastHit hit)
	{
		Color color = inventory.aimColor.neutral;
		float rayDistance = 0.0f;
		
		if(hit.collider)
		{
			bool hasEnemyAim = hit.collider.tag == "Enemy";
			bool hasFriendAim = hit.collider.tag == "Friendly";

			if(hasEnemyAim)
				color = inventory.aimColor.enemy;
			else if(hasFriendAim)
				color = inventory.aimColor.friendly;
			
			//IF ANY AIM TO ANY ENEMY
			if(color != inventory.aimColor.neutral)
			{
				// Example: range 5 at distance 1 gives 1.6, capped to 1, so the colour is full. At
				// distance 4 it gives 0.4, a blend. Past the range it falls below 0.
				float mult = (range - hit.distance) / (range * 0.5f);
				mult = Mathf.Min(mult, 1.0f);
				
				color = Color.Lerp(inventory.aimColor.neutral, color, mult);
				
				// o is the hypotenuse at the dispersion angle, so rayDistance = distance *
				// tan(dispersion), the spread radius at the target. Example: distance 10 with 1
				// degree gives about 0.175.
				float o = hit.distance / Mathf.Cos(dispersion * Mathf.Deg2Rad);
				
				rayDistance = Mathf.Sqrt((o * o) - (hit.distance * hit.distance));
			}
		}
		
		crossair.Set(color, rayDistance);
	}

	//GUN TO CAMERA (AIM MODE)
	protected void GunToShoulder()
	{
		// A weight of 0 makes speed infinite, and the lerp snaps straight to the target.
		float speed = Time.deltaTime * aimSpeed / weight;
		
		desiredPosition = Vector3.Lerp(desiredPosition, aimPoint.localPosition, speed);
		
		controller.playerCamera.fieldOfView = Mathf.Lerp(controller.playerCamera.fieldOfView, scopedFOV.Get(), speed);
		controller.gunCamera.fieldOfView = Mathf.Lerp(controller.gunCamera.fieldOfView, aimFOV, speed);

		// The scope opens only once the weapon has settled within one frame's deltaTime (in units)
		// of aimPoint.
		if(crossair.scope && !scoped && Vector3.Distance(aimPoint.localPosition, desiredPosition) <= Time.deltaTime)
		{
			ShowScope(true);
		}
	}

	//GUN TO HIP
	protected void GunToHips()
	{
		float speed = Time.deltaTime * aimSpeed / weight;
		
		desiredPosition = Vector3.Lerp(desiredPosition, unaimedPoint.localPosition, speed);
		
		controller.playerCamera.fieldOfView = Mathf.Lerp(controller.playerCamera.fieldOfView, normalFOV, speed);
		controller.gunCamera.fieldOfView = Mathf.Lerp(controller.gunCamera.fieldOfView, initialAimFOV, speed);
	}

	protected bool MoveToLaunch()
	{
		desiredPosition = Vector3.Lerp(desiredPosition, unaimedPoint.localPosition - Vector3.up * 0.75f, Time.deltaTime * 2.0f);
		weaponPoint.localPosition = desiredPosition + playerPosition;

		Quaternion upState = Quaternion.AngleAxis(35.0f, Vector3.right);

		controller.gunCamera.transform.localRotation = Quaternion.Lerp(controller.gunCamera.transform.localRotation, upState, Time.deltaTime * 2.5f);

		// Returns true once within 16 degrees of the raised pose. The grenade is spawned at that
		// moment, not when the pose is fully reached.
		return Quaternion.Angle(controller.gunCamera.transform.localRotation, upState) < 16.0f;
	}

	//USED TO DO THE EFFECT OF HOLD UP-DOWN THE WEAPON
	protected void SwitchingWeapons()
	{
		//WAIT UNTIL WEAPON IS OUT OF THE VIEW
		if(Vector3.Distance(desiredPosition, unaimedPoint.localPosition) > 0.1f)
			return;
		
		bool packing = inventory.weaponTo != weaponIndex;
		float speed = packing ? 6.0f :7.0f;

		speed = Time.deltaTime * speed / weight;
		
		Quaternion to = Quaternion.AngleAxis(50.0f, Vector3.up) * Quaternion.AngleAxis(-35.0f, Vector3.right);
		Quaternion angleTo = packing ? to : controller.playerCamera.transform.localRotation;
		
		controller.gunCamera.transform.localRotation = Quaternion.Lerp(controller.gunCamera.transform.localRotation, angleTo, speed);
		
		// The threshold is this frame's lerp factor, not a fixed angle, so arrival is judged
		// relative to the step size.
		if(Quaternion.Angle(controller.gunCamera.transform.localRotation, angleTo) <= speed)
		{
			// The outgoing weapon hands over through SwitchWeapon. The incoming one becomes Idle
			// once it is raised to the player camera's rotation.
			if(packing)
				inventory.SwitchWeapon();
			else
				Idle();
		}
	}

	//PUT THE GUN DOWN WHILE CLIMBING
	protected void Climbing()
	{
		float speed = 4.0f;
		speed = Time.deltaTime * speed / weight;
		
		Quaternion to = Quaternion.AngleAxis(60.0f, Vector3.up) * Quaternion.AngleAxis(-25.0f, Vector3.right);
		
		controller.gunCamera.transform.localRotation = Quaternion.Lerp(controller.gunCamera.transform.localRotation, to, speed);
	}

	//CALLED BY ANIMATOR WHEN BULLET IS LAUNCHED
	public void StartShot(int muzzleIndex = 0)
	{
		if(shotSound)
			audioSource.PlayOneShot(shotSound, GameManager.instance.GetVolume());
		
		magazines[m].Expend();
		controller.gui.SetAmmo(m, magazines[m], false);
		
		muzzle[muzzleIndex].Shoot();
		
		for(int i = 0; i < magazines[m].bullets.Length; i ++)
		{
			float disp = (aiming ? dispersion * 0.5f : dispersion);
			
			if(laserActive)
				disp *= 0.5f;
			
			Quaternion right = Quaternion.AngleAxis(Random.Range(-disp, disp), weaponPoint.right);
			Quaternion up = Quaternion.AngleAxis(Random.Range(-disp, disp), weaponPoint.up);
			
			// Spawns one unit behind weaponPoint along its forward axis, with a random yaw and
			// pitch within ±disp. Aiming halves disp, and the laser halves it again.
			GameObject newBullet = (GameObject)Instantiate(magazines[m].bullets[i], weaponPoint.position - weaponPoint.forward, right * up * weaponPoint.rotation);
			newBullet.GetComponent<Bullet>().Init(this);
			
			// Recoil is applied once per projectile, so multi-bullet magazines kick harder.
			controller.Shoot(recoil);
		}
		
		cocked = (type > WeaponType.SemiAuto) && !magazines[m].isEmpty();
	}

	//CALLED BY ANIMATOR WHEN BULLET IS LAUNCHED ALSO BUT IN DOUBLE MODE, SO IT NEEDS THE BULLET EXIT POINT
	public bool StartDoubleShot(Transform exitPoint)
	{
		// Returns false on an empty magazine so the caller can tell a shot did not happen.
		if(magazines[m].isEmpty())
			return false;

		magazines[m].Expend();
		controller.gui.SetAmmo(m, magazines[m], false);
		
		for(int i = 0; i < magazines[m].bullets.Length; i ++)
		{
			GameObject newBullet = (GameObject)Instantiate(magazines[m].bullets[i], exitPoint.position, exitPoint.rotation);
			newBullet.GetComponent<Bullet>().Init(this);
		}

		return true;
	}

	//CALLED BY ANIMATOR WHEN SHOT END
	public void EndShot()
	{
		//RELOAD AUTOMATICALLY IF MAGAZINE IS EMPTY AND AUTO-RELOAD IS ON
		if(magazines[m].isEmpty() && autoReload && (magazines[m].infinite || GameManager.instance.GetAmmoCount(weaponType, m) > 0))
			Reload();

		//BOLT AUTOMATICALLY IF UNCOCK IS ON AND AUTO-BOLT IS ON
		else if(type != WeaponType.FullAuto && !cocked)
			Bolt();

		//CONTINUE SHOOTING OR IDLE IF SHOULD SHOOT IS SET
		else if(shouldShoot && !magazines[m].isEmpty())
			Shoot();
		else
			Idle();
	}
	
	//CALLED BY ANIMATOR WHEN RELOAD STARTS (USED TO PLAY THE SOUND)
	public void StartReload()
	{
		if(reloadSound)
			weaponPoint.GetComponent<AudioSource>().PlayOneShot(reloadSound, GameManager.instance.GetVolume());
	}

	//CALLED BY ANIMATOR WHEN RELOAD END
	public void EndReload()
	{
		if(!manualReload)
		{
			magazines[m].Fill();
			controller.gui.SetAmmo(m, magazines[m]);
			
			if(type != WeaponType.FullAuto)
				Bolt();
			else if(shouldShoot)
				Shoot();
			else
				Idle();
		}

		//IF CAN RELOAD MANUALLY, FILL ONLY ONE BULLET WAIT FOR USER ACTION
		else
		{
			// Manual reload adds one round per animation cycle. It keeps looping through Reload()
			// while the magazine is not full and ammo remains, unless the trigger interrupts it.
			magazines[m].Fill(1);
			
			if(shouldShoot)
			{
				if(type != WeaponType.FullAuto)
					Bolt();
				else
					Shoot();
			}
			else if(!magazines[m].isFull() && (magazines[m].infinite || GameManager.instance.GetAmmoCount(weaponType, m) > 0))
					Reload();
			else if(type != WeaponType.FullAuto)
				Bolt();
			else
				Idle();
		}
	}

	//CALLED BY ANIMATOR WHEN BOLTING STARTED
	public void StartBolt()
	{
		if(boltSound)
			weaponPoint.GetComponent<AudioSource>().PlayOneShot(boltSound, GameManager.instance.GetVolume());
	}

	//CALLED BY ANIMATOR WHEN BOLTING END
	public void EndBolt()
	{
		cocked = true;
		
		if(shouldShoot)
			Shoot();
		else
			Idle();
		
		controller.gui.SetAmmo(m, magazines[m]);
	}

	//SWITCH WEAPON IN DOUBLE MODE
	protected void SwitchAimMode()
	{
		if(state == GunState.Switching)
			return;
		
		if(aiming)
			ShowScope(false);
		
		// The toggle is undone while reloading, so aiming ends up false whenever the state is
		// Reloading.
		aiming = !aiming;

		if(state == GunState.Reloading)
			aiming = false;
		
		doubleMode = doubleWeapon && aiming;
		controller.gui.CanPause(!doubleMode);
		
		if(doubleWeapon)
		{
			controller.gui.DoubleMode(aiming);
			
			if(aiming)
			{
				controller.gunCamera.fieldOfView = 60.0f;
				doubleWeapon.Enable(this);
				
				// Entering double mode tops up the current magazine at once and restarts the
				// BULLET_TIME cooldown.
				magazines[m].Fill();
				controller.gui.SetAmmo(m, magazines[m]);
				controller.SetBreath(false);
				controller.gui.SetAimButton(false);
				
				doubleCounter = BULLET_TIME;
			}
			else
			{
				doubleWeapon.Disable();
			}
		}
		
		crossair.SetPoint(!aiming);
	}

	//BACK TO NORMAL MODE WHEN RELOADED
	public void EndDoubleMode()
	{
		SwitchAimMode();

		controller.gunCamera.fieldOfView = initialAimFOV;			
		controller.SetBreath(true);
	}

	//ZOOM FIELD OF VIEW
	protected void Zoom(float delta)
	{
		scopedFOV.Set(scopedFOV.Get() - delta * zoomSpeed);
		controller.playerCamera.fieldOfView = scopedFOV.Get();
	}

	//"ENTER" TO SHOOT
	float Trigger(bool pressed)
	{
		// A press counts only in Idle or Shooting. The click sound plays only when rounds remain.
		triggerPressed = pressed && (state == GunState.Idle || state == GunState.Shooting);

		if(pressed && !magazines[m].isEmpty() && clickSound)
			weaponPoint.GetComponent<AudioSource>().PlayOneShot(clickSound, GameManager.instance.GetVolume());

		return fireSpeed;
	}

	//START TO BOLT
	protected void Bolt()
	{
		// Bolt is ignored while switching or already bolting. Reload likewise refuses during a
		// bolt, so a bolt cycle cannot be interrupted by a reload.
		if(state != GunState.Switching && state != GunState.Bolting)
		{
			animator.SetTrigger("Bolt");
			animator.speed = 1.0f;
			animator.SetBool("Idle", false);

			state = GunState.Bolting;
		}
	}

	//START TO RELOAD
	protected void Reload()
	{
		//IF NOT SWITCHING
		if(state != GunState.Bolting && state != GunState.Switching)
		{
			animator.SetTrigger("Reload");
			// Uses the same "clip length plus two fixed steps" base as the Init default, so a
			// defaulted reloadSpeed plays the clip at speed exactly 1.
			animator.speed = (reloadAnim.length + Time.fixedDeltaTime * 2.0f) / reloadSpeed;
			animator.SetBool("Idle", false);
			
			triggerPressed = false;
			state = GunState.Reloading;
		}
	}

	public void Pack()
	{
		if(isAiming())
			SwitchAimMode();

		state = GunState.Switching;
	}

	//RELOAD THE CURRENT MAGAZINE
	protected void ReloadMagazine()
	{
		if(type != WeaponType.Melee)
			SwitchMagazine(m);
	}

	//SWITCH WEAPON MASAZINE (I MEAN, I CHANGE THE BULLETS TYPE :D)
	protected bool SwitchMagazine(int index)
	{
		bool available = !magazines[index].isEmpty() || magazines[index].infinite || (GameManager.instance.GetAmmoCount(weaponType, index) > 0);

		//IF IS NOT DOING ANY ACTION AND WEAPON ISN'T ON DOUBLE MODE
		if((state == GunState.Idle || state == GunState.Shooting) && !IsDoubleMode())
		{
			//IF SELECTED MAGAZINE IS DIFERENT AND HAS SOME AMMO
			if(m != index || !magazines[m].isFull())
			{
				if(available)
				{
					// A finite magazine being swapped away is returned to the pool, and the ammo
					// GUI for that slot is refreshed.
					if(m != index && !magazines[m].infinite)
					{
						//RETURN CURRENT MAGAZINE
						magazines[m].ReturnToPool();
						controller.gui.UpdatePool(weaponType, m);
					}
					
					//MAKE SELECTION
					m = index;
					
					controller.gui.SetSelectedMagazine(index);
					Reload();
					
					return true;
				}
			}
		}

		return false;
	}

	//ACTIVE OR DEACTIVE LASER
	protected void SwitchLaser()
	{
		laserActive = !laserActive;

		foreach(Laser l in laser)
			l.gameObject.SetActive(laserActive);
	}

	//NOT IMPLEMENTED YET
	protected void Jam()
	{

	}

	//NOT IMPLEMENTED YET
	protected void Fix()
	{

	}

	//-------------------------------
	//FUNCTIONS FOR THE WEAPON HELPER
	//-------------------------------
	
	public bool IsDoubleMode()
	{
		return doubleMode;
	}
	
	public void LookTo(Vector3 direction, float delta)
	{
		controller.LookTo(direction, delta);
	}
	
	public void ShowScope(bool show)
	{
		crossair.SetScope(show);
		
		if(crossair.scope)
		{
			scoped = show;
			// Scoped weapons fire only on an explicit trigger press, and auto-fire is restored
			// when the scope closes.
			autoShoot = !show;

			// Leaving the scope while still aiming restores the widest scoped field of view
			// instead of the normal one.
			controller.playerCamera.fieldOfView = show ? scopedFOV.Get() : (aiming ? scopedFOV.max : normalFOV);
			controller.gunCamera.enabled = !show;
			
			controller.gui.SniperMode(show);
		}
	}
	
	public bool isIdle()
	{
		return state == GunState.Idle;
	}
	
	public bool isShooting()
	{
		return state == GunState.Shooting;
	}
	
	public bool isBolting()
	{
		return state == GunState.Bolting;
	}

	public bool isReloading()
	{
		return state == GunState.Reloading;
	}
	
	public bool isAiming()
	{
		return aiming;
	}
	
	public bool isJamed()
	{
		return jammed;
	}
	
	public bool isScoped()
	{
		return scoped;
	}
	
	public float GetFovRange()
	{
		// Ratio of the current to the normal field of view. Example: 48/60 = 0.8.
		return (controller.playerCamera.fieldOfView / normalFOV);
	}

	public bool Packing()
	{
		return state == GunState.Switching && 
			inventory.weaponTo != weaponIndex;
	}

	public bool Unpacking()
	{
		return state == GunState.Switching && 
			inventory.weaponTo == weaponIndex;
	}

	public int GetSelectedMagazine()
	{
		return m;
	}
	
	public void AimLeft(Vector2 deltaPosition)
	{
		doubleWeapon.AimLeft(deltaPosition);
	}
	
	public void AimRight(Vector2 deltaPosition)
	{
		doubleWeapon.AimRight(deltaPosition);
	}
	
	public bool SetTouchPoint(Transform t)
	{
		//NOT SUPPORTED YET
		if(!doubleMode || weaponType == Weapon.WpnType.DoubleUzi)
			return false;
		
		return doubleWeapon.SetTouchPoint(t);
	}

	public LayerMask GetFilter()
	{
		return inventory.filter;
	}

	public bool isLaserActive()
	{
		return laserActive;
	}

	protected void GrenadeLauncher()
	{
		if(hasLauncher && grenadeTimer < 0.0f)
		{
			grenading = true;
			
			if(aiming)
				SwitchAimMode();
		}
	}

	//USED TO CHANGE PLAYER GUN COLOR
	public void SetDesiredColor(Color color)
	{
		controller.SetDesiredColor(color);
	}

	//ASSIGN EVENTS TO TOUCH
	private void EnableEvents()
	{
		InputManager.ReloadEvent += new InputManager.ReloadHandler(ReloadMagazine);
		InputManager.SwitchAimModeEvent += new InputManager.SwitchAimModeHandler(SwitchAimMode);
		InputManager.TriggerEvent += new InputManager.TriggerHandler(Trigger);
		InputManager.SwitchAmmoEvent += new InputManager.SwitchAmmoHandler(SwitchMagazine);		
		InputManager.ZoomEvent += new InputManager.ZoomHandler(Zoom);
		InputManager.SwitchLaserEvent += new InputManager.SwitchLaserHandler(SwitchLaser);
		InputManager.GrenadeLauncherEvent += new InputManager.GrenadeLauncherHandler(GrenadeLauncher);	
		InputManager.AimLeftEvent += new InputManager.AimLeftHandler(AimLeft);
		InputManager.AimRightEvent += new InputManager.AimRightHandler(AimRight);
		InputManager.MeleeEvent += new InputManager.MeleeHandler(WeaponMelee);
	}	
	
	//DEASIGN EVENTS FROM TOUCH
	private void DisableEvents()
	{
		// Each removal needs a delegate for the same method and target as the one added in
		// EnableEvents, so the handlers are detached on disable.
		InputManager.ReloadEvent -= new InputManager.ReloadHandler(ReloadMagazine);
		InputManager.SwitchAimModeEvent -= new InputManager.SwitchAimModeHandler(SwitchAimMode);
		InputManager.TriggerEvent -= new InputManager.TriggerHandler(Trigger);
		InputManager.SwitchAmmoEvent -= new InputManager.SwitchAmmoHandler(SwitchMagazine);		
		InputManager.ZoomEvent -= new InputManager.ZoomHandler(Zoom);
		InputManager.SwitchLaserEvent -= new InputManager.SwitchLaserHandler(SwitchLaser);
		InputManager.GrenadeLauncherEvent -= new InputManager.GrenadeLauncherHandler(GrenadeLauncher);
		InputManager.AimLeftEvent -= new InputManager.AimLeftHandler(AimLeft);
		InputManager.AimRightEvent -= new InputManager.AimRightHandler(AimRight);
		InputManager.MeleeEvent -= new InputManager.MeleeHandler(WeaponMelee);
	}
}
