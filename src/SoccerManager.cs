/*
 * Runs a free-kick minigame. NewFault sets up each kick at a random spot with a wall, ball and
 * keeper, and Update then glides the stadium camera to the kicker's spot and spawns the
 * SoccerPlayer. The player calls Shoot, which after fixed waits hands it the ball and later calls
 * End. A scored kick brings a new kick, the first miss gives one extra kick, and the second miss
 * shows the player's popup. Portero turns the keeper into a ragdoll diving at the reported target,
 * and FixedUpdate keeps pulling its arms toward the ball.
 */
using UnityEngine;
using System.Collections;

public class SoccerManager : MonoBehaviour 
	{
	public GameObject 				playerPrefab;
	public GameObject 				porteroPrefab;
	public GameObject[] 			barreraPrefabs;
	public GameObject[] 			pelotaPrefabs;
	public Transform 				porteroSpawn;
	public PuntoFalta[] 			puntosFalta;
	public Transform 				stadiumCamera;
	public Collider 				pared;

	protected Vector3 				initialCamPos;
	protected Quaternion 			initialCamRot;
	protected GameObject 			portero;
	protected GameObject[] 			barrera;
	protected GameObject			pelota;
	protected GameObject			player;
	/// <summary>
	/// True from the keeper's dive until the next NewFault; while set, FixedUpdate steers the arms
	/// and further Portero calls are ignored.
	/// </summary>
	protected bool					stopping;
	protected bool					goal;
	protected int 					randPuntoFalta;
	protected bool					loading;
	protected int					goals;
	/// <summary>
	/// Set on the first miss and not cleared by NewFault, so the extra kick is given once; it is
	/// also passed to the player to hide its extra-shot marker.
	/// </summary>
	protected bool 					fail;
	protected AudioListener 		audioListener;

	[System.Serializable]
	public class PuntoFalta
		{
		[System.Serializable]
		public class Barrera
			{
			public Transform[] puntos;
			}

		public Barrera[]	barreras;
		public Transform 	pelota;
		public Transform 	player;
		public float		delay = 6f;
		}

	// Use this for initialization
	void Start () 
		{
		audioListener 		= GetComponent<AudioListener>();
		initialCamPos		= stadiumCamera.position;
		initialCamRot		= stadiumCamera.rotation;	
		NewFault		();
		}
	
	// Update is called once per frame
	void Update () 
		{
		if (loading) 
			{
			// Lerp with Time.deltaTime as the factor closes a share of the remaining gap each
			// frame, so the camera eases in and slows as it nears the target.
			stadiumCamera.position	= Vector3	.Lerp (stadiumCamera.position, puntosFalta [randPuntoFalta].player.position, Time.deltaTime);
			stadiumCamera.rotation	= Quaternion.Lerp (stadiumCamera.rotation, 		puntosFalta [randPuntoFalta].player.rotation, Time.deltaTime);
			if (Vector3.Distance (stadiumCamera.position, puntosFalta [randPuntoFalta].player.position) < 0.5f) 
				{
				loading = false;
				player 	= (GameObject)Instantiate (playerPrefab, puntosFalta [randPuntoFalta].player.position, puntosFalta [randPuntoFalta].player.rotation);
				player.GetComponent<SoccerPlayer> ().Init (this, fail);
				}
			}

		audioListener.enabled = player == null;
		}

	public void Shoot (SoccerPlayer sPlayer)
		{
		// Making the wall collider a trigger lets objects pass through it after the shot; NewFault
		// turns it solid again.
		pared.isTrigger = true;
		StartCoroutine(Run (sPlayer));
		}

	public int GetGoals()
		{
		return goals;
		}

	void FixedUpdate()
		{
		if(stopping)
			{
			// Each physics step pulls the arms toward where the ball will be one step later
			// (position plus velocity times the step), lower arms twice as hard as upper arms.
			Animator porteroAnim = portero.GetComponent<Animator>();
			Rigidbody hips = porteroAnim.GetBoneTransform (HumanBodyBones.Hips).GetComponent<Rigidbody> ();
			Rigidbody leftUpperArm = porteroAnim.GetBoneTransform (HumanBodyBones.LeftUpperArm).GetComponent<Rigidbody> ();
			Rigidbody rightUpperArm = porteroAnim.GetBoneTransform (HumanBodyBones.RightUpperArm).GetComponent<Rigidbody> ();
			Rigidbody leftLowerArm = porteroAnim.GetBoneTransform (HumanBodyBones.LeftLowerArm).GetComponent<Rigidbody> ();
			Rigidbody rightLowerArm = porteroAnim.GetBoneTransform (HumanBodyBones.RightLowerArm).GetComponent<Rigidbody> ();

			Rigidbody pelotaRb = pelota.GetComponentInChildren<Rigidbody> ();

			Vector3 nextPosition = pelotaRb.position + pelotaRb.velocity * Time.fixedDeltaTime;
			leftUpperArm.AddForce ((nextPosition - leftUpperArm.position) * Time.fixedDeltaTime * 10f);
			rightUpperArm.AddForce ((nextPosition - rightUpperArm.position) * Time.fixedDeltaTime * 10f);
			leftLowerArm.AddForce ((nextPosition - leftLowerArm.position) * Time.fixedDeltaTime * 20f);
			rightLowerArm.AddForce ((nextPosition - rightLowerArm.position) * Time.fixedDeltaTime * 20f);
			}
		}

	protected void NewFault()
		{
		GameManager.instance.timeManager.EndBulletTime 	();

		pared.isTrigger				= false;
		loading 					= true;
		stopping 					= false;
		goal 						= false;
		stadiumCamera.position		= initialCamPos;
		stadiumCamera.rotation		= initialCamRot;

		randPuntoFalta				= Random.Range (0, puntosFalta.Length);
				
		if (barrera != null)
			{
			for (int i = 0; i < barrera.Length; i++) 
				{
				Destroy (barrera [i]);
				}
			}
		if (portero		!= 	null)	Destroy (portero);
		if (pelota		!= 	null)	Destroy (pelota);
		if (player		!= 	null)	Destroy (player, 0.1f);

		PuntoFalta puntoFalta 		= puntosFalta [randPuntoFalta];

		// A spot can offer several wall layouts; one is picked and each of its points gets a
		// randomly chosen wall prefab, so the wall size follows that layout's point count.
		int tipoBarrera 			= Random.Range (0, puntoFalta.barreras.Length);
		barrera 					= new GameObject[puntoFalta.barreras [tipoBarrera].puntos.Length];
		for (int i = 0; i < barrera.Length; i++) 
			{
			int indexBarrera 		= Random.Range (0, barreraPrefabs.Length);
			barrera [i]				= (GameObject)Instantiate (barreraPrefabs [indexBarrera], puntoFalta.barreras [tipoBarrera].puntos [i].position, puntoFalta.barreras [tipoBarrera].puntos [i].rotation);
			}

		int indexPelota				= Random.Range (0, pelotaPrefabs.Length);
		pelota						= (GameObject)Instantiate (pelotaPrefabs [indexPelota], puntoFalta.pelota.position, puntoFalta.pelota.rotation);

		portero						= (GameObject)Instantiate (porteroPrefab, porteroSpawn.position, Quaternion.LookRotation(puntoFalta.pelota.position - porteroSpawn.position));

		}

	protected IEnumerator Run (SoccerPlayer sPlayer)
		{
		yield return new WaitForSeconds (1f); 

		sPlayer.Run (pelota.GetComponentInChildren<Rigidbody> ());
		// The spot's delay (6 seconds by default) is how long the kick plays out before End judges
		// it, so a goal must register within that time.
		yield return new WaitForSeconds (puntosFalta[randPuntoFalta].delay); 

		End ();
		}

	public void Portero (Vector3 targetPosition, float delay)
		{
		// A zero target is treated as no dive, and only the first dive per kick is accepted.
		if (stopping || targetPosition == Vector3.zero)
			return;
		stopping = true;
		StartCoroutine (IPortero (targetPosition, delay));
		}

	protected IEnumerator IPortero (Vector3 targetPosition, float delay)
		{
		Animator porteroAnim = portero.GetComponent<Animator>();

		Rigidbody hips 				= porteroAnim.GetBoneTransform (HumanBodyBones.Hips			).GetComponent<Rigidbody> ();
		Rigidbody spine 			= porteroAnim.GetBoneTransform (HumanBodyBones.Spine		).GetComponent<Rigidbody> ();
		Rigidbody leftUpperLeg 		= porteroAnim.GetBoneTransform (HumanBodyBones.LeftUpperLeg	).GetComponent<Rigidbody> ();
		Rigidbody rightUpperLeg 	= porteroAnim.GetBoneTransform (HumanBodyBones.RightUpperLeg).GetComponent<Rigidbody> ();
		Rigidbody leftLowerLeg 		= porteroAnim.GetBoneTransform (HumanBodyBones.LeftLowerLeg	).GetComponent<Rigidbody> ();
		Rigidbody rightLowerLeg 	= porteroAnim.GetBoneTransform (HumanBodyBones.RightLowerLeg).GetComponent<Rigidbody> ();
		Rigidbody leftUpperArm 		= porteroAnim.GetBoneTransform (HumanBodyBones.LeftUpperArm	).GetComponent<Rigidbody> ();
		Rigidbody rightUpperArm 	= porteroAnim.GetBoneTransform (HumanBodyBones.RightUpperArm).GetComponent<Rigidbody> ();
		Rigidbody leftLowerArm 		= porteroAnim.GetBoneTransform (HumanBodyBones.LeftLowerArm	).GetComponent<Rigidbody> ();
		Rigidbody rightLowerArm 	= porteroAnim.GetBoneTransform (HumanBodyBones.RightLowerArm).GetComponent<Rigidbody> ();
		Rigidbody head 				= porteroAnim.GetBoneTransform (HumanBodyBones.Head			).GetComponent<Rigidbody> ();

		// The dive starts after a random 0 to 75 percent of the delay, e.g. delay 0.2 gives a wait
		// of up to 0.15 seconds.
		yield return new WaitForSeconds (delay * Random.Range(0f, 0.75f)); 

		// Turning the bone bodies non-kinematic and disabling the Animator hands the keeper to
		// physics; the arms keep gravity off.
		hips						.isKinematic = false;
		hips						.useGravity	= true;

		spine						.isKinematic = false;
		spine						.useGravity	= true;

		leftUpperLeg				.isKinematic = false;
		leftUpperLeg				.useGravity	= true;

		rightUpperLeg				.isKinematic = false;
		rightUpperLeg				.useGravity	= true;

		leftLowerLeg				.isKinematic = false;
		leftLowerLeg				.useGravity	= true;

		rightLowerLeg				.isKinematic = false;
		rightLowerLeg				.useGravity	= true;

		leftUpperArm				.isKinematic = false;
		rightUpperArm				.isKinematic = false;
		leftLowerArm				.isKinematic = false;
		rightLowerArm				.isKinematic = false;

		head						.isKinematic = false;
		head						.useGravity	= true;

		porteroAnim.enabled 		= false;

		// The aim is lifted one unit, and each push scales with the distance to it, arms far
		// harder than hips and spine (250 and 900 against 50), so the hands lead the dive.
		targetPosition 				+= Vector3.up;

		hips.AddForce((targetPosition - hips.position) * 50f);
		spine.AddForce((targetPosition - spine.position - spine.transform.forward * 0.1f) * 50);
		leftUpperArm.AddForce((targetPosition - leftUpperArm.position) * 250);
		rightUpperArm.AddForce((targetPosition - rightUpperArm.position) * 250);
		leftLowerArm.AddForce((targetPosition - leftLowerArm.position) * 900);
		rightLowerArm.AddForce((targetPosition - rightLowerArm.position) * 900);
		}

	protected void End()
		{
		// After the kick plays out, a goal moves on to a new kick; otherwise Fail decides between
		// the extra kick and the popup.
		if (goal)
			{
			NewFault ();
			}
		else
			{
			Fail ();
			}
		}

	public void Goal()
		{
		// The goal flag makes repeated calls during one kick count once; NewFault resets it.
		if (!goal)
			{
			goal = true;
			goals++;
			player.GetComponent<SoccerPlayer>().Goal();
			GameManager.instance.achievementsManager.Goal (goals);
			}
		}

	protected void Fail()
		{
		if (!fail)
			{
			fail = true;
			NewFault();
			}
		else
			{
			player.GetComponent<SoccerPlayer>().Fail();
			}
		}



	}
