/*
 * On tap it passes the extra-life choice, saves, keeps the screen awake and shows loading with its
 * loadingScreen. It then loads its level, or the selected level when level is negative.
 */
using UnityEngine;

public class PlayLevelButton : Button {

	public int level = -1;
	public int loadingScreen = -1;

	protected override void OnMouseDown () {
		base.OnMouseDown ();
		ExtraLife extra = FindObjectOfType<ExtraLife>();
		GameManager.instance.ExtraLife(extra != null && extra.ok.enabled);
		GameManager.instance.SaveGame();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		manager.Loading(loadingScreen);
		if(level < 0) {
			GameManager.instance.LoadSelectedLevel();
		}
		else {
			GameManager.instance.LoadLevel(level);
		}
	}

}
