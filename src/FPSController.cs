/*
 * Drives a first-person player. Look and move input arrive through InputManager events, which are
 * hooked in OnEnable and unhooked in OnDisable, and are stored in aimDirection and moveDirection
 * for Update to apply. Each frame runs either Walk (camera sway, breathing, head bob, step hops,
 * aim and gun camera) or Grab (ladder climbing), depending on whether a ladder is set. Health
 * regenerates and is lost through OnDamage. Dropping below zero either spends an extra life, with
 * a slowed-time respawn that throws nearby zombies back, or ends the level. walkIndex and the
 * rotation angles are shared by the walking and ladder paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class FPSController : MonoBehaviour 
{
    public float swayFrequency = 0.5f;
    public float lookSmooth = 10f;
    public float moveSens = 4f;
    public float lookSens = 4f;
    public float ladderSpeed = 5f;
    
    public Transform playerBody;
    public Camera playerCamera;
    public Camera gunCamera;
    public Inventory inventory;
    public GUIManager gui;
    
    public LayerMask stepMask;
    public AnimationCurve swayHeight;
    public AnimationCurve swayWidth;
    public AnimationCurve swayRotation;
    
    public Extended.ControlledValue moveGunRotation;
    public Extended.ControlledValue lookGunRotation;
    
    public GameObject bloodParticle;
    public ParticleSystem respawnParticle;
    
    public AudioSource audioSource;
    public AudioClip stepSound;
    public AudioClip ladderSound;
    public AudioClip hurtSound;
    public AudioClip respawnSound;
    public AudioClip bulletTimeSound;
    public AudioSource dyingSource;
    
    protected CharacterMotor motor;
    
    /// <summary>
    /// Holds the scaled ground input, or the raw input while on a ladder, where Grab uses its y as
    /// the climb direction.
    /// </summary>
    protected Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Look input, overwritten by OnDamage during a shock so that the view is jerked away from the
    /// hit.
    /// </summary>
    protected Vector2 aimDirection = Vector2.zero;
    /// <summary>
    /// x is yaw and y is pitch, in degrees, kept within -360..360 and -75..75.
    /// </summary>
    protected Vector2 rotation = Vector2.zero;
    
    protected Extended.StoredTransform initialPlayerTransform;
    protected Extended.StoredTransform initialBodyTransform;
    
    /// <summary>
    /// Runs from 0 to 1 once per step cycle and drives the sway and head-bob curves.
    /// </summary>
    protected float walkStep;
    /// <summary>
    /// Remembers the last sound slot: half-cycles while walking and whole height units while
    /// climbing, so each sound plays once per change.
    /// </summary>
    protected int walkIndex = 0;
    
    /// <summary>
    /// The ladder being climbed, or null while walking.
    /// </summary>
    protected GameObject ladder;
    protected float shockTimer = 0.5f;
    protected bool shock;
    
    /// <summary>
    /// Health from 0 to 100; a value below zero counts as death.
    /// </summary>
    protected float vida = 100;
    /// <summary>
    /// Extra lives left; Morir lowers it on every death.
    /// </summary>
    protected int vidas;
    
    protected LevelManager manager;
    
    protected float desiredAngle;
    
    protected float breath;
    protected int breathDir = 1;
    protected bool breathing = true;
    
    /// <summary>
    /// shootAim is the pending recoil target and tempShootAim is its eased current value.
    /// </summary>
    protected float shootAim;
    protected float tempShootAim;
    
    protected bool win = false;
    
    /// <summary>
    /// Pairs a zombie body with its offset from the player, kept until Ragdollizer applies the
    /// respawn push.
    /// </summary>
    public class BodyForce
    {
        public BodyController body;
        public Vector3 force;
        
        public BodyForce(BodyController body, Vector3 force)
        {
            this.body = body;
            this.force = force;
        }
    }
    
    /// <summary>
    /// Reads the inventory's selected weapon on every access.
    /// </summary>
    public GunController gun
    {
	    get{return inventory.GetSelectedWeapon();} 
	    set{}
    }
    
    //
    // MonoBehaviour
    //
    void Awake() 
    {
        // The camera's and body's starting poses are the rest positions that sway, head bob and
        // aim work from.
        initialPlayerTransform = new Extended.StoredTransform(playerCamera.transform);
        initialBodyTransform = new Extended.StoredTransform(transform);
        
        motor = GetComponent<CharacterMotor>();
        // The component on this object replaces any value set for audioSource in the inspector.
        audioSource = GetComponent<AudioSource>();
        
        if (!playerBody)
		    playerBody = transform;
	
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }
    
    void Start() 
    {
        manager = GameManager.instance.GetLevelManager();
        // One extra life if the game reports one, otherwise none.
        vidas = GameManager.instance.HasExtraLife() ? 1 : 0;
        if(vidas>0)
        {
	        GameManager.instance.achievementsManager.Provident();
        }
        // In the scene with build index 2 the player gets 100 extra lives.
        if(Application.loadedLevel==2)
	        vidas = 100;
    }
    
    void OnEnable()
    {
        EnableEvents();
    }
    
    void OnDisable()
    {
        DisableEvents();
    }
    
    public bool IsWinner()
    {
	    return win;
    }
    
    public void Finish()
    {
	    // Bullet time is ended first so it doesn't override the scale; time then runs at 0.005 of
	    // normal behind the end screen.
	    GameManager.instance.timeManager.EndBulletTime();
		Time.timeScale =0.005f;
	    gui.Finish(false, false);
	    // From here on, IsWinner reports true.
	    win = true;
    }
    
    public void Fail()
    {
	    GameManager.instance.timeManager.EndBulletTime();
		Time.timeScale =0.005f;
	    gui.Finish(true, true);
    }
    
    public void Stop()
    {
	    gui.Stop();
	    // Stop turns off every child camera and its AudioListener; Play turns them back on.
	    Camera[] cams = transform.GetComponentsInChildren<Camera>();
	    foreach(Camera cam in cams)
	    {
		    AudioListener al = cam.GetComponent<AudioListener>();
		    if(al)
			    al.enabled = false;
		    cam.enabled = false;
	    }
    }
    
    public void Play() 
    {
	    gui.Play();
	    Camera[] cams = transform.GetComponentsInChildren<Camera>();
	    foreach(Camera cam in cams)
	    {
		    AudioListener al = cam.GetComponent<AudioListener>();
		    if(al)
			    al.enabled = true;
		    cam.enabled = true;
	    }
    }
    
    void Update ()
    {
	    // Pitch follows the time scale, so sounds slow down in bullet time.
	    audioSource.pitch = Time.timeScale;
	    
	    // The dying sound grows as health falls: health 100 gives volume 0 and health 25 gives
	    // 0.75.
	    dyingSource.volume = 1f-vida/100f;
	    dyingSource.pitch = Time.timeScale;
	    
        float vel = GetVelocity().magnitude;
        // At swayFrequency 0.5, one cycle takes two seconds of movement and restarts at 0 after
        // passing 1; when standing still, walkStep eases back toward 0.
        if(vel > 0)
        {
            walkStep +=  swayFrequency*Time.deltaTime;
            if(walkStep > 1)
            {
                walkStep = 0;
            }
        }
        else
        {
            walkStep = Mathf.Lerp(walkStep,0,Time.deltaTime);
        }
        
        if(ladder == null)
        {
            Walk(vel);
        }
        else
        {
            Grab(vel);
        }
        
        // Health regenerates 2 points per second, up to 100.
        vida += Time.deltaTime*2;
        if(vida>100)
            vida=100;
        
        // Pausing is allowed only at normal time scale, and this is only checked while a gun
        // outside double mode is held.
        if(gun && !gun.IsDoubleMode())
	        gui.CanPause(Time.timeScale==1);
        
        // With the bullet-time meter under its limit and time at normal speed, a tint fades in as
        // health drops: alpha 0 at health 100 and 0.06 at health 40.
        if(manager.bulletTime<manager.bulletTimeLimit && Time.timeScale==1)
	        SetDesiredColor(new Color(255,0,0,0.1f-vida/100f*0.1f));
        
        gui.SetTimeScore(manager.GetTime(), manager.GetCurrentScore());
    }
    
    public bool CanStartBulletTime()
    {
	    return (gun && !gun.IsDoubleMode());
    }
    
    public void BulletTime()
    {
	    Color color = new Color(0, 1f, 0.9f, 0.07f);
	    
	    // If the state screen isn't already tinted, it is first set to transparent cyan before the
	    // desired colour is eased in.
	    if(gui.stateScreen.color.g!=1)
		    gui.SetStateScreen(new Color(0, 1f, 0.9f, 0f), true);
	    
	    SetDesiredColor(color);
	    
	    // The sound plays only when entering from normal speed, not on repeated calls during
	    // bullet time.
	    if(Time.timeScale==1)
		    audioSource.PlayOneShot(bulletTimeSound, GameManager.instance.GetVolume(1));
    }
    
    public void SetDesiredColor(Color color)
    {
	    gui.SetDesiredColor(color);
    }
    
    protected void Walk(float velMagnitude)
    {
        // Speed as a fraction of the fastest motor direction; it scales sway, head bob and gun
        // motion.
        float velPercent =  velMagnitude/GetMaxSpeed();
        
        Vector3 sway = Sway(velPercent);
        Vector3 breath = Breath();
        
        Vector3 mixMovement = sway+breath;
        
        playerCamera.transform.localPosition = mixMovement;
        
        // A low obstacle ahead, found by Step, gives an upward hop of 5 and doubles the head bob
        // for that frame.
        if(Step())
        {
	        velPercent*=2;
	        motor.SetVelocity(Vector3.up*5);
        }
        
        Quaternion head = HeadBob(velPercent);
        playerCamera.transform.localRotation = head;
        
        // Aim runs on each walking frame. It advances look input, the shock countdown and recoil,
        // and updates the body rotation.
        Quaternion newAim = Aim();
        
        // Strafing rolls the gun, capped from above at moveGunRotation.max.
        float gunRoll = Mathf.Min(moveDirection.x*moveGunRotation.value, moveGunRotation.max);
        Quaternion newZ = Quaternion.Euler(0, 0, gunRoll);
        
        gunCamera.transform.localPosition = playerCamera.transform.localPosition;
        if(gun!=null)
        {
	        // The gun camera's rotation is held while a weapon switch is in progress; heavier guns
	        // follow more slowly, so weight 2 halves the rate.
	        if(inventory.weaponTo==inventory.weaponNow)
		    	gunCamera.transform.localRotation = Quaternion.Slerp(gunCamera.transform.localRotation, head*newAim*newZ, 2*Time.deltaTime/gun.weight);
		    
	        // The gun sways a little more than the camera when moving: at full speed its offset is
	        // 1.25 times the camera's.
	        Vector3 gunSway = mixMovement + Vector3.Lerp(Vector3.zero, mixMovement, velPercent*0.25f);
	        gun.SmoothMovement(gunSway);
        }
    }
    
    protected void Grab(float velMagnitude)
    {
        float h = motor.GetSize();
        
        // top is the ladder collider's upper edge and bot is its lower edge raised by the player's
        // size; climbing past either one, in the direction of travel, leaves the ladder.
        float top = ladder.GetComponent<Collider>().bounds.center.y + ladder.GetComponent<Collider>().bounds.extents.y;
        float bot = ladder.GetComponent<Collider>().bounds.center.y - ladder.GetComponent<Collider>().bounds.extents.y+ h; 
        Vector3 pos = transform.position;
        float hei = pos.y;
        
        // On a ladder moveDirection is the raw input, so its y becomes the climb direction,
        // doubled.
        Vector3 vel = Vector3.up*moveDirection.y*2;
	    
	    if((hei > top && vel.y > 0) || (hei < bot && vel.y<0))
	    {
		    bool above = pos.y > ladder.GetComponent<Collider>().bounds.center.y;
		    // Leaving above the ladder's centre pushes the player along the ladder's forward;
		    // leaving below stops horizontal input.
		    motor.inputMoveDirection = above ? ladder.transform.forward : Vector3.zero;
		    OnLadderExit(ladder);
	    }
	    else
	    {
		    // The target is the ladder's back face at the player's current height. The motor
		    // steers there, and climbing velocity is applied only once within 0.1 of it.
		    Vector3 target = ladder.GetComponent<Collider>().bounds.center-ladder.transform.forward*ladder.GetComponent<Collider>().bounds.extents.z;
		    target.y = hei;
		    motor.inputMoveDirection = target-pos;
		    
		    if(Vector3.Distance(pos, target)<0.1f)
		    {
			    motor.SetVelocity(vel*ladderSpeed);
		    }
		        
	        // The head tilts up by the height climbed, up to 1. Within one player height of the
	        // top it becomes 0.25 minus the distance left: 0.5 below the top gives -0.25, tilting
	        // the view down.
	        float mixHeight = Mathf.Clamp01(hei-bot);
	        if(hei > top - motor.GetHeight())
	        {
		        mixHeight = 0.25f-Mathf.Clamp01(top-hei);
	        }
		    playerBody.localRotation = Quaternion.Slerp(playerBody.localRotation, Quaternion.LookRotation(ladder.transform.forward), Time.deltaTime*10);
		    
		    Quaternion head = Quaternion.LookRotation(Vector3.forward + Vector3.up*mixHeight)*HeadBob(moveDirection.y, 10f);
	        playerCamera.transform.localRotation = Quaternion.Slerp(playerCamera.transform.localRotation, head, Time.deltaTime*2);
	        
	        // The camera's tilt in degrees, looking up positive, becomes the view's pitch.
	        float pitch = playerCamera.transform.localRotation.eulerAngles.x;
	        rotation.y = pitch > 180f ? 360f - pitch : -pitch;
	        
	        // The ladder sound plays each time the climbed height crosses a whole unit, except in
	        // the last unit below the top, at a volume scaled by speed over ladderSpeed.
	        int floor = Mathf.FloorToInt(hei-bot);
	        if(hei < (top-1) && floor!=walkIndex)
	        {
		        walkIndex = floor;
		        audioSource.PlayOneShot(ladderSound, GameManager.instance.GetVolume(1)*(velMagnitude/ladderSpeed));
	        }
	    }
    }
    
    /// <summary>
    /// Two rays, each half the controller radius long, go along the horizontal velocity from the
    /// front of the feet: one at the base and one half the step offset higher. A hit on the lower
    /// ray alone means an obstacle shorter than that, which counts as a step.
    /// </summary>
    protected bool Step()
    {
	    Vector3 c = GetComponent<Collider>().bounds.center;
	    Vector3 ray = GetVelocity().normalized;
	    ray.y = 0;
	    
	    Vector3 rayOrigin = Vector3.up*-motor.controller.height*0.5f + ray*motor.controller.radius;
	    Vector3 rayOriginTop = rayOrigin + Vector3.up*motor.controller.stepOffset*0.5f;
	    
	    bool bottom = Physics.Raycast(c+rayOrigin, ray, motor.controller.radius*0.5f, stepMask);
	    bool top = Physics.Raycast(c+rayOriginTop, ray, motor.controller.radius*0.5f, stepMask);
	    
	    return bottom && !top;
    }
    
    protected Vector3 Sway(float range)
    {
        if(walkStep >=0)
        {
            // floor(2*walkStep) changes at 0.5 and again on the reset to 0, giving two step sounds
            // per cycle, each scaled by range.
            int floor = Mathf.FloorToInt(2*walkStep);
            if(floor!=walkIndex)
            {
                walkIndex=floor;
                audioSource.PlayOneShot(stepSound, GameManager.instance.GetVolume(1)*range);
            }
            
            // The sway curves, scaled by range, offset the camera from its rest position.
            return initialPlayerTransform.localPosition + new Vector3(swayWidth.Evaluate(walkStep)*range, swayHeight.Evaluate(walkStep)*range,0);
        }
        return playerCamera.transform.localPosition + (initialPlayerTransform.localPosition - playerCamera.transform.localPosition)*0.25f;
    }
    
    protected Quaternion HeadBob(float range, float add = 1)
    {
        // The swayRotation curve value is converted from radians to degrees and rolls the camera
        // around its forward axis.
        if(walkStep >=0)
            return Quaternion.AngleAxis(swayRotation.Evaluate(walkStep)*Mathf.Rad2Deg*range*add,Vector3.forward);
        return initialPlayerTransform.localRotation;
    }
    
    protected Vector3 Breath()
    {
        float limit = 0.2f;
        
        // While breathing, breath eases toward 0.2 or 0 and flips direction at 0.15 and 0.05, so
        // the camera rises and sinks slowly around that band; otherwise it settles at 0.1.
        float off = breathDir>0 ? limit : 0.0f;
        
        breath = (breathing) ? Mathf.Lerp(breath, off, Time.deltaTime*0.35f) : Mathf.Lerp(breath, limit*0.5f, Time.deltaTime);
        
        if(breath >=limit-0.05f)
        {
            breathDir = -1;
        }
        else if(breath <=0.05f)
        {
            breathDir = 1;
        }
        return Vector3.up*breath;
    }
    
    public void Shoot(float force = 1)
    {
        // Aim applies this recoil over the following frames.
        shootAim = force;
        tempShootAim = 0;
    }
    
    public Quaternion Aim()
    {
        float look = lookSens*GameManager.instance.GetLookSens();
        // During a shock the look speed is 10 times the remaining timer, so the forced turn slows
        // down; when the timer runs out, the forced aim is cleared.
        if(shock)
        {
            shockTimer -= Time.deltaTime;
            if(shockTimer<0)
            {
                shock = false;
                aimDirection = Vector2.zero;
            }
            
            look = 10*shockTimer;
        }
        float fovRange = (gun!=null) ? gun.GetFovRange() : 1;
        // Look speed is scaled by the time scale, so turning slows in bullet time, and by the
        // gun's field-of-view range.
        float xx = aimDirection.x*look * Time.timeScale*fovRange;
        float yy = aimDirection.y*look * Time.timeScale*fovRange;
        
        if(shootAim!=0)
        {
	        // Recoil eases quickly toward shootAim and ends once it is within 1% of it. It pushes
	        // the pitch up and moves the yaw by a random amount of up to half of it either way.
	        tempShootAim = Mathf.Lerp(tempShootAim, shootAim, Time.deltaTime*100/Time.timeScale);
	        if(tempShootAim>=shootAim-shootAim*0.01f)
	        {
		        shootAim = 0;
	        }
	        
	        rotation.x += xx + tempShootAim*Random.Range(-0.5f,0.5f);
	        rotation.y += yy + tempShootAim;
        }
        else
        {
	        rotation.x += xx;
	        rotation.y += yy;
        }
	
        rotation.x = Utils.ClampAngle (rotation.x, -360f, 360f);
        rotation.y = Utils.ClampAngle (rotation.y, -75f, 75f);
        
        Quaternion xQuaternion = Quaternion.AngleAxis(rotation.x,Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotation.y,Vector3.left);
        
        // With lookSmooth 10, any look input of 0.1 or more gives 1 and snaps the body to the new
        // rotation; with no input it blends at 0.6.
        float mult = Mathf.Clamp(aimDirection.magnitude * lookSmooth, 0.6f, 1.0f);
        playerBody.localRotation = Quaternion.Slerp(playerBody.localRotation, initialBodyTransform.localRotation * xQuaternion * yQuaternion, mult);
        
        // The returned gun tilt follows the look: the pitch tilt is capped in size at
        // lookGunRotation.max, while yaw and roll are capped only from above; aiming or scoping
        // halves it.
        float yG = -Mathf.Min(Mathf.Abs(yy), lookGunRotation.max);
        float xG = -Mathf.Min(xx*lookGunRotation.value, lookGunRotation.max);
        float zG = Mathf.Min(xx*lookGunRotation.value, lookGunRotation.max);
        
        Vector3 euler = new Vector3(yG, xG, zG);
        
        if(gun!=null)
        {
	        if(gun.isAiming() || gun.isScoped())
	        {
		        euler*=0.5f;
	        }
        }
        
        return Quaternion.Euler(euler);
    }

    public void LookTo(Vector3 direction, float delta)
    {
        // Through LookAt's swapped arguments, direction.x becomes the yaw and direction.y the
        // pitch, each lerped from the other axis's current value.
        float xx = Mathf.Lerp(rotation.x, direction.y, delta);
        float yy = Mathf.Lerp(rotation.y, direction.x, delta);
        
        LookAt(xx, yy);
    }
    
    /// <summary>
    /// x sets the pitch and y sets the yaw, and the body is set at once with no smoothing.
    /// </summary>
    public void LookAt(float x, float y)
    {
        rotation.x = y;
        rotation.y = x;
        
        rotation.x = Utils.ClampAngle (rotation.x, -360f, 360f);
        rotation.y = Utils.ClampAngle (rotation.y, -75f, 75f);
        
        Quaternion xQuaternion = Quaternion.AngleAxis(rotation.x,Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotation.y,Vector3.left);
        
        playerBody.localRotation = initialBodyTransform.localRotation * xQuaternion*yQuaternion;
    }

    protected float GetMoveSens()
    {
        return moveSens*GameManager.instance.GetMoveSens();
    }

    protected void Move(Vector2 inputVector)
    {
	    if(ladder==null)
	    {
	        // Input length is clamped to 1 and squared for finer control at low values: with a
	        // total sensitivity of 4, an input of 0.1 gives length 0.4 and speed 0.16.
	        Vector3 direction = new Vector3(inputVector.x, 0f, inputVector.y) * GetMoveSens();
	        if (direction != Vector3.zero)
	        {
	            float directionLength = direction.magnitude;
	            direction /= directionLength;
	            
	            directionLength = Mathf.Min(1, directionLength);
	            directionLength *= directionLength;
	            
	            direction *= directionLength;
	        }
	        
	        // Only the body's yaw is kept, so looking up or down doesn't tilt the movement.
	        Quaternion rot = playerBody.rotation;
	        rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, 0);
	        
	        // Heavier guns slow movement, and aiming or scoping counts them as 1.5 times as heavy:
	        // a gun of weight 2 while aiming divides speed by 3.
	        float gW = (gun!=null) ? gun.isAiming() || gun.isScoped() ? gun.weight*1.5f : gun.weight : 1;
	        moveDirection = direction/gW;
	        motor.inputMoveDirection = rot * moveDirection;
	    }
	    else
	    {
		    moveDirection = inputVector;
	    }
    }

    protected void Look(Vector2 inputVector)
    {
	    // During a shock, look input is ignored so that the forced aim set by OnDamage stays.
	    if(!shock)
		    aimDirection = inputVector;
    }
    
    public void Jump(bool jump)
    {
        motor.inputJump = jump;
    }
    
    public void Boost(float mult)
    {
	    motor.boostMults = mult;
    }
    
    public void OnLadderEnter(GameObject l)
    {
        // Aim mode is switched off and gravity is removed while climbing; OnLadderExit restores a
        // gravity of 10.
        if(gun!=null && gun.isAiming())
        {
	        GameManager.instance.inputManager.SwitchAimMode();
        }
        
	    ladder = l;
	    motor.gravity = 0;
    }
    
    public void OnLadderExit(GameObject l)
    {
        if(ladder!=null)
        {
    	    // An exit only counts for the ladder currently held, and it gives a small push along
    	    // that ladder's forward.
    	    if(l == ladder)
    	    {
    		    motor.SetVelocity(ladder.transform.forward);
    		    motor.gravity = 10;
    		    ladder = null;
    	    }
        }
    }
    
    public void OnTriggerEnter(Collider other) 
    {
        if(other)
        {
	        HitTrigger ht = other.GetComponent<HitTrigger>();
	        if(ht)
	        {
		        float dam = ht.damage;
		        if(dam > 0)
		        {
			        // The hit direction runs from the trigger to a point one unit above the
			        // player.
			        Vector3 dir = transform.position+Vector3.up - other.transform.position;
			        OnDamage(dir, dam);
		        }
	        }
		}
	    
        if(ladder!=null)
        {
	        // Touching an enemy or a friendly knocks the player off a ladder.
	        if(other.tag=="Enemy" || other.tag=="Friendly")
	        {
		        OnLadderExit(ladder);
	        }
        }
    }
    
    public void OnTriggerStay(Collider other) 
    {
        if(other.tag=="Enemy" || other.tag=="Friendly")
        {
            Vector3 a = other.transform.position;
            a.y = 0;
            
            Vector3 b = transform.position;
            b.y = 0;
            
            Vector3 r = b-a;
            // The push away from the other character is 1 over the horizontal distance, with
            // distances above 2 counted as 2: 0.5 away gives speed 2, and 3 away gives 0.5.
            float s = 1.0f/Mathf.Clamp(r.magnitude, float.MinValue, 2);
            motor.SetVelocity(r.normalized*s);
        }
    }
    
    public void OnDamage(Vector3 dir, float damage)
    {
	    // Damage drains the same amount from the bullet-time meter.
	    GameManager.instance.GetLevelManager().bulletTime-= damage;
	    GameObject part = (GameObject)Instantiate(bloodParticle, gui.transform.position, gui.transform.rotation);
	    part.transform.parent = gui.transform;
	    part.transform.localScale = Vector3.one*6/5;
	    Destroy(part, 5);
	    
	    float vel = damage/100;
	    // The knockback is turned by damage/100*20 degrees around the up axis, so damage 50 turns
	    // it by 10 degrees.
	    Quaternion rot = Quaternion.AngleAxis(vel*20, Vector3.up);
	    
	    dir.y *= Random.Range(-0.2f, 0.2f);
	    // The vertical part is scaled by a random factor between -0.2 and 0.2, and the look is
	    // forced away from the hit until the shock ends.
	    aimDirection = rot * -dir.normalized;
	    
	    dir.y = 0;
	    motor.SetVelocity(rot*dir.normalized*7.5f);
	    
	    shock = true;
	    // A shock lasts 0.15 to 0.35 seconds; hurt volume is damage/25, capped at 1.5, so damage
	    // 10 plays at 0.4.
	    shockTimer = Random.Range(0.15f, 0.35f);
	    float l = Mathf.Clamp(damage/25f, 0f, 1.5f);
	    audioSource.PlayOneShot(hurtSound, GameManager.instance.GetVolume(1)*l);
	    
	    vida -= damage;
	    // Health must drop below zero, not just reach it, to count as a death.
	    if(vida < 0)
	    {
		    Morir();
	    }
    }
    
    public void OnDamage(float damage)
    {
	    // This overload only spawns blood and lowers health, with no knockback, shock, sound or
	    // bullet-time cost.
	    GameObject part = (GameObject)Instantiate(bloodParticle, gui.transform.position, gui.transform.rotation);
	    part.transform.parent = gui.transform;
	    part.transform.localScale = Vector3.one*6/5;
	    Destroy(part, 5);
	    
	    vida -= damage;
	    if(vida < 0)
	    {
		    Morir();
	    }
    }
    
    protected void Morir()
    {
	    // Each death drains 5000 from the bullet-time meter.
	    GameManager.instance.GetLevelManager().bulletTime-= 5000;
	    if(vidas>0)
	    {
		    // With an extra life left, the player is healed to 100 under a green tint and time
		    // slows to 0.25 for 3 seconds. The 1-second fade-in matches the wait before zombies
		    // within 10 units are thrown back.
		    SetDesiredColor(new Color(0,1,0 , 0.1f));
		    vida = 100;
		    float time = 1;
		    GameManager.instance.timeManager.BulletTime(0.25f, 3f, time, 2);
		    List<BodyForce> bodies = new List<BodyForce>();
		    ZombieAI[] zombies = manager.GetZombiesInArea(transform.position, 10);
		    foreach(ZombieAI z in zombies)
		    {
			    BodyController body = z.GetComponent<BodyController>();
				// The stored offset is raised by 1.75 units, so the later push lifts the bodies.
				Vector3 dir = z.transform.position - transform.position + Vector3.up*1.75f;
			    bodies.Add(new BodyForce(body, dir));
		    }
		    StartCoroutine(Ragdollizer(bodies, time));
	    }
	    else if(vidas == 0)
	    {
		    StartCoroutine("Die");
	    }
	    // vidas drops on every death, so after the extra life is spent the next death starts Die
	    // once, and later deaths start nothing more.
	    vidas--;
    }

    public bool isDead()
    {
	    // True once health is below zero with no extra lives left; a respawn sets health back to
	    // 100.
	    return (vida < 0 && vidas <= 0);
    }
    
    protected IEnumerator Die()
    {
	    // WaitForSeconds uses scaled time, so this delay and those in Ragdollizer stretch in
	    // bullet time.
	    yield return new WaitForSeconds(0.5f);
	    GameManager.instance.SaveGame();
	    GameManager.instance.timeManager.EndBulletTime();
	    Time.timeScale =0.005f;
	    gui.Finish(true, false);
    }
    
    protected IEnumerator Ragdollizer(List<BodyForce> bodies, float t)
    {
	    yield return new WaitForSeconds(t);
	    respawnParticle.Play(true);
	    
	    foreach(BodyForce body in bodies)
	    {
		    // A body can be gone by the time the wait ends, so each one is checked first.
		    if(body.body)
		    {
			    Transform hips = body.body.GetBone(HumanBodyBones.Hips);
			    // Closer zombies get a stronger push: 1 unit away gives 400, 5 units or more gives 0.
			    float addForce = Mathf.Max(0f, 500 - body.force.magnitude*100);
			    body.body.Damage(hips, 0, addForce, false, LevelManager.DamageType.Respawn);
			    // After the respawn damage call, the impulse hits the hips along the stored
			    // offset.
			    hips.GetComponent<Rigidbody>().AddForce(body.force.normalized*addForce, ForceMode.Impulse);
		    }
	    }
	    
	    audioSource.PlayOneShot(respawnSound);
	    
	    yield return new WaitForSeconds(2f);
	    
	    // The tint is cleared two seconds after the push.
	    SetDesiredColor(new Color(0f, 0f, 0f , 0f));
    }
    
    //
    // GetVariable
    //
    public Vector3 GetVelocity()
    {
	    if(gun==null)
		    return motor.controller.velocity;
	    // Speed is halved while aiming or scoped, which also softens sway, step sounds and step
	    // detection.
	    return motor.controller.velocity*( (gun.isScoped() || gun.isAiming()) ? 0.5f : 1f);
    }
    
    public float GetRadius()
    {
	    return motor.controller.radius;
    }

    public bool isOnLadder()
    {
	    return ladder!=null;
    }
    
    public float GetMaxSpeed()
    {
	    // The fastest of the forward, sideways and backward maximum speeds.
	    return Mathf.Max(motor.maxForwardSpeed, Mathf.Max(motor.maxSidewaysSpeed, motor.maxBackwardsSpeed));
    }
    
    public void SetBreath(bool b)
    {
	    breathing=b;
    }
    
    public bool SetTouchPoint(Transform t)
    {
	    // Returns false when no weapon is selected.
	    if(!gun)
		    return false;
	
	    return gun.SetTouchPoint(t);
    }
    
    private void EnableEvents()
    {
        InputManager.LookEvent += Look;
        InputManager.MoveEvent += Move;
    }
    
    private void DisableEvents()
    {
        InputManager.LookEvent -= Look;
        InputManager.MoveEvent -= Move;
    }
}
