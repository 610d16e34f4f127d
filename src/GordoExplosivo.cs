/*
 * Hides its mesh and collider when new explosion children appear, then destroys them after four
 * seconds and restores both.
 */
using UnityEngine;
using System.Collections.Generic;
public class GordoExplosivo : MonoBehaviour {
	
	public Renderer mesh;
	
	private float timer;
	
	private List<GameObject> toDestroy = new List<GameObject>();
	
	void Update () {
		
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach (Transform t in children) {
			if (t.name.Contains("ZombieGordoExplosion") && !toDestroy.Contains(t.gameObject)) {
				toDestroy.Add(t.gameObject);
				
				GetComponent<Collider>().enabled = false;
				
				// Each newly found explosion restarts the four-second countdown.
				timer = 4;
				
			}
		}
		
		timer -= Time.deltaTime;
		
		if (timer < 3.9f) {
			
			mesh.enabled = false;
			
		}
		
		// Once the timer is negative this runs every frame, re-enabling the mesh right after the
		// check above hid it.
		if (timer < 0) {
			
			for (int i = toDestroy.Count - 1; i >= 0; i--) {
				Destroy (toDestroy[i]);
			}
			
			toDestroy.Clear();
			
			mesh.enabled = true;
			
			GetComponent<Collider>().enabled = true;
		}
		
	}
	
}
