/*
 * Ragdolls the hit body and pushes the chosen bone with an impulse toward the nearest of the
 * points. It pushes along this trigger's forward when no point gives a direction.
 */
using UnityEngine;

public class RagdollAction : TriggerAction {
	public HumanBodyBones bone;
	public Transform[] points;
	public float force = 1;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		BodyController body = other.transform.GetComponentInParent<BodyController>();
		if (body) {
			body.Ragdoll(body.GetBone(bone), force);
			Vector3 dir = this.transform.forward;
			float dist = float.MaxValue;
			Vector3 p = Vector3.zero;
			foreach (Transform t in points) {
				float d = Vector3.Distance(other.transform.position, t.position);
				if (d < dist) {
					dist = d;
					p = t.position;
				}
			}
			// A nearest point at the world origin has zero magnitude, so it falls back to forward
			// just like an empty points array.
			if (p.magnitude > 0) {
				dir = (p - other.transform.position).normalized;
			}
			body.GetBone(bone).GetComponent<Rigidbody>().AddForce(dir * force, ForceMode.Impulse);
		}
	}
}
