/*
 * A click plays touchSound and calls message by name on target through SendMessage; with no target
 * set, Start uses the GameManager's object.
 */
using UnityEngine;

public class ButtonGeneric : MonoBehaviour 
{
	public GameObject target;
	public string message;

	public AudioSource audioSource;
	public AudioClip touchSound;

	private void Start()
	{
		if (!target)
			target = GameManager.instance.gameObject;
	}

	void OnMouseDown()
    {
    	audioSource.PlayOneShot(touchSound, GameManager.instance.GetVolume());
        target.SendMessage(message);
    }
}
