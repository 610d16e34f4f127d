/*
 * Keeps exactly one screen from screens active, swaps screens on request, and remembers the screen
 * left so Back can return to it. Start opens the screen whose index GameManager.menuScene holds. A
 * loading overlay can be shown with a chosen picture index, which RandomSprite reads back through
 * GetLoadingScreen. A cloud save runs whenever the menu is enabled, and also on a transition when
 * asked.
 */
using UnityEngine;
using System.Collections;

public class MenuManager : MonoBehaviour {

	protected GameObject actual;
	protected GameObject last;
	protected GameObject next;

	public GameObject loading;
	public GameObject[] screens;
	public GameObject tips;

	protected AudioSource audioSource;

	[HideInInspector]
	public ShowAccounts accounts;

	/// <summary>
	/// A value of -1 means no fixed loading picture, so GetLoadingScreen picks one at random.
	/// </summary>
	protected int loadingScreen = -1;

	protected void Start() {
		actual = screens[GameManager.instance.menuScene];
		// A menu opened on another screen (back from a level) goes Back to the main screen.
		last = screens[0];
		// Resetting it means the next menu load opens on screen 0 unless menuScene is set again
		// first.
		GameManager.instance.menuScene = 0;
		RescaleMenu();
		foreach(var screen in screens) {
			screen.SetActive(screen == actual);
		}
		audioSource = GetComponent<AudioSource>();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	void OnEnable() {
		GameManager.instance.DirectCloudSave();
	}

	public BoxCollider2D[] GetColliders() {
		return actual.GetComponentsInChildren<BoxCollider2D>();
	}
	
	// Update is called once per frame
	protected void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			// While an accounts panel is assigned, Escape closes that panel rather than quitting,
			// and quitting happens only from screen 0.
			if(accounts) {
				accounts.Hide();
			}
			else if(actual == screens[0]) {
				Application.Quit();
			}
		}
	}

	protected void RescaleMenu() {
		float AspectRatio = 1.6666666f;
		float CurrentAspectRatio = (float)Screen.width / (float)Screen.height;
		// For example, a 1920x1080 screen gives 1.777 / 1.6666666 ≈ 1.067, so the menu is
		// stretched horizontally by about 7%.
		float ScaleAux = CurrentAspectRatio / AspectRatio;
		transform.localScale = new Vector3(ScaleAux, 1f, 1f);
	}

	public void Transition(GameObject next, bool save = false) {
		this.next = next;
		// A coroutine started by name runs up to its first yield at once, so the screen swap is
		// finished before this method returns.
		StartCoroutine("ITransition");
		if(save) {
			GameManager.instance.DirectCloudSave();
		}
	}

	public void Loading(int s = -1) {
		loadingScreen = s;
		actual.SetActive(false);
		loading.SetActive(true);
	}

	public void OnlyLoading(int s = -1) {
		loadingScreen = s;
		loading.SetActive(true);
	}

	public int GetLoadingScreen(int max) {
		// For example, after Loading(2) this returns 2. After Loading() it returns a random value
		// from 0 to max - 1.
		return loadingScreen >= 0 ? loadingScreen : Random.Range(0, max);
	}

	public void Back(bool save = false) {
		Transition(last, save);
	}

	public void PlaySound(AudioClip sound) {
		if(sound) {
			audioSource.PlayOneShot(sound, GameManager.instance.GetVolume(1f));
		}
	}

	protected IEnumerator ITransition() {
		// Because the screen being left becomes last, calling Back twice in a row toggles between
		// the same two screens.
		last = actual;
		actual.SetActive(false);
		next.SetActive(true);
		actual = next;
		next = null;

		yield return new WaitForEndOfFrame();
	}


}
