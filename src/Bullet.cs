/*
 * Moves a rigidbody projectile and resolves its hits by ray-casting ahead each physics step. Init
 * must run first: it sets the range, lifetime and velocity that FixedUpdate and TrajectoryFrame
 * use. Each non-trigger hit uses up one unit of penetration. An explosive bullet does area damage
 * to the player and nearby characters. Other hits go to a HitSurface with distance falloff, or
 * else spawn particles and a decal. Kills from a DRS50 count toward two achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour {

	public LayerMask layerMask;
	public float velocity = 1000;
	public float force = 2;
	public float damage = 50;

	/// <summary>
	/// Number of non-trigger colliders the bullet can hit before it is destroyed.
	/// </summary>
	public int penetration = 2;

	public float explosionRange = 1;

	public GameObject defaultParticle;
	public GameObject defaultDecal;

	public bool fire = false;
	public bool explosive = false;
	
	public LevelManager.DamageType damageType;

	protected Vector3 initialPosition;
	protected Vector3 initialVelocity;
		
	protected List<HitSurface> targets;
	
	protected GunController parent;
	protected LevelManager lvlManager;
	
	protected float maxDistance = 1000;
	protected float time = 1;

	protected int kills = 0;

	public void Init(GunController parent)
	{
		this.parent = parent;

		// Without a parent gun the reach is a fixed 100; otherwise it is twice the gun's range.
		maxDistance = parent ? parent.range * 2 : 100;

		initialPosition = GetComponent<Rigidbody>().position;
		
		initialVelocity = transform.forward * velocity;
		
		// Lifetime in seconds for covering maxDistance at launch speed. For example, 100 / 1000
		// gives 0.1 s. The trail lasts the same time, so it fades along the bullet's whole path.
		time = maxDistance / velocity;
				
		lvlManager = GameManager.instance.GetLevelManager();

		GetComponent<TrailRenderer>().time = time;
		GetComponent<Rigidbody>().velocity = initialVelocity;
	}
	
	void FixedUpdate()
	{
		TrajectoryFrame();
	
		// Time.deltaTime read inside FixedUpdate is the fixed step. The bullet is removed after
		// its lifetime or once penetration is spent.
		time -= Time.deltaTime;
		
		if(time < 0 || penetration <= 0)
			Destroy(gameObject);
	}
	
	

	protected void TrajectoryFrame()
	{
		Vector3 currentVelocity = GetComponent<Rigidbody>().velocity;
		Vector3 gravity = GetComponent<Rigidbody>().useGravity ? Physics.gravity : Vector3.zero;
		Vector3 currentPosition = GetComponent<Rigidbody>().position;
		// Predicts where the body will be after one fixed step (p + v·dt + ½g·dt²), so the ray
		// covers exactly the distance the rigidbody is about to travel.
		Vector3 nextPosition = currentPosition + (currentVelocity * Time.fixedDeltaTime) + ((0.5f * gravity) * Time.fixedDeltaTime * Time.fixedDeltaTime);
		
		HumanBodyBones[] bones = new HumanBodyBones[] {
			HumanBodyBones.Spine,
			HumanBodyBones.LeftUpperArm, HumanBodyBones.RightUpperArm,
			HumanBodyBones.Head
		};

		RaycastHit[] hits = RayPrediction(currentPosition, nextPosition);
		
		// The step stops at the collider that uses up the penetration.
		for(int i = 0; i < hits.Length && penetration > 0; i++)
		{
			if(!hits[i].collider.isTrigger)
			{
				HitSurface hit = hits[i].collider.GetComponent<HitSurface>();	
				
				// An explosion happens at every counted hit, whether or not the collider has a
				// HitSurface.
				if(explosive)
				{
					FPSController player = lvlManager.GetPlayerFPSController();
					Vector3 force2 = player.transform.position - hits[i].point;
						
					float dist = force2.magnitude;
					if(dist < explosionRange)
					{
						// Damage scale is the inverse of distance, clamped to [1, explosionRange].
						// At 0.5 units the scale is 1/1 = 1. At 3 units with range 5 it is 1/3.
						// The player takes half of the scaled damage.
						dist = 1 / Mathf.Clamp(dist, 1, explosionRange);
						player.OnDamage(force2, dist * damage * 0.5f);
					}
					
					AIController[] enemies = lvlManager.GetCharactersInArea(hits[i].point, explosionRange);
					
					foreach(AIController enemy in enemies)
					{
						BodyController body = enemy.GetComponent<BodyController>();
						if(body)
						{	
							// Integer Random.Range excludes the upper bound, so any of the four
							// bones is picked.
							HumanBodyBones bone = bones[Random.Range(0, bones.Length)];
							
							Transform point = body.GetBone(bone);				
					
							force2 = point.position - hits[i].point;
							
							dist = 1 / Mathf.Clamp(force2.magnitude, 1, explosionRange);

							Vector3 force3 = (force2.normalized * force) * dist;
					
							body.Damage(point, dist * damage, force3.magnitude, fire, damageType);
							// Fire rounds add two extra 1-damage fire hits on the same bone.
							if(fire)
							{
								body.Damage(point, 1, 1, fire, damageType);
								body.Damage(point, 1, 1, fire, damageType);
							}
							
							point.GetComponent<Rigidbody>().AddForce(force3, ForceMode.Impulse);
						}
						else
						{
							force2 = enemy.transform.position - hits[i].point;
							dist = 1 / Mathf.Clamp(force2.magnitude, 1, explosionRange);
							enemy.GetComponent<HitFat>().HitMelee(transform.position, force2.normalized, dist * damage);
						}
					}
					
					Fishman fishman = hits[i].collider.GetComponent<Fishman>();
					if(fishman)
					{
						fishman.RPGToMe();
					}
						
					GenerateParticles(hits[i]);
				}
				else if(hit)
				{
					// Falloff drops linearly with distance travelled, and anything under 1 unit
					// counts as 1. With maxDistance 100 and 30 units flown, falloff is 1 − 30/100
					// = 0.7, which scales both force and damage.
					float falloff = 1 - Mathf.Max(1, Vector3.Distance(transform.position, initialPosition)) / maxDistance;			
					bool dead = hit.Hit(hits[i], transform.forward * falloff * force, 
					                     falloff * damage, fire, damageType);
					if(dead)
						CheckAchievements();
				}
				else
				{
					GenerateParticles(hits[i]);
				}
			
				// Only non-trigger colliders reach this step, so triggers never use up
				// penetration.
				penetration -= 1;
			}
		}
	}

	/// <summary>
	/// Counts the kills made by this one bullet. For a DRS50, a second kill unlocks one achievement
	/// and a fourth unlocks the other.
	/// </summary>
	protected void CheckAchievements()
	{
		kills++;

		if(parent && parent.weaponType == Weapon.WpnType.DRS50)
		{
			if(kills > 1)
				GameManager.instance.achievementsManager.SniperElite();
			if(kills > 3)
				GameManager.instance.achievementsManager.LegendarySniper();
		}
	}

	protected void GenerateParticles(RaycastHit hit)
	{
		if(defaultParticle)
		{
			GameObject particle = (GameObject) Instantiate(defaultParticle, 
			                                               hit.point + (hit.normal * 0.2f),
			                                               Quaternion.LookRotation(hit.normal));
			Destroy(particle, 2);
		}

		if(defaultDecal)
		{
			GameObject decal = (GameObject) Instantiate(defaultDecal, 
			                             hit.point,
			                             Quaternion.LookRotation(hit.normal));


			// The decal is parented to the struck collider so it follows moving objects, and it is
			// removed after 10 seconds.
			decal.transform.parent = hit.collider.transform;
			Destroy(decal, 10);
		}
	}

	
	/// <summary>
	/// Casts one straight ray over the full reach from the launch point and collects the
	/// HitSurfaces of non-trigger colliders along it.
	/// </summary>
	protected List<HitSurface> LaserTrajectory()
	{
		List<HitSurface> targets = new List<HitSurface>();
		Vector3 nextPosition = initialPosition + initialVelocity.normalized * maxDistance;
		
		RaycastHit[] hits = RayPrediction(initialPosition, nextPosition);
		
		for(int i = 0; i < hits.Length; i++)
		{
			if(!hits[i].collider.isTrigger)
			{
				HitSurface target = hits[i].collider.gameObject.GetComponent<HitSurface>();
				if(target)
					targets.Add(target);
			}
		}
		
		return targets;
	}
	
	/// <summary>
	/// Steps a gravity arc in fixed-time slices until it is maxDistance from the start, collecting
	/// the HitSurfaces hit in each slice. Unlike TrajectoryFrame, it always applies gravity and
	/// does not skip triggers.
	/// </summary>
	protected List<HitSurface> PredictionTrajectory()
	{
		List<HitSurface> targets = new List<HitSurface>();
		Vector3 currentPosition = initialPosition;
		Vector3 nextPosition = initialPosition;
		Vector3 currentForce = initialVelocity;
		
		float currentDistance = Vector3.Distance(initialPosition, currentPosition);
		
		while(currentDistance < maxDistance)
		{
			nextPosition += (currentForce * Time.fixedDeltaTime) + ((0.5f * Physics.gravity) * Time.fixedDeltaTime * Time.fixedDeltaTime);
			currentForce += Physics.gravity * Time.fixedDeltaTime;
			
			RaycastHit[] hits = RayPrediction(currentPosition, nextPosition);
			
			for(int i = 0; i < hits.Length; i++)
			{
				HitSurface target = hits[i].collider.gameObject.GetComponent<HitSurface>();
				if(target)
					targets.Add(target);
			}
			
			currentPosition = nextPosition;
			currentDistance = Vector3.Distance(initialPosition, currentPosition);
				
		}
		
		return targets;
	}

	/// <summary>
	/// Casts one ray covering the segment between two points, filtered by layerMask.
	/// </summary>
	protected RaycastHit[] RayPrediction(Vector3 currentPos, Vector3 nextPos)
	{
		Vector3 dif = nextPos - currentPos;
		return Physics.RaycastAll(currentPos, dif.normalized, dif.magnitude, layerMask.value);
	}
	

}
