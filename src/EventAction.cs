using UnityEngine;

public class EventAction : TriggerAction {
	public string gameEvent = string.Empty;
	public string message = string.Empty;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		// Hands the event, with its message, to the level's missions and event-gated triggers.
		GameManager.instance.GetLevelManager().RegisterGameEvent(gameEvent, message);
	}
}
