/*
 * Moves the object backward along its own forward axis at 5 units/s and destroys it past world z
 * -15.
 */
using UnityEngine;

public class MoverRunner : MonoBehaviour {

	void Update () {
		transform.position = transform.position - transform.forward*Time.deltaTime*5.0f;

		if(transform.position.z < -15.0f) {
			Destroy(gameObject);
		}
	}
}
