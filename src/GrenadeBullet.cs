/*
 * Launches the object forward once on start, then checks each physics step for a hit on a layer in
 * the filter mask, either by a short raycast or by a collision. The first such hit sets off a
 * single explosion: it spawns the particle effect, damages the player and nearby AI characters
 * with damage that falls off with distance, and counts kills toward two achievement thresholds. A
 * countdown removes the grenade if it never hits anything.
 */
using UnityEngine;

public class GrenadeBullet : MonoBehaviour
{
	public LayerMask filter;
	public GameObject particle;

	protected Rigidbody body;
	protected int kills;
	protected bool exploded;

	public float force = 15f;
	public float explosionRange = 2f;
	public float explosionForce = 500f;
	public float explosionDamage = 250f;

	/// <summary>
	/// Seconds the grenade may fly before Update destroys it without exploding.
	/// </summary>
	protected float safeTimer = 15f;

	void Start ()
	{
		body = GetComponent<Rigidbody>();
		body.AddForce(transform.forward * force, ForceMode.Impulse);
    }
	
	void Update ()
	{
		safeTimer -= Time.deltaTime;
		if (safeTimer < 0f)
		{
			Destroy(gameObject);
		}
	}

	void FixedUpdate ()
	{
		RaycastHit hitinfo;
		// The ray covers exactly the distance the body moves in one physics step, so a filtered
		// surface just ahead is hit before the body passes it.
		if (Physics.Raycast(body.position, body.velocity.normalized, out hitinfo, body.velocity.magnitude * Time.fixedDeltaTime, filter))
		{
			Explosion(hitinfo.collider, hitinfo.normal);
		}
	}		

	void OnCollisionEnter (Collision collision)
	{
		Explosion(collision.collider, collision.contacts[0].normal);
	}

	void Explosion (Collider col, Vector3 normal)
	{
		// The exploded flag keeps a raycast hit and a collision in the same step from exploding
		// twice.
		if (!exploded && IsInLayerMask(col.gameObject, filter))
		{
			exploded = true;
			HumanBodyBones[] bones = new HumanBodyBones[] {
				HumanBodyBones.Spine, HumanBodyBones.LeftUpperArm, HumanBodyBones.RightUpperArm, HumanBodyBones.Head
			};
			GameObject exp = Instantiate(particle, body.position, Quaternion.LookRotation(normal)) as GameObject;
			LevelManager lvlManager = GameManager.instance.GetLevelManager();

			// Kill player
			FPSController player = lvlManager.GetPlayerFPSController();
			Vector3 bdist = player.transform.position - body.position;
			float stance = bdist.magnitude;
			if (stance < explosionRange)
			{
				// Within 1 unit the factor is 1; with range 2 and distance 1.5 it is 1/1.5 =
				// 0.667, so the player takes 0.667 * 250 * 0.5 = 83.3.
				stance = 1f / Mathf.Clamp(stance, 1f, explosionRange);
				player.OnDamage(bdist, stance * explosionDamage * 0.5f);
			}

			// Kill Enemies
			AIController[] characters = lvlManager.GetCharactersInArea(body.position, explosionRange);
			foreach (AIController character in characters)
			{
				// This local hides the rigidbody field, so the grenade's own body is reached
				// through this.body below.
				BodyController body = character.GetComponent<BodyController>();
				if (body)
				{
					// Random.Range with ints excludes the upper bound, so any of the four bones,
					// Head included, is picked.
					HumanBodyBones bone = bones[Random.Range(0, bones.Length)];
					Transform bnTrans = body.GetBone(bone);
					
					bdist = bnTrans.position - this.body.position;
					stance = 1f / Mathf.Clamp(bdist.magnitude, 1f, explosionRange);
					
					// At distance 1.5 the impulse is 500 * 0.667 = 333 along the line from grenade
					// to bone.
					Vector3 vec = bdist.normalized * explosionForce * stance;
					if (body.Damage(bnTrans, stance * explosionDamage, vec.magnitude, false, LevelManager.DamageType.Launcher) == true)
					{
						kills ++;
					}
							
					bnTrans.GetComponent<Rigidbody>().AddForce(vec, ForceMode.Impulse);
				}
				else
				{
					bdist = character.transform.position - this.body.position;
					stance = 1f / Mathf.Clamp(bdist.magnitude, 1f, explosionRange);
					
					if (character.GetComponent<HitFat>().HitMelee(
						transform.position, bdist.normalized,
						stance * explosionDamage
						) == true)
					{
						kills ++;
					}
				}
			}
			// The count covers only this blast, because the exploded flag stops Explosion from
			// running again.
			if (kills >= 3)
			{
				GameManager.instance.achievementsManager.Hotspot();
			}
			if (kills >= 5)
			{
				GameManager.instance.achievementsManager.Efficient();
			}

			// cleanup
			Destroy(exp, 3f);
			Destroy(gameObject);
		}
	}

	bool IsInLayerMask (GameObject obj, LayerMask layerMask)
	{
		// An object on layer 8 gives 256, which matches when bit 8 of the filter is set.
		int mask = 1 << obj.layer;
        if ((layerMask.value & mask) > 0)
			return true;
		return false;
	}
}
