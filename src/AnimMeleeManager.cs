/*
 * Receives melee animation events: plays the shot sound of the GunController on the grandparent
 * object, and tells the input manager when the attack ends.
 */
using UnityEngine;

public class AnimMeleeManager : MonoBehaviour {

	public AudioSource audioSource;

	private GunController controller;

	void Awake()
	{
		controller = transform.parent.parent.GetComponent<GunController>();
	}

	public void Swipe()
	{
		audioSource.PlayOneShot(controller.shotSound, GameManager.instance.GetVolume(1));
	}

	public void EndAttack()
	{
		GameManager.instance.inputManager.MeleeEndAttack();
	}

}
