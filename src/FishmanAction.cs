/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class FishmanAction : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
