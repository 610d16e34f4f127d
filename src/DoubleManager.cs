/*
 * Runs the two-handed mode of a weapon while GunController hands it control through Enable. The
 * revolver mode queues up to six targets per hand through SetTouchPoint. After 2.5 s, or when both
 * queues are full, it turns each hand toward its queued targets in order and fires. The Uzi mode
 * fires as the player drags to aim each hand. When the shared timer runs out, both hands ease back
 * and the controller is told to end the mode.
 */
using UnityEngine;

public class DoubleManager : MonoBehaviour {

	public enum DoubleType
	{
		Revolver,
		Uzi
	}

	public const float RECOVER = 2;

	public DoubleType type;

	public GameObject weapon;
	public DoubleWeapon leftHand;
	public DoubleWeapon rightHand;

	protected GunController controller;

	protected Camera weaponCam;
	/// <summary>
	/// Per-hand queues of six targets. tl and tr count the queued entries, and ul and ur count how
	/// many have been aimed at and fired.
	/// </summary>
	protected Transform[] touchLeft = new Transform[6];
	protected Transform[] touchRight = new Transform[6];
	protected bool[] shotLeft = new bool[6];
	protected bool[] shotRight = new bool[6];

	protected bool finishing;
	
	protected int tl = 0;
	protected int tr = 0;
	protected int ul = 0;
	protected int ur = 0;
	
	protected bool animLeft = true;
	protected bool animRight = true;
	/// <summary>
	/// Counts down to the end of the mode and is reset to RECOVER while activity continues. Below
	/// zero it stops input and starts the return.
	/// </summary>
	protected float timer = RECOVER;
	protected float revolverTime = 2.5f;
	protected float recoverTime = 0.5f;
	protected float secureShot = 0.5f;

	protected void Start()
	{
		InputManager.AimLeftEvent += AimLeft;
		InputManager.AimRightEvent += AimRight;

		foreach(Camera a in Camera.allCameras)
		{
			if(a.name == "GunCamera")
			{
				weaponCam = a;
				break;
			}
		}
	}

	void Update()
	{
		if(!controller)
			return;

		if(timer < 0)
		{
			GameManager.instance.timeManager.BulletTime(1, RECOVER, RECOVER, RECOVER);

			// Both Resets are called every frame, so both hands keep easing back even after one
			// has arrived.
			bool l = leftHand.Reset();
			bool r = rightHand.Reset();

			if(l && r)
				controller.EndDoubleMode();

			return;
		}

		secureShot -= Time.deltaTime;
		revolverTime -= Time.deltaTime;

		if(type == DoubleType.Revolver)
		{
			// The revolver's firing phase starts when its 2.5 s queueing window runs out, or when
			// both hands already hold six targets.
			if(revolverTime < 0 || (tl >= 6 && tr >= 6))
			{
				// Slow motion eases from 0.5 toward full speed at 0.5 per second, clamped to
				// 0.2..1.
				recoverTime = Mathf.Clamp(recoverTime + Time.deltaTime * 0.5f, 0.2f, 1);
				GameManager.instance.timeManager.BulletTime(recoverTime, 1, 1, 1);
				controller.SetDesiredColor(new Color(0, 0, 0, 0));

				//LEFT HAND
				if(ul < 6 && shotLeft[ul])
				{
					timer = RECOVER;
					if(touchLeft[ul] != null)
					{
						Vector3 dir = touchLeft[ul].position - (transform.position + transform.up);
					
						// A target more than 70° off the forward axis ends the sequence at once.
						if(Vector3.Angle(transform.forward, dir) > 70)
						{
							timer = 0;
						}
						else
						{	
							// The queue advances only when the hand has turned onto the target and
							// started its shot. A target that has since been destroyed is skipped.
							if(leftHand.LookAtLerp(touchLeft[ul].position))
								ul++;
						}
					}
					else
						ul++;
				}
				
				//RIGHT HAND
				if(ur < 6 && shotRight[ur])
				{				
					timer = RECOVER;
					if(touchRight[ur] != null)
					{
						Vector3 dir = touchRight[ur].position - (transform.position + transform.up);
					
						if(Vector3.Angle(transform.forward, dir) > 70)
						{
							timer = 0;
						}
						else
						{
							if(rightHand.LookAtLerp(touchRight[ur].position))
								ur++;
						}
					}
					else
						ur++;
				}
				
				// In the revolver firing phase, each hand with a shot still pending resets timer
				// to RECOVER, so the timer only runs out RECOVER seconds after the last shot is
				// taken. The Uzi timer runs all the time and is reset by shots in AimLeft and
				// AimRight.
				timer -= Time.deltaTime;
			}
		}
		else
			timer -= Time.deltaTime;
	}

	public bool StartShot(Transform exitPoint)
	{
		return controller.StartDoubleShot(exitPoint);
	}

	public void Enable(GunController controller)
	{
		this.controller = controller;

		weapon.SetActive(false);
		leftHand.gameObject.SetActive(true);
		rightHand.gameObject.SetActive(true);

		leftHand.Init(this);
		rightHand.Init(this);

		finishing = false;
			
		tl = 0;
		tr = 0;
		ul = 0;
		ur = 0;
		
		for(int i = 0; i < 6; i++)
		{
			shotLeft[i] = false;
			shotRight[i] = false;
		}
				
		GameManager.instance.timeManager.BulletTime(0.2f, 60, 0.5f, 1);
		timer = RECOVER;
		revolverTime = 2.5f;
		recoverTime = 0.5f;
		secureShot = 0.5f;
		
		controller.SetDesiredColor(new Color(0, 1, 0.9f, 0.07f));
	}

	public void Disable()
	{
		controller = null;

		weapon.SetActive(true);
		leftHand.gameObject.SetActive(false);
		rightHand.gameObject.SetActive(false);
	}

	/// <summary>
	/// Points left of 0.425 in viewport x go to the left hand, points right of 0.575 go to the
	/// right hand, and middle points go to the hand with fewer targets queued. With tl = 2 and tr =
	/// 2, a middle point goes right. A full queue on the chosen side rejects the point rather than
	/// passing it to the other hand.
	/// </summary>
	public bool SetTouchPoint(Transform t)
	{
		if(timer < 0)
			return false;

		bool isLeft = weaponCam.WorldToViewportPoint(t.position).x < 0.425f;
		bool isRight = weaponCam.WorldToViewportPoint(t.position).x > 0.575f;

		bool targetLeft = tl < tr;

		timer = RECOVER;

		if(isLeft || (!isRight && targetLeft))
		{
			if(tl < 6)
			{
				shotLeft[tl] = true;
				touchLeft[tl] = t;
				tl++;
			}
			else
				return false;
		}
		else if(isRight || !targetLeft)
		{
		
			if(tr < 6)
			{
				shotRight[tr] = true;
				touchRight[tr] = t;
				tr++;
			}
			else
				return false;
		}

		return true;
	}

	
	public void AimLeft(Vector2 deltaPosition)
	{
		if(secureShot < 0 && type == DoubleType.Uzi && timer > 0)
		{
			// Aiming is ignored for the first 0.5 s of the mode. Each hand has its own yaw limits,
			// and a shot keeps the mode alive for one more second.
			if(leftHand.Aim(deltaPosition, -45, 20))
				timer = 1;
		}
	}

	public void AimRight(Vector2 deltaPosition)
	{
		if(secureShot < 0 && type == DoubleType.Uzi && timer > 0)
		{	
			if(rightHand.Aim(deltaPosition, -20, 45))
				timer = 1;
		}
	}

	public AudioClip GetSound()
	{
		return controller.shotSound;
	}

	/// <summary>
	/// Animator speed that makes the shot clip match the fire rate. A 1 s clip with a fireSpeed of
	/// 0.25 plays at speed 4.
	/// </summary>
	public float GetShotSpeed()
	{
		return controller.shotAnim.length / controller.fireSpeed;
	}

	public float GetIdleSpeed()
	{
		return 1;
	}

	public int GetMagazineCapacity()
	{
		return controller.magazines[controller.GetSelectedMagazine()].capacity;
	}

	public float GetRange()
	{
		return controller.range;
	}

	public LayerMask GetFilter()
	{
		return controller.GetFilter();
	}

	public bool isLaserActive()
	{
		return controller.isLaserActive();
	}
}
