/*
 * Returns to scene 1 on a click or Escape after showing the loading object and letting the touch
 * sound play. scene is clamped to 0–12 and stored as GameManager.menuScene first.
 */
using UnityEngine;
using System.Collections;

public class BackToMenu : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip touchSound;
	public GameObject loading;

	protected bool touched;
	public int scene = -1;

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
			StartCoroutine("Exit");
	}

    private void OnMouseDown()
    {
    	StartCoroutine("Exit");
	}

	protected IEnumerator Exit()
	{
		// touched makes every later click or key press start nothing after the first.
		if (!touched)
		{
			touched = true;
			loading.SetActive(true);
			audioSource.PlayOneShot(touchSound, GameManager.instance.GetVolume());
			// WaitForSeconds counts scaled time, so the wait is scaled by timeScale: at timeScale
			// 0.5 a 2 s clip waits 1 scaled second.
			yield return new WaitForSeconds(touchSound.length * Time.timeScale);
			scene = Mathf.Clamp(scene, 0, 12);
			GameManager.instance.menuScene = scene;
			GameManager.instance.LoadLevel(1);
		}
	}
}
