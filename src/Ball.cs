/*
 * Launches a ball, predicts where it will land, and in fire mode hits zombies it is about to
 * reach. Init must run first: it caches the Rigidbody and the start state that
 * PredictionTrajectory reads, and FixedUpdate waits on the same Rigidbody. Both predictions step
 * positions over one fixed timestep under gravity and ask RayPrediction for the first hit along
 * each step.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	// Particle
	public GameObject fireParticle;
	
	// Trails
	public GameObject normalTrail;
	public GameObject fireTrail;
	
	// Physics
	protected Rigidbody rigidBody;

	// Trajectory
	protected Vector3 initialPosition;
	protected Vector3 initialVelocity;

	// Fire
	protected bool fireMode;

	/// <summary>
	/// Returns the predicted landing point, or Vector3.zero when nothing on the Default layer lies
	/// within 1000 units of the start.
	/// </summary>
	public Vector3 Init(Vector3 velocity, bool fm = false) {

		// Get physics
		rigidBody = GetComponent<Rigidbody>();

		// Add force
		rigidBody.velocity = velocity;

		// Save initial state
		initialPosition = rigidBody.position;
		initialVelocity = rigidBody.velocity;

		// Activar modo de fuego
		if(fm) {
			FireMode();
		}

		return PredictionTrajectory();
	}

	protected void FireMode() {
		fireMode = true;
		fireParticle.SetActive(true);
		fireTrail.SetActive(true);
		normalTrail.SetActive(false);
	}

	void FixedUpdate() {
		// Check collisions with zombies in fire mode
		if(fireMode && rigidBody) {
			Vector3 p1 = rigidBody.position;
			// Position after one fixed step under constant gravity, p + v·dt + ½·g·dt²; with dt
			// 0.02 and 20 units/s forward that is about 0.4 ahead, and the factor 5 below
			// stretches the ray to 2 units.
			Vector3 p2 = p1 + rigidBody.velocity*Time.fixedDeltaTime + 0.5f*Physics.gravity*Time.fixedDeltaTime*Time.fixedDeltaTime;

			RaycastHit hit = RayPrediction(p1, p2, 1 << LayerMask.NameToLayer("Zombie"), 5.0f); //Layer: Zombies
			if(hit.collider) {
				HitBody hitBody = hit.collider.GetComponent<HitBody>();
				if(hitBody) {
					hitBody.Hit(hit, rigidBody.velocity, 100.0f, true, LevelManager.DamageType.None);
				}
			}
		}
	}

	void OnCollisionEnter(Collision collision) {
		// Check if it is a zombie
		HitBody hitBody = collision.collider.GetComponent<HitBody>();
		if(hitBody) {
			hitBody.HitMelee(collision.contacts[0].point, rigidBody.velocity, rigidBody.velocity.magnitude);
			if(fireMode) {
				((ZombieController)hitBody.controller).SetFire(true);
			}
		}
	}
	
	// Predict trajectory
	protected Vector3 PredictionTrajectory() {
		Vector3 p1 = initialPosition;
		Vector3 p2 = initialPosition;
		Vector3 vel = initialVelocity;

		float dist = Vector3.Distance(initialPosition, p1);
		// dist starts at 0 because p1 begins at the start point, so at least one step is always
		// tested.
		while(dist < 1000.0f) {
			p2 += vel*Time.fixedDeltaTime + 0.5f*Physics.gravity*Time.fixedDeltaTime*Time.fixedDeltaTime;
			vel += Physics.gravity*Time.fixedDeltaTime;

			RaycastHit hit = RayPrediction(p1, p2, 1 << LayerMask.NameToLayer("Default")); // Layer: Environment
			if(hit.collider) {
				// Makes the predicted collider a trigger, so it no longer physically stops
				// rigidbodies, this ball included.
				hit.collider.isTrigger = true;
				return hit.point;
			}

			p1 = p2;
			dist = Vector3.Distance(initialPosition, p1);
		}

		return Vector3.zero;
	}

	// Detectar colisiones
	protected RaycastHit RayPrediction(Vector3 currentPos, Vector3 nextPos, LayerMask mask, float mag = 1.0f) {
		
		Vector3 dif = nextPos-currentPos;
		RaycastHit hit;
		// On a miss the returned hit keeps its default value with a null collider, which is what
		// callers test; mag scales the ray length past the segment.
		Physics.Raycast(currentPos, dif.normalized, out hit, dif.magnitude*mag, mask);
		return hit;
	}
}
