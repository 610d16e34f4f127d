/*
 * Plays a camera sequence made of CameraSet actions. Init turns the camera on, stops the player,
 * and hands the first action's path and speeds to a Mover. Each Update advances the current
 * action's field of view. The next action loads only once the Mover has cleared its path and the
 * focus time has run out. After the last action, the camera's start pose is restored, the camera
 * is switched off and the player resumes.
 */
using UnityEngine;

public class MovieMaker : MonoBehaviour
{
	[System.Serializable]
	public class CameraSet
	{
		protected float timer = 0.0f;
		
		public Pathway path;
		public float movementSpeed = 5.0f;
		public float rotationSpeed = 45.0f;
		public Mover.Transition transition;
		public Extended.Range fov = new Extended.Range (60.0f);
		public float time = 1.0f;

		public CameraSet ()
		{
			// Keeps both field-of-view ends inside 1–179 degrees.
			fov.min = Mathf.Clamp (fov.min, 1.0f, 179.0f);
			fov.max = Mathf.Clamp (fov.max, 1.0f, 179.0f);
		}
		
		public bool Focus (Camera camera, float deltaTime)
		{
			timer += deltaTime;
			// Mathf.Lerp clamps its fraction, so after time seconds the field of view stays at
			// fov.max.
			camera.fieldOfView = Mathf.Lerp (fov.min, fov.max, timer / time);
			
			if (timer > time) {
				return true;
			}
			
			return false;
		}

		public void Reset ()
		{
			timer = 0.0f;
		}
	}

	public CameraSet[] actions;
	
	public Camera messageCam;
	
	protected int index = 0;
	protected Mover mover;
	protected Vector3 startPos;
	protected Quaternion startRot;

	void Start ()
	{
		startPos = GetComponent<Camera> ().transform.position;
		startRot = GetComponent<Camera> ().transform.rotation;
		// The camera stays off until Init is called.
		SetCamera (false);
		
		mover = gameObject.GetComponent<Mover> ();
		
		if (!mover) {
			mover = gameObject.AddComponent <Mover> ();
		}
	}
	
	
	protected void SetCamera (bool enabled)
	{
		GetComponent<Camera> ().enabled = enabled;
		
		AudioListener al = GetComponent<Camera> ().GetComponent<AudioListener> ();
		if (al)
			al.enabled = enabled;
		
		if (messageCam) {
			messageCam.gameObject.SetActive (enabled);
		}
	}
	
	/// <summary>
	/// Needs Start to have run first so mover is set, and needs at least one action with a path.
	/// Resetting every action lets a replay start its field-of-view fades from zero.
	/// </summary>
	public void Init ()
	{
		SetCamera (true);
		GameObject.FindWithTag ("Player").GetComponent<FPSController> ().Stop ();
		
		mover.path = actions [0].path;
		mover.path.RegisterUser (GetComponent<Camera> ().gameObject);
		
		mover.movementSpeed = actions [0].movementSpeed;
		mover.rotationSpeed = actions [0].rotationSpeed;
		mover.transition = actions [0].transition;
		
		for (int i = 0; i < actions.Length; i++) {
			actions [i].Reset ();
		}
	}
	
	void Update ()
	{
		if (!GetComponent<Camera> ().enabled) {
			return;
		}
		
		// A Mover that has finished a path without destroying its object sets its path to null.
		bool moveEnd = (mover.path == null);
		bool focusEnd = actions [index].Focus (GetComponent<Camera> (), Time.deltaTime);
		
		if (moveEnd && focusEnd) {
			index++;
			
			if (index < actions.Length) {
				mover.path = actions [index].path;
				mover.path.RegisterUser (GetComponent<Camera> ().gameObject);
				mover.movementSpeed = actions [index].movementSpeed;
				mover.rotationSpeed = actions [index].rotationSpeed;
				mover.transition = actions [index].transition;
			} else {
				GetComponent<Camera> ().transform.position = startPos;
				GetComponent<Camera> ().transform.rotation = startRot;

				mover.path = null;
				// Matches the Mover's saved pose to the restored camera pose.
				mover.Restart ();
				index = 0;
				
				SetCamera (false);
				GameObject.FindWithTag ("Player").GetComponent<FPSController> ().Play ();
			}
		}
	}
}
