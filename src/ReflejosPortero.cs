/*
 * When a collider named with "Pelota" enters, picks a random point up to 1 unit off the target on
 * each axis and passes it to the manager's Portero with 0.15.
 */
using UnityEngine;

public class ReflejosPortero : MonoBehaviour {

	// Referencias
	public SoccerManager manager;
	public Transform target;
		
	void OnTriggerEnter (Collider other) {
		if(other.name.Contains("Pelota")) {
			Vector3 targetPosition = target.position + Vector3.forward*Random.Range(-1.0f, 1.0f) + Vector3.up*Random.Range(-1.0f, 1.0f) + Vector3.right*Random.Range(-1.0f, 1.0f);
			manager.Portero(targetPosition, 0.15f);
		}
	}
}
