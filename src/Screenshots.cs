/*
 * Pressing K saves a double-resolution screenshot, named with a running counter, the scene name
 * and the doubled screen size.
 */
using UnityEngine;

public class Screenshots : MonoBehaviour {

	protected int number = 0;

	void LateUpdate() {
		takeHiResShot |= Input.GetKeyDown("k");
		if (takeHiResShot) {
			string name = "Screens/Pic" + number + "_" + Application.loadedLevelName + "_" + (Screen.width * 2f) + "x" + (Screen.height * 2f) + ".png";
			Application.CaptureScreenshot(name, 2);
			number++;
			takeHiResShot = false;
		}
	}
	
	bool takeHiResShot = false;
	
}
