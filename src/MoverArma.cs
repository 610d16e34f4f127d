/*
 * Makes a weapon aim toward the mouse: Start creates a pivot at a fixed screen point a short depth
 * in front of the main camera and parents the weapon to it, and Update eases the weapon onto the
 * pivot while slerping the pivot to face the cursor.
 */
using UnityEngine;

public class MoverArma : MonoBehaviour {
	
	public Transform arma;
	
	public bool inverso;
	
	private float xAngle, yAngle;
	
	private Vector3 lastPos;
	private Quaternion initial;
	
	private GameObject rotateObject;
	
	private Vector3 rotatePoint;
	
	void Start () {
		lastPos = Input.mousePosition;
		initial = transform.rotation;
		
		float y = Camera.main.pixelHeight * 0.25f;
		// The pivot sits at the lower-left quarter when inverso is set, otherwise at the
		// lower-right quarter.
		float x = Camera.main.pixelWidth * (inverso? 0.25f : 0.75f);
		float depth = 0.15f;
		rotatePoint = Camera.main.ScreenToWorldPoint(new Vector3(x, y, depth));
		
		rotateObject = new GameObject();
		rotateObject.transform.position = rotatePoint;
		
		arma.parent = rotateObject.transform;
	}
	
	void OnDrawGizmos () {
		Gizmos.DrawSphere(rotatePoint, 0.1f);
	}
	
	void Update () {
		
		arma.transform.localPosition = Vector3.Lerp(arma.transform.localPosition, Vector3.zero, Time.deltaTime * 2);
		
		
		Vector3 mp = Input.mousePosition;
		mp.z = 1;
		
		
		// Only the non-inverso weapon clamps the cursor to the right half of the screen.
		if (!inverso && mp.x < Camera.main.pixelWidth * 0.5f)
			mp.x = Camera.main.pixelWidth * 0.5f;
		
		Vector3 dir = (Camera.main.ScreenToWorldPoint (mp) - rotatePoint);
		
		Debug.DrawRay(rotatePoint, dir, Color.red);
		
		rotateObject.transform.rotation = Quaternion.Slerp(rotateObject.transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 2);
		
	}
}
