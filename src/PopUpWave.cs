/*
 * Turns a button into a pop-up of level choices. Opening it hides the button's sprite, collider,
 * text, the listed objects and the colliders. Escape or Back restores them. Each level method
 * closes the pop-up, passes the extra-life choice, shows loading picture 5 and loads a fixed
 * level.
 */
using UnityEngine;

public class PopUpWave : MonoBehaviour {

	public GameObject popUp;

	public AudioClip audioClip;

	public GameObject[] objects;
	public BoxCollider2D[] colliders;

	protected MenuManager manager;

	void Start() {
		// The MenuManager must sit on the root object, because its AudioSource and Loading are
		// used later.
		manager =  transform.root.GetComponent<MenuManager>();
	}

	void OnMouseDown () {
		if(popUp.activeSelf == false) {
			manager.GetComponent<AudioSource>().PlayOneShot(audioClip, GameManager.instance.GetVolume(1f));
			SetActive(true);
		}
	}

	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape) && popUp.activeSelf == true) {
			Back();
		}
	}

	/// <summary>
	/// b shows the pop-up and hides the button parts together, and false reverses both.
	/// </summary>
	public void SetActive(bool b) {
		popUp.SetActive(b);
		GetComponent<SpriteRenderer>().enabled = !b;
		GetComponent<BoxCollider2D>().enabled = !b;
		GetComponentInChildren<MeshRenderer>().enabled = !b;
		foreach(var o in objects) {
			o.SetActive(!b);
		}
		foreach(var c in colliders) {
			c.enabled = !b;
		}
	}

	public void Cloaca1() {
		LoadLevel(9);
	}

	public void Calle1() {
		LoadLevel(10);
	}

	public void Cloaca2() {
		LoadLevel(11);
	}

	public void Calle2() {
		LoadLevel(12);
	}

	public void Cloaca3() {
		LoadLevel(13);
	}

	public void Back() {
		SetActive(false);
	}

	protected void LoadLevel(int lvl) {
		popUp.SetActive(false);
		ExtraLife extra = FindObjectOfType<ExtraLife>();
		GameManager.instance.ExtraLife(extra != null && extra.ok.enabled);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		manager.Loading(5);
		GameManager.instance.LoadLevel(lvl);
	}
}
