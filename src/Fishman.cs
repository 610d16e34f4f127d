/*
 * Drives a boss from a state machine in Update over Stand, Vacilando, Suffering and Diving,
 * feeding Angulo, Distancia and State to the animator each frame. FixedUpdate steers the
 * NavMeshAgent toward the player, or to the side when scenery blocks sight, and OnAnimatorMove
 * turns root motion into agent velocity. Melee hits drain life until it drops below zero and
 * Vacilando starts. An RPG hit then starts Suffering and zombie time, during which melee hits
 * drain realLife toward death. EscupirStart, Escupir and EscupirEnd must run in that order to
 * carry the water bomb.
 */
using UnityEngine;

/********************************************************************/
public class Fishman : MonoBehaviour {

	#region Declarariones
	public SkinnedMeshRenderer renderer;

	public GameObject damagePrefab;
	public GameObject deathPrefab;
	public GameObject blockPrefab;
	public GameObject aguaPrefab;
	public GameObject explosionPrefab;
	public GameObject bombaPrefab;
	public Transform[] bombaParts;

	public Transform blockPart;

	public AudioClip[] sounds;
	public AudioClip deathClip;
	public AudioClip damageClip;
	public AudioClip blockClip;

	public enum FishmanState {
		None,
		Stand,
		Vacilando,
		Suffering,
		Diving
	};	

	/// <summary>
	/// True while the current state is tagged Salto. It disables the agent and pauses
	/// GetDestination.
	/// </summary>
	protected bool saltando;

	public float vida = 100;

	/// <summary>
	/// Guard meter lowered by ordinary hits and refilled during Vacilando.
	/// </summary>
	protected float life = 100;
	/// <summary>
	/// Lowered only by hits during Suffering; dropping below 0 kills the boss.
	/// </summary>
	protected float realLife = 100;

	protected LevelManager manager;

	protected float vacileTimer = 10;
	protected float blockTimer = 2;
	protected float sufferingTimer = 8;

	protected bool escupiendo = false;
	protected bool escapando = false;

	protected Transform player;
	protected AudioSource audioSource;
	protected NavMeshAgent agent;
	protected Animator animator;
	protected Locomotion locomotion;

	protected FishmanState fishmanState;
	protected float fightTimer;
	protected GameObject bombaAgua;
	#endregion
	protected bool canSee = true;
	#region Main Functions
	/**********************************************************/
	protected void GetDestination () {
		Vector3 origin = transform.position + Vector3.up * 2;
		Vector3 target = player.position;
		Vector3 dir = target - origin;

		// Casts against the Escenario layer alone, from 2 units above the root toward the player;
		// any hit counts as blocked sight.
		canSee = !Physics.Raycast(origin, dir, dir.magnitude, 1 << LayerMask.NameToLayer("Escenario"));

		if (!canSee) {
			// With the player straight along +z, the 90-degree turn about up gives +x. The target
			// is then 4 units to that side and 0.25 units behind.
			agent.destination = transform.position + Quaternion.AngleAxis(90, Vector3.up) * dir.normalized * 4.0f - transform.forward * 0.25f;
		}
		else {
			agent.destination = player.position;
		}
	}

	protected void FixedUpdate () {
		if (!saltando)
			GetDestination();
	}

	/**********************************************************/
	private void Start () {
		animator = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		audioSource = GetComponent<AudioSource>();//avoid for cache in playOneShot
		manager = GameManager.instance.GetLevelManager();
		player = manager.GetPlayerTransform();
		locomotion = new Locomotion(animator);
		life = vida;
		realLife = vida;
		fishmanState = FishmanState.Stand;
	}

	/**********************************************************/
	private void Update () {
		// Pitch follows timeScale so sounds slow down along with bullet time.
		audioSource.pitch = Time.timeScale;
		// Re-enabled on every frame; Diving switches it off again for each frame it runs.
		GetComponent<CapsuleCollider>().enabled = true;
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		
		SetupAnimator(state);

		switch (fishmanState) {
			case FishmanState.Stand:
				Stand(state);
				break;

			case FishmanState.Vacilando:
				Vacilando(state);
				break;

			case FishmanState.Suffering:
				Suffering(state);
				break;

			case FishmanState.Diving:
				Diving(state);
				break;
		}


	}

	/**********************************************************/
	protected void SetupAnimator (AnimatorStateInfo state) {
		// During a jump the animator parameters keep their last values.
		if (state.IsTag("Salto")) return;


		Vector3 sDir = agent.pathEndPosition - transform.position;
		float distance = sDir.magnitude;
		Vector3 localTarget = Quaternion.Inverse(transform.rotation) * sDir;

		// Angle in degrees from facing to the path end; a target directly to the right gives 90.
		float targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * 180.0f / 3.14159f;

		// Within 3 units the agent stops turning, leaving rotation to the animator's root motion.
		agent.updateRotation = (distance) > 3;

		animator.SetFloat("Angulo", targetAngle);
		animator.SetFloat("Distancia", distance);
		// Cast by enum order: None 0, Stand 1, Vacilando 2, Suffering 3, Diving 4.
		animator.SetInteger("State", (int)fishmanState);

	}

	/**********************************************************/
	protected void Stand (AnimatorStateInfo state) {
		saltando = state.IsTag("Salto");

		agent.enabled = !saltando;

		float targetAngle = animator.GetFloat("Angulo");
		float distance =  animator.GetFloat("Distancia");

		vacileTimer -= Time.deltaTime;

		// While blocking, no taunt or attack starts, and the block ends when blockTimer runs out.
		if (animator.GetBool("Block")) {
			blockTimer -= Time.deltaTime;
			if (blockTimer < 0) {
				animator.SetBool("Block", false);
			}
		}
		else {
			if (vacileTimer < 0) {
				if (Random.Range(-1.0f, 1.0f) < 0) {
					animator.SetTrigger("VacileA");
				}
				else {
					animator.SetTrigger("VacileB");
				}
				vacileTimer = Random.Range(5.0f, 20.0f);
			}
			else {
				// Attacks are considered only within 15 degrees of facing and under 4 units away.
				if (targetAngle < 15 && targetAngle > -15 && distance < 4) {
					// Example: with life and realLife at 100, angle 0 and distance 2, the range is
					// 0 to 70, so the chance is about 3 percent per frame. Lower life, closer
					// range and better aim raise the chance.
					bool attack = (Random.Range(0.0f, (life + realLife) * 0.1f + Mathf.Abs(targetAngle) + (distance * 25.0f)) < 2);
					// Moves are checked from shortest to longest reach, and the first whose random
					// limit exceeds the distance fires. If none fits, a running kick fires 25
					// percent of the time.
					if (attack && distance < Random.Range(1.6f, 1.8f)) {
						animator.SetTrigger("Directo");
						attack = false;
					}
					if (attack && distance < Random.Range(1.7f, 1.9f)) {
						animator.SetTrigger("Atrasado");
						attack = false;
					}
					if (attack && distance < Random.Range(1.9f, 2.1f)) {
						animator.SetTrigger("Patada");
						attack = false;
					}
					if (attack && distance < Random.Range(2.3f, 2.6f)) {
						animator.SetTrigger("SuperPunyetazo");
						attack = false;
					}
					if (attack && distance < Random.Range(2.75f, 3.25f)) {
						animator.SetTrigger("SuperPatada");
						attack = false;
					}
					if (attack && Random.Range(0, 1.0f) > 0.75f)
						animator.SetTrigger("CarreraPatada");
				}
			}
		}
	}	

	/**********************************************************/
	protected void Vacilando (AnimatorStateInfo state) {
		vacileTimer -= Time.deltaTime;
		// Regains 8 to 12 life per second and goes back to Stand above 100. Taunt A is picked 75
		// percent of the time here.
		life += Time.deltaTime * Random.Range(8.0f, 12.0f);
		if (life > 100) {
			life = 100;
			fishmanState = FishmanState.Stand;
		}
		else {
			if (vacileTimer < 0) {
				if (Random.Range(-3.0f, 1.0f) < 0) {
					animator.SetTrigger("VacileA");
				}
				else {
					animator.SetTrigger("VacileB");
				}
				vacileTimer = Random.Range(5.0f, 20.0f);
			}
			else if (animator.GetBool("Block")) {
				blockTimer -= Time.deltaTime;
				if (blockTimer < 0) {
					animator.SetBool("Block", false);
				}
			}
		}
	}

	/**********************************************************/
	protected void Suffering (AnimatorStateInfo state) {
		agent.updateRotation = false;
		sufferingTimer -= Time.deltaTime;
		// When the timer ends with realLife at 10 or less, the state stays Suffering.
		if (sufferingTimer < 0 && realLife > 10) {
			fishmanState = FishmanState.Diving;
		}
	}

	/**********************************************************/
	protected void Diving (AnimatorStateInfo state) {
		GetComponent<CapsuleCollider>().enabled = false;
		agent.updateRotation = true;

		if (bombaAgua) {
			BombaAgua();
		}
		else {
			// While zombies remain, Value counts up and is held at 0 during Diving.AtaquePez. Once
			// they are gone, life refills, the water effect spawns and Stand resumes.
			if (GameManager.instance.GetLevelManager().GetZombieCount() > 0) {
				float cicle = animator.GetFloat("Value") + Time.deltaTime;
				if (state.IsName("Diving.AtaquePez")) {
					cicle = 0;
				}
                animator.SetFloat("Value", cicle);
			}
			else {
				life = 100;
				Ataque();
				fishmanState = FishmanState.Stand;
			}
		}
	}

	/**********************************************************/
	public void Jump () {
		if (!saltando)
			animator.SetTrigger("Salto");
	}
	
	/**********************************************************/
	protected void Ataque () {
		GameObject effect = (GameObject)Instantiate(aguaPrefab, transform.position, Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up));
		Destroy(effect, 4);
	}

	/**********************************************************/
	protected void BombaAgua () {
		if (escupiendo) {
			// While spitting, the bomb eases toward bombaParts[1]. After release it falls 3 units
			// per second until it is below bombaParts[2], then explodes and is removed.
			bombaAgua.transform.position = Vector3.Lerp(bombaAgua.transform.position, bombaParts[1].position, Time.deltaTime * 2);
		}
		else if (escapando) {
			bombaAgua.transform.position -= Vector3.up * Time.deltaTime * 3;
			if (bombaAgua.transform.position.y < bombaParts[2].position.y) {
				GameObject ex = (GameObject)Instantiate(explosionPrefab, bombaAgua.transform.position, Quaternion.identity);
				Destroy(bombaAgua);
				Destroy(ex, 5);
				escapando = false;
			}
		}
	}

	/**********************************************************/
	protected void EscupirStart () {
		// Needs at least three entries in bombaParts, and must run before Escupir and EscupirEnd,
		// which use bombaAgua.
		bombaAgua = (GameObject)Instantiate(bombaPrefab, bombaParts[0].position, bombaParts[0].rotation);
		bombaAgua.transform.parent = bombaParts[0];
	}

	/**********************************************************/
	protected void Escupir () {
		escupiendo = true;
		bombaAgua.transform.parent = bombaParts[1];
	}

	/**********************************************************/
	protected void EscupirEnd () {
		bombaAgua.transform.parent = null;
		escupiendo = false;
		escapando = true;
	}
	
	/**********************************************************/
	protected void OnAnimatorMove () {		
		if (agent != null) {
			// Root motion becomes agent velocity, and the position is written directly only while
			// the agent is disabled. In Diving.Buceando the boss instead drifts toward the player
			// at 1 unit per second.
			if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Diving.Buceando")) {
				agent.velocity = animator.deltaPosition / Time.deltaTime;
				transform.rotation = animator.rootRotation;
				
				if (!agent.enabled) {
					transform.position = animator.rootPosition;
				}
			}
			else {
				agent.velocity = (player.position - transform.position).normalized * 1;
			}
		}
	}

	/**********************************************************/
	public void RPGToMe() {
		// An RPG causes Suffering only during Vacilando; at any other time it starts a block.
		if (fishmanState == FishmanState.Vacilando) {
			sufferingTimer = Random.Range(8.0f, 12.0f);
			fishmanState = FishmanState.Suffering;
			GameManager.instance.GetLevelManager().GetComponent<FishmanManager>().ZombieTime();
		}
		else {
			animator.SetBool("Block", true);
		}
	}

	/**********************************************************/
	protected void Golpe(Vector3 point) {
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		// A hit during a Bloqueo-tagged state is blocked and extends the block by 0 to 1 seconds.
		if (state.IsTag("Bloqueo")) {
			GameObject block = (GameObject)Instantiate(blockPrefab, blockPart.position, blockPart.rotation);
			Destroy(block, 2.0f);
			blockTimer += Random.Range(0, 1.0f);
			audioSource.PlayOneShot (blockClip, GameManager.instance.GetVolume (1.0f));
		}
		else {
			GameObject effect = (GameObject)Instantiate(damagePrefab, point, Quaternion.identity);
			Destroy(effect, 2.0f);
			audioSource.PlayOneShot (damageClip, GameManager.instance.GetVolume (1.0f));
			if (state.IsTag("Danyo")) 
				animator.SetTrigger("Danyo");

			if (fishmanState == FishmanState.Suffering) {
				// Each hit removes 2 to 5. Below 10 it triggers bullet time; below 0 the boss
				// plays its death effect and is destroyed after 1 second.
				realLife -= Random.Range(2.0f, 5.0f);
				if (realLife < 10) {
					GameManager.instance.timeManager.BulletTime(0.5f, 1.0f, 1.0f, 1);
					if (realLife < 0) {
                        audioSource.PlayOneShot(deathClip, GameManager.instance.GetVolume(1.0f));
						GameObject effect2 = (GameObject)Instantiate(deathPrefab, transform.position, Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up));
						Destroy(effect2, 5.0f);
						Destroy(gameObject, 1.0f);
					}
				}
			}
			else {
				// Each hit removes 1 to 15, so from 100 it takes about 12 hits on average to reach
				// Vacilando. Otherwise the boss blocks for 2 to 5 seconds.
				life -= Random.Range(1.0f, 15);
				if (life < 0) {
					blockTimer = 0;
					animator.SetBool("Block", false);
					fishmanState = FishmanState.Vacilando;
				}
				else {
					animator.SetBool("Block", true);
					blockTimer = Random.Range(2.0f, 5.0f);
				}
			}
		}
	}


	/**********************************************************/
	private void OnCollisionEnter(Collision collision) {
		if (collision.collider.name.Contains("RPGNormal")) {
			RPGToMe();
		}
		else if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Melee")) {
			// Any collider on the Melee layer must carry a MeleeWeapon component.
			MeleeWeapon stick = collision.collider.GetComponent<MeleeWeapon>();
			if (stick.isAttacking()) {
				Golpe(collision.contacts[0].point);
			}
		}
	}
	#endregion

	#region Getters
	/**********************************************************/
	public bool isMyAttack(string attackTag) {
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

		return state.IsTag(attackTag);
	}
	
	/**********************************************************/
	public bool isSuperPunch () {
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

		return state.IsTag("SuperPunyetazo");
	}

	#endregion

	#region Sound Callbacks
	/**********************************************************/
	public void Sound (int sound) {

		// The sound index must be within the sounds array.
		audioSource.PlayOneShot (sounds[sound], GameManager.instance.GetVolume (1.0f));
	}

	/**********************************************************/
	public void AttackHit (float damage) {
		// Damage lands only while the renderer is visible and the player is within a random 2 to 3
		// units.
		if (!renderer.isVisible) return;
		Vector3 diff = player.position - transform.position;
		if (diff.magnitude < Random.Range(2.0f, 3.0f)) {
			GameManager.instance.GetLevelManager().GetPlayerFPSController().OnDamage(diff, damage);
		}


	}
	#endregion
}
