/*
 * Reports the live offset of a reference transform from this object, as a position difference and
 * a rotation built from subtracted Euler angles; Start records the same offset once.
 */
using UnityEngine;

public class AnimationCommander : MonoBehaviour {
	
	
	public Transform reference;			// Objeto que posee la animación

	protected Vector3 initialPosition;	
	protected Quaternion initialRotation;
	
	
	
	void Start () {
		initialPosition = reference.position - transform.position;
		initialRotation = Quaternion.Euler(reference.rotation.eulerAngles - transform.rotation.eulerAngles);
	}
	
	public Vector3 GetMovement () {
		return reference.position - transform.position;
	}
	
	public Quaternion GetRotation () {
		return Quaternion.Euler(reference.rotation.eulerAngles - transform.rotation.eulerAngles);
	}
	
}
