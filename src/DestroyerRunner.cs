/*
 * Applies 1000 damage at the hips bone to any body entering the trigger, and destroys any other
 * entering object after one second.
 */
using UnityEngine;

public class DestroyerRunner : MonoBehaviour {

	void OnTriggerEnter(Collider other) {

		// Cialo
		BodyController bc = other.GetComponentInParent<BodyController>();
		if(bc) {
			bc.Damage(bc.GetBone(HumanBodyBones.Hips), 1000.0f, 1.0f, false, LevelManager.DamageType.None);
		}
		else {
			Destroy(other.gameObject, 1.0f);
		}
	}
}
