/*
 * Each frame copies another transform's local position and rotation onto this object.
 */
using UnityEngine;

public class AnimationFollower : MonoBehaviour {
	public Transform copy;
	
	void Update () {
		transform.localPosition = copy.localPosition;
		transform.localRotation = copy.localRotation;
	}
}
