/*
 * Clicking this object asks the game manager to save the game.
 */
using UnityEngine;

public class GRabar : MonoBehaviour {
	
	void OnMouseDown () {
		GameManager.instance.SaveGame();
	}
	
}
