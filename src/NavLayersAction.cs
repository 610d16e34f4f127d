/*
 * Edits the level's current navigation layers for survivors, zombies or both, changing only the
 * layers that the LayerPair marks Enable or Disable. Action reads the current set from
 * LevelManager, passes it through SetLayers and writes the result back. Layers marked None
 * therefore keep whatever earlier triggers set. Start must have fetched the LevelManager before
 * the first firing.
 */
using UnityEngine;

public class NavLayersAction : TriggerAction {
	public enum CharType {
		Zombie,
		Survivor,
		Both
	}

	[System.Serializable]
	public class LayerPair {
		public enum LayerPairType {
			None,
			Enable,
			Disable
		}
		public LayerPairType normal;
		public LayerPairType notWalkable;
		public LayerPairType jump;
		public LayerPairType puerta0, puerta1, puerta2, puerta3, puerta4, puerta5, puerta6, puerta7, puerta8, puerta9;
	}

	public CharType type;
	public LayerPair layers;
	
	protected LevelManager manager;
	
	void Start() {
		manager = GameManager.instance.GetLevelManager();
	}
	
	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		LevelManager.NavLayers navLayers = null;
		switch (type) {
		case CharType.Survivor:
			// Starts from the current survivor layers so that entries marked None keep their
			// values.
			navLayers = SetLayers(manager.GetRawSurvivorLayers());
			manager.SetSurvivorLayers(navLayers);
			break;
		case CharType.Zombie:
			navLayers = SetLayers(manager.GetRawZombieLayers());
			manager.SetZombieLayers(navLayers);
			break;
		// Both edits the survivor and zombie sets separately, each starting from its own current
		// values.
		default:
			navLayers = SetLayers(manager.GetRawSurvivorLayers());
			manager.SetSurvivorLayers(navLayers);
			navLayers = SetLayers(manager.GetRawZombieLayers());
			manager.SetZombieLayers(navLayers);
			break;
		}
	}

	/// <summary>
	/// Changes the passed NavLayers in place and returns the same object. For example, normal set
	/// to None keeps the current value, Disable writes false and Enable writes true; the puerta
	/// entries follow the same rule.
	/// </summary>
	protected LevelManager.NavLayers SetLayers(LevelManager.NavLayers navLayers) {
		navLayers.normal = layers.normal == LayerPair.LayerPairType.None ? navLayers.normal : layers.normal == LayerPair.LayerPairType.Enable;
		navLayers.notWalkable = layers.notWalkable == LayerPair.LayerPairType.None ? navLayers.notWalkable : layers.notWalkable == LayerPair.LayerPairType.Enable;
		navLayers.jump = layers.jump == LayerPair.LayerPairType.None ? navLayers.jump : layers.jump == LayerPair.LayerPairType.Enable;
		navLayers.puerta0 = layers.puerta0 == LayerPair.LayerPairType.None ? navLayers.puerta0 : layers.puerta0 == LayerPair.LayerPairType.Enable;
		navLayers.puerta1 = layers.puerta1 == LayerPair.LayerPairType.None ? navLayers.puerta1 : layers.puerta1 == LayerPair.LayerPairType.Enable;
		navLayers.puerta2 = layers.puerta2 == LayerPair.LayerPairType.None ? navLayers.puerta2 : layers.puerta2 == LayerPair.LayerPairType.Enable;
		navLayers.puerta3 = layers.puerta3 == LayerPair.LayerPairType.None ? navLayers.puerta3 : layers.puerta3 == LayerPair.LayerPairType.Enable;
		navLayers.puerta4 = layers.puerta4 == LayerPair.LayerPairType.None ? navLayers.puerta4 : layers.puerta4 == LayerPair.LayerPairType.Enable;
		navLayers.puerta5 = layers.puerta5 == LayerPair.LayerPairType.None ? navLayers.puerta5 : layers.puerta5 == LayerPair.LayerPairType.Enable;
		navLayers.puerta6 = layers.puerta6 == LayerPair.LayerPairType.None ? navLayers.puerta6 : layers.puerta6 == LayerPair.LayerPairType.Enable;
		navLayers.puerta7 = layers.puerta7 == LayerPair.LayerPairType.None ? navLayers.puerta7 : layers.puerta7 == LayerPair.LayerPairType.Enable;
		navLayers.puerta8 = layers.puerta8 == LayerPair.LayerPairType.None ? navLayers.puerta8 : layers.puerta8 == LayerPair.LayerPairType.Enable;
		navLayers.puerta9 = layers.puerta9 == LayerPair.LayerPairType.None ? navLayers.puerta9 : layers.puerta9 == LayerPair.LayerPairType.Enable;
		return navLayers;
	}
}
