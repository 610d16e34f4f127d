/*
 * Base class for trigger actions: StartAction waits delay seconds in a coroutine, then calls the
 * overridable Action, which does nothing here.
 */
using UnityEngine;
using System.Collections;

public class TriggerAction : MonoBehaviour {
	public string name;
	public float delay;

	public void StartAction(Collider other, Trigger.TriggerType triggerType) {
		StartCoroutine(DelayAction(other, triggerType));
	}

	protected IEnumerator DelayAction(Collider other, Trigger.TriggerType triggerType) {
		yield return new WaitForSeconds(delay);
		Action (other, triggerType);
	}

	protected virtual void Action(Collider other, Trigger.TriggerType triggerType) {}
}
