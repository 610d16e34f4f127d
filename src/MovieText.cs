/*
 * Replays the sibling EffectManager animation after delay on each enable.
 */
using UnityEngine;

public class MovieText : MonoBehaviour
{
	public float delay = 0.0f;

	void OnEnable ()
	{
		GetComponent<EffectManager> ().PlayAnimation (delay);
	}
}
