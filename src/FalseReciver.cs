/*
 * Empty handlers for shot, reload, bolt and idle calls; each does nothing.
 */
using UnityEngine;

public class FalseReciver : MonoBehaviour {
	
	public void StartShot () { }
	public void EndShot() { }
	public void StartReload() { }
	public void EndReload() { }
	
	public void StartBolt () { }
	public void EndBolt () { }
	
	public void Idle () { }
	
}
