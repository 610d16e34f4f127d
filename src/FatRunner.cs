/*
 * Obstacle that explodes once the player comes within 3 units or its life drops below zero. The
 * explosion also hits the player for 10 if still within 3 units. With the player's full health of
 * 2, that ends the run.
 */
using UnityEngine;

public class FatRunner : HitSurface {

	public GameObject explosion;
	public GameObject touchParticle;

	protected PlayerRunner player;

	public float life = 50.0f;

	protected bool exploded = false;

	void Start() {
		player = RunnerGame.instance.GetPlayer();
	}

	void Update () {
		if(Vector3.Distance(transform.position, player.transform.position) < 3.0f) {
			// Kablum!
			Explode();
		}
	}

	public override bool Hit(RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType) {
		base.Hit(hit, force, damage, fire, dmgType);
		
		life -= damage;

		// Strictly below zero: with 50 life, hits of 20 leave 30, then 10, then -10, so the third
		// hit explodes it, while exactly 50 damage leaves 0 and does not.
		if(life < 0.0f) {
			// Kablum!
			Explode();
		}

		// The base result is discarded; false is always returned.
		return false;
	}

	public void Explode() {
		// Hits and the proximity check can come again before the destroy takes effect.
		if(exploded) return;
		exploded = true;

		// Kaboom
		GameObject particle = (GameObject)Instantiate(explosion, transform.position + Vector3.up, Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up));
		Destroy(particle, 5.0f);

		// Damage player
		if((transform.position-player.transform.position).magnitude < 3.0f) {
			player.Hit(10);
		}

		// Destroy
		Destroy(gameObject);
	}
}
