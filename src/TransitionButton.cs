/*
 * Button that runs its base click behaviour and then asks the inherited manager to transition to
 * next, passing the save flag; with useKey set, releasing Escape does the same.
 */
using UnityEngine;

public class TransitionButton : Button {

	public GameObject next;
	public bool useKey;
	public bool save;

	protected override void OnMouseDown () {
		base.OnMouseDown ();

		manager.Transition(next, save);
	}

	void Update() {
		if(useKey && Input.GetKeyUp(KeyCode.Escape)) {
			OnMouseDown();
		}
	}
}
