using UnityEngine;

public class ResetTriggerAction : TriggerAction {

	protected override void Action(Collider other, Trigger.TriggerType ttt) {
		// Clears the entry and exit lists so each visitor can fire the trigger again.
		GetComponent<Trigger>().ResetVisitors();
	}
}
