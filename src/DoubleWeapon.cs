/*
 * Drives one hand in the two-handed weapon mode by rotating its parent pivot. DoubleManager calls
 * Init on enabling, then for the revolver calls LookAtLerp to fire at each target and Reset to
 * ease back, while Aim handles the Uzi's drag aiming. The shooting flag set when a shot starts and
 * cleared by EndShot allows only one shot at a time. Non-revolver hands update a laser or
 * crosshair each frame.
 */
using UnityEngine;

public class DoubleWeapon : MonoBehaviour {

	public Transform exitPoint;
	public vp_MuzzleFlash muzzle;
	public AudioSource audio;

	public Transform end;

	public Laser laser;
	public SpriteRenderer crossair;

	protected Transform rotatePoint;
	protected float sensitivity = 2;
	protected Vector3 rotation;

	protected DoubleManager manager;

	protected Animator animator;
	protected bool shooting;
	protected int bullets;

	protected Vector3 startPosition;
	protected Quaternion startRotation;

	public void Init(DoubleManager manager)
	{
		this.manager = manager;
		// Each hand gets half the magazine, rounded down. For example, 31 rounds gives 15 per
		// hand.
		bullets = manager.GetMagazineCapacity() / 2;

		if(manager.type != DoubleManager.DoubleType.Revolver)
		{
			bool isLaser = manager.isLaserActive();
			laser.gameObject.SetActive(isLaser);
			crossair.gameObject.SetActive(!isLaser);
		}
	}

	protected void SetLaser()
	{
		bool laserActive = manager.isLaserActive();

		crossair.enabled = !laserActive;

		if(laser)
			laser.gameObject.SetActive(laserActive);
		
		if(laserActive)
		{
			float max = manager.GetRange();
			
			RaycastHit hit;
			bool hasHit = Physics.Raycast(rotatePoint.position, rotatePoint.forward, out hit, max, manager.GetFilter());
			
			// With no hit, the laser ends at full range along the pivot's forward direction.
			Vector3 position = hasHit ? hit.point : rotatePoint.position + rotatePoint.forward * max;
			laser.SetLaser(hasHit, position, hasHit ? hit.normal : Vector3.forward);
		}
	}

	void Start () {
		sensitivity = FindObjectOfType<FPSController>().lookSens;
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Clears the pivot's rotation before saving the start pose, so the saved start rotation is
	/// always identity. OnDisable restores this pose.
	/// </summary>
	void OnEnable()
	{	
		rotatePoint = transform.parent;
		rotatePoint.localRotation = Quaternion.identity;
		rotation = Vector3.zero;
		
		startPosition = rotatePoint.localPosition;
		startRotation = rotatePoint.localRotation;
	}

	void OnDisable()
	{
		rotatePoint.localPosition = startPosition;
		rotatePoint.localRotation = startRotation;
	}

	void Update () {
		if(manager.type != DoubleManager.DoubleType.Revolver)
		{
			SetLaser();
		}
	}

	/// <summary>
	/// Returns false while a shot is still playing. Otherwise it turns toward the target at a rate
	/// of 25·dt·timeScale, and once within 1° it triggers the shot animation at double speed and
	/// returns true.
	/// </summary>
	public bool LookAtLerp(Vector3 position)
	{
		if(shooting)
			return false;

		float velocity = 25;
		Quaternion wantedRotation = Quaternion.LookRotation(position - rotatePoint.position);
		
		rotatePoint.rotation = Quaternion.Lerp(rotatePoint.rotation, wantedRotation, Time.deltaTime * Time.timeScale * velocity);
		
		if(Quaternion.Angle(rotatePoint.rotation, wantedRotation) < 1)		
		{
			animator.SetTrigger("Shot");
			animator.speed = 2;
			shooting = true;

			return true;
		}

		return false;
	}

	/// <summary>
	/// The revolver returns both position and rotation to the start pose, and other types return
	/// rotation only. The result is true once the hand is within 0.5° (and 0.1 units for the
	/// revolver), and the crosshair is then hidden.
	/// </summary>
	public bool Reset()
	{
		bool r = false;

		animator.speed = 1;

		float customSens = sensitivity * GameManager.instance.GetLookSens();

		if(manager.type == DoubleManager.DoubleType.Revolver)
		{
			rotatePoint.localPosition = Vector3.Lerp(rotatePoint.localPosition, startPosition,
			                                   Time.deltaTime * Time.timeScale * customSens);

			rotatePoint.localRotation = Quaternion.Lerp(rotatePoint.localRotation, startRotation,
			                                    Time.deltaTime * Time.timeScale * customSens);

			r = Quaternion.Angle(rotatePoint.localRotation, startRotation) < 0.5f &&
				Vector3.Distance(rotatePoint.localPosition, startPosition) < 0.1f;
		}
		else
		{
			rotatePoint.localRotation= Quaternion.Lerp(rotatePoint.localRotation, Quaternion.identity,
			                                    Time.deltaTime * Time.timeScale * customSens);
			
			r = Quaternion.Angle(rotatePoint.localRotation, Quaternion.identity) < 0.5f;
		}

		if(r && crossair)
		{
			crossair.enabled = false;
		}

		return r;
	}

	public void StartShot()
	{
		// Muzzle flash and sound play only when the controller accepts the shot. The pitch follows
		// time scale so slow motion lowers it.
		if(manager.StartShot(exitPoint))
		{
			muzzle.Shoot();
			audio.PlayOneShot(manager.GetSound(), GameManager.instance.GetVolume(1));
			audio.pitch = Time.timeScale;
		}
	}

	/// <summary>
	/// Clearing shooting lets the next LookAtLerp or Aim fire again.
	/// </summary>
	public void EndShot()
	{
		shooting = false;
		animator.speed = manager.GetIdleSpeed();
	}
	
	public void LookAt(Vector3 position)
	{
		rotatePoint.LookAt(position);
	}

	/// <summary>
	/// Adds the drag delta to the stored angles, clamps pitch to −30..10 and yaw to the given
	/// limits, and fires one bullet if no shot is playing and ammunition remains. Returns true only
	/// when a shot starts.
	/// </summary>
	public bool Aim(Vector2 deltaPosition, float min, float max)
	{
		float customSens = sensitivity * GameManager.instance.GetLookSens();

		rotation.x -= deltaPosition.y * Time.timeScale * 1.15f * customSens;
		rotation.y += deltaPosition.x * Time.timeScale * 1.15f * customSens;
		
		rotation.x = Mathf.Clamp(rotation.x, -30, 10);
		rotation.y = Mathf.Clamp(rotation.y, min, max);
		
		rotatePoint.localRotation = Quaternion.Euler (rotation);
	
		if(!shooting && bullets > 0)
		{
			bullets--;
			shooting = true;
			animator.SetTrigger("Shot");
			animator.speed = manager.GetShotSpeed();

			return true;
		}

		return false;
	}

}
