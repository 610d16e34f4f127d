/*
 * Asks the Waves manager given in Init to show the trader whenever the trigger fires.
 */
using UnityEngine;

public class TraderAction : TriggerAction {
	protected Waves manager;
	
	public void Init(Waves manager){
		this.manager = manager;
	}
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		manager.ShowTrader();
	}
}
