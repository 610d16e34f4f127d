/*
 * Replaces the level's whole navigation layer set for survivors, zombies or both with the
 * configured NavLayers when the trigger fires.
 */
using UnityEngine;

public class NavLayerAction : TriggerAction {
	public enum CharType {
		Zombie,
		Survivor,
		Both
	}

	public CharType type;
	public LevelManager.NavLayers navLayers;

	protected LevelManager manager;
	
	void Start() {
		manager = GameManager.instance.GetLevelManager();
	}

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		switch (type) {
		case CharType.Survivor:
			manager.SetSurvivorLayers(navLayers);
			break;
		case CharType.Zombie:
			manager.SetZombieLayers(navLayers);
			break;
		// Both takes the default branch and gives survivors and zombies the same layers.
		default:
			manager.SetSurvivorLayers(navLayers);
			manager.SetZombieLayers(navLayers);
			break;
		}
	}
}
