/*
 * Each release of the A key toggles the Animator's Ragdoll boolean.
 */
using UnityEngine;

public class RagdollPruebas : MonoBehaviour {

	private bool ragdoll;
	
	void Update () {
		
		if (Input.GetKeyUp(KeyCode.A)) {
			ragdoll = !ragdoll;
			GetComponent<Animator>().SetBool("Ragdoll", ragdoll);
		}
		
	}
}
