using UnityEngine;

public class NavLayersAction : TriggerAction {
	public enum CharType {
		Zombie,
		Survivor,
		Both
	}

	[System.Serializable]
	public class LayerPair {
		/// <summary>
		/// None keeps the current value, Enable sets true, Disable sets false.
		/// </summary>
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
	
	protected override void Action(Collider other, Trigger.TriggerType ttt) {
		// Only fields whose LayerPairType is not None are changed; others keep their current
		// value.
		LevelManager.NavLayers navLayers = null;
		switch (type) {
		case CharType.Survivor:
			navLayers = SetLayers(manager.GetRawSurvivorLayers());
			manager.SetSurvivorLayers(navLayers);
			break;
		case CharType.Zombie:
			navLayers = SetLayers(manager.GetRawZombieLayers());
			manager.SetZombieLayers(navLayers);
			break;
		// Survivor and zombie layers are each read, edited and written back separately.
		default:
			navLayers = SetLayers(manager.GetRawSurvivorLayers());
			manager.SetSurvivorLayers(navLayers);
			navLayers = SetLayers(manager.GetRawZombieLayers());
			manager.SetZombieLayers(navLayers);
			break;
		}
	}

	protected LevelManager.NavLayers SetLayers(LevelManager.NavLayers navLayers) {
		// Cast to int compares with None, which is the first enum member and so 0.
		navLayers.normal = (int)layers.normal == 0 ? navLayers.normal : layers.normal == LayerPair.LayerPairType.Enable;
		navLayers.notWalkable = (int)layers.notWalkable == 0 ? navLayers.notWalkable : layers.notWalkable == LayerPair.LayerPairType.Enable;
		navLayers.jump = (int)layers.jump == 0 ? navLayers.jump : layers.jump == LayerPair.LayerPairType.Enable;
		navLayers.puerta0 = (int)layers.puerta0 == 0 ? navLayers.puerta0 : layers.puerta0 == LayerPair.LayerPairType.Enable;
		navLayers.puerta1 = (int)layers.puerta1 == 0 ? navLayers.puerta1 : layers.puerta1 == LayerPair.LayerPairType.Enable;
		navLayers.puerta2 = (int)layers.puerta2 == 0 ? navLayers.puerta2 : layers.puerta2 == LayerPair.LayerPairType.Enable;
		navLayers.puerta3 = (int)layers.puerta3 == 0 ? navLayers.puerta3 : layers.puerta3 == LayerPair.LayerPairType.Enable;
		navLayers.puerta4 = (int)layers.puerta4 == 0 ? navLayers.puerta4 : layers.puerta4 == LayerPair.LayerPairType.Enable;
		navLayers.puerta5 = (int)layers.puerta5 == 0 ? navLayers.puerta5 : layers.puerta5 == LayerPair.LayerPairType.Enable;
		navLayers.puerta6 = (int)layers.puerta6 == 0 ? navLayers.puerta6 : layers.puerta6 == LayerPair.LayerPairType.Enable;
		navLayers.puerta7 = (int)layers.puerta7 == 0 ? navLayers.puerta7 : layers.puerta7 == LayerPair.LayerPairType.Enable;
		navLayers.puerta8 = (int)layers.puerta8 == 0 ? navLayers.puerta8 : layers.puerta8 == LayerPair.LayerPairType.Enable;
		navLayers.puerta9 = (int)layers.puerta9 == 0 ? navLayers.puerta9 : layers.puerta9 == LayerPair.LayerPairType.Enable;
		return navLayers;
	}
}
