/*
 * Logs a fixed message each time this object is clicked.
 */
using UnityEngine;

public class PruebaTouch : MonoBehaviour {
	
	void OnMouseDown () {
		
		Debug.Log("YE TOUCH");
	}
	
}
