/*
 * Rotates a light's X angle down from 180 at speed degrees per second, then waits one second and
 * asks the game manager to load level 1.
 */
using UnityEngine;
using System.Collections;

public class CambioNivel : MonoBehaviour {
	
	public Transform light;
	
	protected bool load;
	
	public float speed = 25;
	
	protected float xAngle = 180;
	void Update () {
		
		if(load) return;
		
		xAngle -= Time.deltaTime * speed;
		if (xAngle < 0) {
			StartCoroutine("LoadLevel");
		} else {
			light.rotation = Quaternion.Euler(xAngle, 0, 0);
		}
	}
	
	
	protected IEnumerator LoadLevel () {
		load = true;
		yield return new WaitForSeconds(1);
		
		GameManager.instance.LoadLevel(1);
	}
	
}
