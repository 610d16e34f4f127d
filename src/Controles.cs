/*
 * Draws debug IMGUI controls: a bullet-time button, a slider setting the player's look sensitivity
 * between 5 and 30, and a button labelled with the current scene that switches scenes.
 */
using UnityEngine;

public class Controles : MonoBehaviour {
	
	private FPSController player;
	
	private bool shotgun;
	
	void Start () {
		// Takes the first FPSController found; OnGUI assumes one exists.
		player = FindObjectOfType<FPSController>();
	}
	
	void OnGUI () {
		
		if (GUI.Button(new Rect(Screen.width * 0.01f, Screen.height * 0.2f, Screen.width * 0.1f, Screen.height * 0.1f), "BulletTime")) {
			GameManager.instance.timeManager.BulletTime(0.2f, 8, 2, 1);
		}
		
		Rect r = new Rect(Screen.width * 0.01f, Screen.height * 0.35f, Screen.width * 0.1f, Screen.height * 0.1f);
		player.lookSens = GUI.HorizontalSlider(r, player.lookSens, 5, 30);
		
		if (GUI.Button(new Rect(Screen.width * 0.01f, Screen.height * 0.425f, Screen.width * 0.1f, Screen.height * 0.05f), Application.loadedLevelName)) {
			// An even scene goes to 1 and an odd one to 0.
			Application.LoadLevel((Application.loadedLevel + 1) % 2);
		}
	}
}
