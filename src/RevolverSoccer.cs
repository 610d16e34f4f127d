/*
 * Component with empty Start and Update methods; it has no behaviour.
 */
using UnityEngine;

public class RevolverSoccer : MonoBehaviour {
	
	void Start () {
		
	}

	void Update () {

	}
}
