using UnityEngine;
using System.Collections;

public class Replay : MonoBehaviour {

	public GameObject loading;

	public AudioSource audioSource;
	public AudioClip audioClip;

	public GameObject[] others;

	protected bool activated = false;
	
	void OnMouseDown() {
		// activated is set on the first tap, so a second tap starts no other coroutine.
		if(!activated) {
			activated = true;
			audioSource.PlayOneShot(audioClip, GameManager.instance.GetVolume(1f));
			StartCoroutine("LoadLevel");
		}
	}

	protected IEnumerator LoadLevel() {
		// Multiplying by timeScale cancels out slow motion, so the waits last about 0.5 s and 1 s
		// of real time, which assumes timeScale is above zero.
		yield return new WaitForSeconds(0.5f * Time.timeScale);
		GetComponent<SpriteRenderer>().enabled = false;
		loading.SetActive(true);
		foreach(var go in others) {
			go.SetActive(false);
		}
		yield return new WaitForSeconds(1f * Time.timeScale);
		GameManager.instance.Replay();
	}

}
