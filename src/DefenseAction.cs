/*
 * Forwards each trigger firing to the Defense given in Init, so Init must run before the trigger
 * first fires.
 */
using UnityEngine;

public class DefenseAction : TriggerAction {
	protected Defense manager;

	public void Init(Defense manager){
		this.manager = manager;
	}

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		manager.Go();
	}
}
