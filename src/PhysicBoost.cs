/*
 * After delay seconds, gives the Rigidbody one impulse of size force toward the target's position
 * at that moment.
 */
using UnityEngine;
using System.Collections;

public class PhysicBoost : MonoBehaviour {

	public Transform target;

	public float force = 50.0f;
	public float delay = 1.0f;

	void Start() {
		// Started by name, so the coroutine must stay named Boost.
		StartCoroutine("Boost");
	}

	protected IEnumerator Boost() {
		yield return new WaitForSeconds(delay);

		Vector3 dir = target.position - transform.position;
		GetComponent<Rigidbody>().AddForce(dir.normalized*force, ForceMode.Impulse);
	}
}
