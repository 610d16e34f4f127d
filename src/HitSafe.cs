/*
 * Pickup that drifts away from the player and restores the player's health when hit, then vanishes
 * after two seconds.
 */
using UnityEngine;

public class HitSafe : HitSurface {
	
	public GameObject particleRender;

	public override bool Hit (RaycastHit hit, Vector3 force, float damage, bool fire, LevelManager.DamageType dmgType) {
		base.Hit (hit, force, damage, fire, dmgType);

		// Heal player
		FindObjectOfType<PlayerRunner>().Heal();

		// Destroy
		particleRender.SetActive(false);
		Destroy(gameObject, 2.0f);

		// Stop moving
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 move = Vector3.forward + (Vector3.up*Random.Range(-2.0f, 2.0f)) + (Vector3.right*Random.Range(-2.0f, 2.0f));

		// Quickly escape!
		transform.position = Vector3.Lerp(transform.position, transform.position-move, Time.deltaTime*5.0f);

		// Objects that drift past z -10 are removed.
		if(transform.position.z < -10.0f) {
			Destroy(gameObject);
		}
	}
}
