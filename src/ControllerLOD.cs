using UnityEngine;

/********************************************************************/
/// <summary>
/// Base LOD: every hook is empty. isVisible always returns true, so corpses are never culled
/// early and get-ups always play.
/// </summary>
public class ControllerLOD : MonoBehaviour {

	#region Declarations
	public float[] distances;
	protected int selected;
	protected Camera cam;
	public float size = 2;
	#endregion

	#region Main Functions
	// Use this for initialization
	protected virtual void Start () {
		cam = Camera.main;
	}
	
	// Update is called once per frame
	protected void Update () {
		// Re-read every frame so a change of main camera is picked up.
		cam = Camera.main;
	}

	/***************************************************************/
	public virtual bool isVisible () {
		return true;
	}

	/***************************************************************/
	protected virtual void LateUpdate () {
	}
	
	/***************************************************************/
	public virtual void SetBodyLod (bool left, bool right, bool head) {
	}

	/***************************************************************/
	public virtual void SetOffScreen (bool b) {
	}
	#endregion
}
