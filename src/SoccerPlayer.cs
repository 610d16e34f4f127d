/*
 * Drives the kicker in the free-kick minigame. Taps freeze three sliders in turn, each
 * ping-ponging across its range, for sideways aim, lift and power. Shoot turns their positions
 * into shot values and, a second later, hands control to the manager. Once the manager passes in
 * the ball, Running walks the kicker back for a run-up, runs at the ball with head sway and step
 * sounds, starts bullet time near it and kicks it, giving the keeper a target. The camera then
 * follows the ball.
 */
using UnityEngine;
using System.Collections;

public class SoccerPlayer : MonoBehaviour 
	{
	public const float 				CONTROL_SPEED 				= 6;

	public Camera 					playerCamera;
	public Camera 					guiCamera;

	public AnimationCurve 			swayWidth;
	public AnimationCurve 			swayHeight;
	public AnimationCurve 			swayRotation;

	public GameObject 				controls;
	public SpriteRenderer 			horizontal;
	public SpriteRenderer 			vertical;
	public SpriteRenderer 			fuerza;
	public Extended.Range 			horizontalRange;
	public Extended.Range 			verticalRange;
	public Extended.Range 			fuerzaRange;
	public SpriteRenderer			maxForce;

	public EffectManager 			goalEffect;
	public EffectManager 			goals;
	public GameObject 				extraShot;
	public GameObject 				popUpDead;
	public AudioClip				shotSound;
	public AudioClip				superShotSound;
	public AudioClip				stepSound;
	protected AudioSource 			audioSource;

	protected int 					walkIndex;
	protected Extended.StoredTransform 		initialPlayerTransform;
	protected float 				walkStep;
	protected Rigidbody 			ball;
	protected bool					carrerilla;
	protected bool					shoot;
	protected SoccerManager			manager;
	protected bool 					bulletTime;
	protected bool					endH;
	protected bool					endV;
	protected bool					endF;

	protected float					horizontalValue;
	protected float					verticalValue;
	protected float					forceValue;

	protected int					phase;
	protected bool					ismaxforce;

	public void Init(SoccerManager manager, bool fail)
		{
		this.manager = manager;
		initialPlayerTransform		= new Extended.StoredTransform(playerCamera.transform);
		// Scales the GUI camera's x by the aspect ratio over 1.6, e.g. 1920x1080 gives 1.78 / 1.6
		// ≈ 1.11.
		float aspect					= (float)Screen.width / (float)Screen.height / 1.6F;
		guiCamera.transform.localScale	= new Vector3 (aspect, 1, 1);
		controls.SetActive				(true);
		goals.Text 						= manager.GetGoals().ToString();
		extraShot.SetActive				(!fail);
		audioSource 					= GetComponent<AudioSource>();
		}

	public void Goal()
		{
		goalEffect.PlayAnimation (0f);
		goals.Text = manager.GetGoals().ToString();
		}

	public void Fail ()
		{
		popUpDead.SetActive (true);
		}

	void Update()
		{
		if (ball == null)
			{
			foreach (Touch click in Input.touches) 
				{
				if (click.phase == TouchPhase.Began) 
					{
					// Each new touch dims the slider just fixed, highlights the next and advances
					// phase, and the switch below applies the new phase in the same frame. The
					// third touch therefore reaches phase 3 and shoots at once, and Shoot raises
					// phase to 4, which no case handles.
					switch(phase)
						{
						case 0:
							horizontal.color = new Color(1,1,1,0.5f);
							vertical.color = Color.white;
							break;
						case 1:
							vertical.color = new Color(1,1,1,0.5f);
							fuerza.color = Color.white;
							break;
						case 2:
							fuerza.color = new Color(1,1,1,0.5f);
							break;
						case 3:
							Shoot();
							break;
						}
					phase++;
					}
				}

			switch(phase)
				{
				case 0:
					Horizontal();
					break;
				case 1:
					Vertical();
					break;
				case 2:
					Force();
					break;
				case 3:
					Shoot();
					break;
				}
			}
		else
			{
			Running();
			}
		if(ismaxforce)
			{
			// The max-force indicator flashes: alpha climbs 5 per second and wraps to 0 past 1,
			// about five flashes a second.
			float maxAlpha = maxForce.color.a + Time.deltaTime * 5f;
			if (maxAlpha > 1f)
				maxAlpha = 0f;
			maxForce.color = new Color(1f, 0.5f, 0f, maxAlpha);
			}
		}

	protected void Shoot()
		{
		phase++;
		// Horizontal at max gives 16, and vertical gives 20 at max and 10 at 0. Power gives 30 at
		// 0 and about 53.75 at 95% of max, and anything above 95% becomes 75 as a super shot.
		horizontalValue 			= (horizontalValue / horizontalRange.max) * 16;
		verticalValue 				= (verticalValue / verticalRange.max + 1) * 10;
		if(forceValue > fuerzaRange.max * 0.95f)
			{
			forceValue = 75;
			ismaxforce = true;
			}
		else
			forceValue 					= (forceValue / fuerzaRange.max + 1) * 25 + 5;
		StartCoroutine("IShoot");
		}

	protected IEnumerator IShoot()
		{
		yield return new WaitForSeconds (1f);
		controls.SetActive(false);
		manager.Shoot(this);
		}

	protected void Horizontal()
		{
		// The slider moves CONTROL_SPEED units per second and is clamped at each end, where endH
		// flips direction; it starts moving toward min.
		Vector3 pos = horizontal.transform.localPosition;
		if(endH)
			{
			pos.x += Time.deltaTime * CONTROL_SPEED;
			if(pos.x >= horizontalRange.max)
				{
				endH = false;
				pos.x = horizontalRange.max;
				}
			}
			else
				{
				pos.x -= Time.deltaTime * CONTROL_SPEED;
				if(pos.x <= horizontalRange.min)
					{
					endH = true;
					pos.x = horizontalRange.min;
					}
				}
		horizontal.transform.localPosition = pos;
		horizontalValue = pos.x;
		}

	protected void Vertical()
		{
		Vector3 pos = vertical.transform.localPosition;
		if(endV)
			{
			pos.y += Time.deltaTime * CONTROL_SPEED;
			if(pos.y >= verticalRange.max)
				{
				endV = false;
				pos.y = verticalRange.max;
				}
			}
		else
			{
			pos.y -= Time.deltaTime * CONTROL_SPEED;
			if(pos.y <= verticalRange.min)
				{
				endV = true;
				pos.y = verticalRange.min;
				}
			}
		vertical.transform.localPosition = pos;
		verticalValue = pos.y;
		}

	protected void Force()
		{
		Vector3 pos = fuerza.transform.localPosition;
		if(endF)
			{
			pos.y += Time.deltaTime * CONTROL_SPEED;
			if(pos.y >= fuerzaRange.max)
				{
				endF = false;
				pos.y = fuerzaRange.max;
				}
			}
		else
			{
			pos.y -= Time.deltaTime * CONTROL_SPEED;
			if(pos.y <= fuerzaRange.min)
				{
				endF = true;
				pos.y = fuerzaRange.min;
				}
			}
		fuerza.transform.localPosition = pos;
		forceValue = pos.y;
		}

	public void Run(Rigidbody ball)
		{
		this.ball = ball;
		}

	protected void Running()
		{
		if(shoot)
			{
			// After the kick the camera eases toward a point 2 units above the ball, but holds its
			// position once that point is beyond 45 units from the world origin or below ground.
			Vector3 cenith = ball.position + Vector3.up * 2;
			if(Vector3.Distance(cenith, Vector3.zero) > 45f || cenith.y < 0f)
				{
				cenith = playerCamera.transform.position;
				}
			playerCamera.transform.rotation = Quaternion	.Lerp(playerCamera.transform.rotation, Quaternion.LookRotation(ball.position - Vector3.up * 2 - transform.position), Time.deltaTime * 2f);
			playerCamera.transform.position = Vector3		.Lerp(playerCamera.transform.position, cenith, Time.deltaTime * 0.5f);
			}
		else
			{
			float stepVelocity				= carrerilla ? 1f : (0.5f);
			Vector3 targetPosition 			= ball.position;
			targetPosition.y 				= transform.position.y;

			if(!carrerilla)
				{
				// The walk-back target is the stored start position moved 2.5 units further from
				// the ball; within 0.25 units of it the run-up begins.
				Vector3 correctPosition 		= initialPlayerTransform.position + (transform.position - targetPosition).normalized * 2.5f;
				transform.position 				= Vector3.Lerp(transform.position, correctPosition, Time.deltaTime);
				if(Vector3.Distance(transform.position, correctPosition) < 0.25f)
					{
					carrerilla					= true;
					}
				}
			else
				{
				playerCamera.transform.rotation	= Quaternion.Lerp(playerCamera.transform.rotation,Quaternion.LookRotation(ball.position - transform.position), Time.deltaTime * 0.75f);
				Vector3 distance				= targetPosition - transform.position;
				transform.position 				+= distance.normalized * Time.deltaTime * 5f;
				// Moving at 5 units per second toward the ball at the kicker's height: within 2
				// units bullet time starts once, and within 0.75 the kick happens.
				if(distance.magnitude < 2.0f)
					{
					if(!bulletTime)
						{
						bulletTime = true;
						GameManager.instance.timeManager.BulletTime (0.15f, 1f, 2f, 3f);
						}
					if(distance.magnitude < 0.75f)
						{
						Vector3 vFoward 				= transform.forward * forceValue;
						Vector3 vUp 					= transform.up * verticalValue;
						Vector3 vRight 					= transform.right * horizontalValue;
						// The keeper's delay shrinks with power, since the forward vector's length
						// equals forceValue: power 30 gives 0.5 - 0.3 = 0.2 seconds, and
						// SoccerManager waits a random share of it before the dive.
						float delay						= 0.5f - vFoward.magnitude * 0.01f;
						Ball pBall						= ball.GetComponent<Ball>();
						// Ball.Init receives the combined velocity and the super-shot flag, and
						// what it returns is handed to the keeper as its dive target.
						manager.Portero(pBall.Init(vFoward + vUp + vRight,ismaxforce), delay);
						shoot							= true;
						// A normal shot's volume is the mean of power, sideways (either side) and
						// lift, each scaled by its normal maximum (55, 16, 20). A super shot plays at
						// full volume.
						float volume					= forceValue < 75 ? ((forceValue / 55 + Mathf.Abs(horizontalValue) / 16 + verticalValue / 20) / 3) : 1;
						audioSource.PlayOneShot			(forceValue < 75 ? shotSound : superShotSound, GameManager.instance.GetVolume(volume));
						}
					}
				}
			walkStep += stepVelocity * Time.deltaTime;
			if (walkStep > 1F)
				{
				walkStep 						= 0;
				}

			float fRange 						= 0.5f;
			Vector3 vSway 						= Sway (fRange);
			Quaternion qBob 					= HeadBob (fRange, 1F);
			playerCamera.transform.localPosition= vSway;
			// Head roll is applied only during the walk back; during the run the camera rotation
			// turns toward the ball instead.
			if(!carrerilla)
				{
				playerCamera.transform.localRotation= qBob;
				}
			}
		}

	protected Vector3 Sway (float range)
		{
		if (walkStep >= 0F) 
			{
			// floor(2 * walkStep) changes at 0.5 and at the wrap to 0, so a step sound plays twice
			// per cycle, scaled by range.
			int _walkIndex = Mathf.FloorToInt (2 * walkStep);
			if (_walkIndex != walkIndex)
				{
				walkIndex = _walkIndex;
				audioSource.PlayOneShot(stepSound, GameManager.instance.GetVolume(1) * range);
				// sound
				}
			return initialPlayerTransform.localPosition + new Vector3 (swayWidth.Evaluate (walkStep)  * range, swayHeight.Evaluate (walkStep)  * range, 0);
			} 
		else 
			{
			return playerCamera.transform.localPosition + (initialPlayerTransform.localPosition - playerCamera.transform.localPosition) * 0.25f;
			}
		}

	protected Quaternion HeadBob (float range, float add = 1F)
		{
		if (walkStep >= 0F) 
			{
			// The curve value is converted from radians to degrees, scaled by range and add, and
			// rolls the camera about its forward axis.
			return Quaternion.AngleAxis (swayRotation.Evaluate (walkStep) * (180F / Mathf.PI) * range * add, Vector3.forward);
			}
		else
			return initialPlayerTransform.localRotation;
		}
}
