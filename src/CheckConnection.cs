/*
 * Tints the sprite green when the internet is reachable and red when it is not, checking every
 * frame.
 */
using UnityEngine;

public class CheckConnection : MonoBehaviour 
{

	private void Update() 
	{
		GetComponent<SpriteRenderer>().color = (Application.internetReachability != NetworkReachability.NotReachable) ? Color.green : Color.red;
	}
}
