/*
 * Drives a two-step exit flow: touching the button or pressing Escape shows a confirm panel with a
 * sound, and Exit or Cancel then closes it through short coroutines. Exit stores the target menu
 * scene, resets time scale, saves and loads level 1. The touched flag lets Escape toggle between
 * opening and cancelling the confirm panel.
 */
using UnityEngine;
using System.Collections;

public class ExitGameButton : ButtonArea {

	public AudioClip touchSound;
	public int scene;
	public GameObject confirm;
	public GameObject loading;

	protected bool touched = false;

	void Update(){
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(touched){
				Cancel();
			}else{
				Confirm();
			}
		}
	}

	protected override void ButtonAction(CombinedTouch touch, ButtonType action){
		Confirm();
	}

	protected void Confirm(){
		touched = true;
		// Looks for an AudioSource on the parent first, then the root; with neither, the confirm
		// panel still opens silently.
		AudioSource sound = transform.parent.GetComponent<AudioSource>();
		if(!sound){
			sound = transform.root.GetComponent<AudioSource>();
		}
		if(sound){
			sound.PlayOneShot(touchSound, GameManager.instance.GetVolume(1));
		}
		confirm.SetActive(true);
	}

	public void Exit(){
		StartCoroutine("IExit");
	}
	public void Cancel(){
		StartCoroutine("ICancel");
	}

	/// <summary>
	/// Started by name through StartCoroutine, so renaming this method needs the string changed
	/// too.
	/// </summary>
	protected IEnumerator IExit(){
		confirm.SetActive(false);
		loading.SetActive(true);
		// WaitForSeconds runs on scaled time, so multiplying by Time.timeScale keeps the real
		// delay near 0.407 s whenever the scale is above zero, e.g. at scale 0.5 it waits 0.2035
		// scaled seconds.
		yield return new WaitForSeconds(0.407f * Time.timeScale);
		confirm.SetActive(false);
		GameManager.instance.menuScene = scene;
		// Reset before loading so the next level does not inherit a slowed or paused time scale.
		Time.timeScale = 1;
		GameManager.instance.SaveGame();
		Application.LoadLevel(1);
	}

	protected IEnumerator ICancel(){
		// Cleared at once so a further Escape press reopens the panel rather than cancelling
		// again.
		touched = false;
		yield return new WaitForSeconds(0.305f * Time.timeScale);
		confirm.SetActive(false);
	}
}
