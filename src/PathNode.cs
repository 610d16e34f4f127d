/*
 * Holds a rotate flag and a wait time for a node, with no behaviour of its own.
 */
using UnityEngine;

public class PathNode : MonoBehaviour {

	public bool rotate;
	public float waitTime;
}
