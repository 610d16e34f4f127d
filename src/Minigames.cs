using UnityEngine;

/// <summary>
/// Minigames
/// </summary>
public class Minigames : MonoBehaviour {

	/// <summary>
	/// target
	/// </summary>
	protected PlayMinigame target;

	/// <summary>
	/// Request the specified mini
	/// </summary>
	public void Request(PlayMinigame minigame) {
		target = minigame;
	}

	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play() {
		// Request must be called first, because target is null until then.
		target.PlayMiniGame();
	}
}
