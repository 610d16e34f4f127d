/*
 * OptionsButtons register themselves by tab, and Set repaints every tab from the values
 * GameManager has stored. A tap goes through SetLevels, which stores the button's level, repaints
 * its tab and plays a click. Graphics lights only the matching button, while the other tabs light
 * every button up to the level, like a bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionsManager : MonoBehaviour {

	public enum OptionTab { Graphics, Sound, Music, Look, Move }

	public AudioSource audioSource;

	protected List<OptionsButton> graphics = new List<OptionsButton>();
	protected List<OptionsButton> sound = new List<OptionsButton>();
	protected List<OptionsButton> music = new List<OptionsButton>();
	protected List<OptionsButton> look = new List<OptionsButton>();
	protected List<OptionsButton> move = new List<OptionsButton>();

	void OnEnable() {
		Set();
	}
	
	void Start () {
		StartCoroutine("IStart");
	}

	protected IEnumerator IStart() {
		yield return new WaitForEndOfFrame();

		// This second pass at the end of the first frame also paints buttons that registered after
		// OnEnable's Set.
		Set();
	}

	protected void Set() {
		// Graphics is restored with update false, while taps through SetLevels use the default
		// true.
		SetGraphics(GameManager.instance.GetGraphics(), false);
		SetSound(GameManager.instance.GetSound());
		SetMusic(GameManager.instance.GetMusic());
		// Look and move are applied one lower than GetLookSens and GetMoveSens return.
		SetLookSens(GameManager.instance.GetLookSens() - 1);
		SetMoveSens(GameManager.instance.GetMoveSens() - 1);
	}

	public void Register(OptionsButton button) {
		switch(button.type) {
		case OptionsManager.OptionTab.Graphics:
			graphics.Add(button);
			break;
		case OptionsManager.OptionTab.Sound:
			sound.Add(button);
			break;
		case OptionsManager.OptionTab.Music:
			music.Add(button);
			break;
		case OptionsManager.OptionTab.Look:
			look.Add(button);
			break;
		case OptionsManager.OptionTab.Move:
			move.Add(button);
			break;
		}
	}

	public void SetLevels(OptionsButton button, AudioClip audioClip) {
		switch(button.type) {
		case OptionsManager.OptionTab.Graphics:
			SetGraphics(button.level);
			break;
		case OptionsManager.OptionTab.Sound:
			SetSound(button.level);
			break;
		case OptionsManager.OptionTab.Music:
			SetMusic(button.level);
			break;
		case OptionsManager.OptionTab.Look:
			SetLookSens(button.level);
			break;
		case OptionsManager.OptionTab.Move:
			SetMoveSens(button.level);
			break;
		}
		audioSource.PlayOneShot(audioClip, GameManager.instance.GetVolume(1f));
	}

	public void SetGraphics(int g, bool update = true) {
		GameManager.instance.SetGraphics(g, update);
		foreach(var button in graphics) {
			// Only the button whose level equals g is shown, so exactly one graphics choice is lit
			// when levels are distinct.
			button.GetComponent<SpriteRenderer>().enabled = g == button.level;
		}
	}

	public void SetSound(int s) {
		GameManager.instance.SetSound(s);
		foreach(var button in sound) {
			// Cumulative bar: with s = 2, the buttons with levels 0, 1 and 2 are shown and higher
			// ones are hidden.
			button.GetComponent<SpriteRenderer>().enabled = s >= button.level;
		}
	}

	public void SetMusic(int m) {
		GameManager.instance.SetMusic(m);
		foreach(var button in music) {
			button.GetComponent<SpriteRenderer>().enabled = m >= button.level;
		}
	}

	public void SetLookSens(int l) {
		GameManager.instance.SetLookSens(l);
		foreach(var button in look) {
			button.GetComponent<SpriteRenderer>().enabled = l >= button.level;
		}
	}

	public void SetMoveSens(int m) {
		GameManager.instance.SetMoveSens(m);
		foreach(var button in move) {
			button.GetComponent<SpriteRenderer>().enabled = m >= button.level;
		}
	}

}
