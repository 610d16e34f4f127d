/*
 * Turns the object every frame so its forward axis points from the player toward it.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	protected Transform player;
	
	void Start () {
		player = GameManager.instance.GetLevelManager().GetPlayerTransform();
	}
	
	void Update () {
		transform.rotation = Quaternion.LookRotation(transform.position - player.position);
	}
}
