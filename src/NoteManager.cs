/*
 * Pages through the EffectManager texts among its children, showing one at a time through its
 * renderer. The two CycleNoteText buttons step forward (Next) and back (Back). Close resets a
 * reduced time scale to 1, plays the cycle sound and then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class NoteManager : MonoBehaviour {

	public AudioClip cycleSound;

	protected AudioSource audioSource;
	protected CycleNoteText[] buttons;
	protected EffectManager[] texts;
	protected int index;

	void OnEnable() {
		audioSource = GetComponent<AudioSource>();
		buttons = GetComponentsInChildren<CycleNoteText>();
		// Button 0 moves forward and is shown only while later pages exist. Button 1 moves back
		// and is shown only when index is above 0.
		buttons[0].Set(this, 0);
		buttons[1].Set(this, 1);
		texts = GetComponentsInChildren<EffectManager>();
		foreach(var t in texts) {
			t.GetComponent<Renderer>().enabled = false;
		}
		index = 0;
		texts[index].GetComponent<Renderer>().enabled = true;
		SetButton(0, texts.Length > 1);
		SetButton(1, false);
	}

	public void Close() {
		// Close acts only while the time scale is below 1. Setting it to 1 lets IClose's wait run
		// at normal speed, and any later call does nothing.
		if(Time.timeScale < 1f) {
			Time.timeScale = 1f;
			StartCoroutine("IClose");
		}
	}

	protected IEnumerator IClose() {
		audioSource.PlayOneShot(cycleSound, GameManager.instance.GetVolume(1f));
		yield return new WaitForSeconds(cycleSound.length);
		gameObject.SetActive(false);
	}

	protected void SetButton(int i, bool b) {
		buttons[i].GetComponent<SpriteRenderer>().enabled = b;
		buttons[i].GetComponent<Collider>().enabled = b;
	}

	public void Next(int b) {
		audioSource.PlayOneShot(cycleSound, GameManager.instance.GetVolume(1f));
		texts[index].ResetAnimation();
		texts[index].GetComponent<Renderer>().enabled = false;
		index++;
		texts[index].GetComponent<Renderer>().enabled = true;
		texts[index].PlayAnimation(0f);
		SetButton(1, true);
		// With three texts, index goes 0 → 1 → 2, and at 2 the forward button is hidden.
		if(index >= texts.Length - 1) {
			SetButton(0, false);
		}
	}

	public void Back(int b) {
		audioSource.PlayOneShot(cycleSound, GameManager.instance.GetVolume(1f));
		texts[index].GetComponent<Renderer>().enabled = false;
		index--;
		texts[index].GetComponent<Renderer>().enabled = true;
		if(texts.Length > 1) {
			SetButton(0, true);
		}
		if(index == 0) {
			SetButton(1, false);
		}
	}
}
