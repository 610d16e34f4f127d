/*
 * Moves and rotates the collider's root to the point, but only when that root is tagged Player.
 */
using UnityEngine;

public class TeleportAction : TriggerAction {
	public Transform point;
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Transform t = other.transform.root;
		if (t.tag == "Player") {
			t.position = point.position;
			t.rotation = point.rotation;
		}
	}
}
