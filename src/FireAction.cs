/*
 * Sets a ZombieController on the collider's root on fire with a chance of 1 in dice; the default
 * of 20 gives 5%.
 */
using UnityEngine;

public class FireAction : TriggerAction {
	public int dice = 20;
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		Transform t = other.transform.root ? other.transform.root : other.transform;
		ZombieController zc = t.GetComponent<ZombieController>();
		if (zc && Random.Range(0,dice) == 0) {
			zc.SetFire(true);
		}
	}
}
