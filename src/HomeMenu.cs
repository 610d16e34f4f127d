/// <summary>
/// The old home menu's screens. GAME is the menu scene (1), which takes no loadout; every level,
/// wave and mode scene comes after it.
/// </summary>
public class HomeMenu {
	public enum Pantalla {
		GAME = 1
	}
}
