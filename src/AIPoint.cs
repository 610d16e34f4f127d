/*
 * Marks a scene point: Awake applies autoTag if set and appends the position to the name, and the
 * editor draws a colored sphere.
 */
using UnityEngine;

public class AIPoint : MonoBehaviour {
	public string autoTag = string.Empty;
	public float radius = 0.25f;
	public Color color;
	void Awake() {
		if(autoTag != string.Empty)
			tag = autoTag;
		name += ": " + transform.position.ToString();
	}
	void OnDrawGizmos() {
		Gizmos.color = color;
		Gizmos.DrawSphere(transform.position, radius);
	}
}
