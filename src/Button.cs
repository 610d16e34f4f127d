/*
 * Base for menu buttons. Start takes MenuManager and AudioSource from the root object, and adds a
 * BoxCollider2D when there is neither a Collider nor a BoxCollider2D, so clicks can register.
 * OnMouseDown plays touchSound when both the source and the clip exist.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
	public AudioClip touchSound;

	protected MenuManager manager;
	protected AudioSource audioSource;

	protected virtual void Start()
	{
		manager = transform.root.GetComponent<MenuManager>();
		audioSource = transform.root.GetComponent<AudioSource>();
		if (GetComponent<Collider>() == null && GetComponent<BoxCollider2D>() == null)
			gameObject.AddComponent<BoxCollider2D>();
	}

	protected virtual void OnMouseDown()
	{
		if (audioSource && touchSound)
			audioSource.PlayOneShot(touchSound, GameManager.instance.GetVolume());
	}
}
