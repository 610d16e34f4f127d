/*
 * Plays, stops, toggles or deletes the assigned Factory when the trigger fires.
 */
using UnityEngine;

public class FactoryAction : TriggerAction {
	public enum FactoryState {
		Play,
		Stop,
		Switch,
		Delete,
	}
	public FactoryState action;
	public Factory factory;

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		switch(action) {
		case FactoryState.Play:
			factory.Play();
			break;
		case FactoryState.Stop:
			factory.Stop();
			break;
		case FactoryState.Delete:
			factory.Delete();
			break;
		case FactoryState.Switch:
			// Switch reads the factory's started state and calls the opposite of Stop or Play.
			if(factory.isStarted()) {
				factory.Stop();
			}
			else {
				factory.Play();
			}
			break;
		}
	}
}
