/*
 * Reports a goal to the manager whenever a collider whose name contains "Pelota" enters this
 * trigger.
 */
using UnityEngine;

public class Porteria : MonoBehaviour {
	
	// Reference
	public SoccerManager manager;
	
	void OnTriggerEnter (Collider other) {
		if(other.name.Contains("Pelota")) {
			manager.Goal();
		}
	}
}
