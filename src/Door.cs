using UnityEngine;

/// <summary>
/// A level door that DoorAction opens and closes. The closed pose is where it stands at start; the
/// open pose turns it by openAngles and shifts it by openOffset, both local.
/// </summary>
public class Door : MonoBehaviour {
	public Vector3 openAngles = new Vector3(0, 90, 0);
	public Vector3 openOffset;
	public float speed = 2.0f;
	/// <summary>
	/// A door set while something stays in an OnStay trigger goes back this long after the last set.
	/// </summary>
	public float stayTime = 0.5f;

	public bool open;

	protected Quaternion closedRotation;
	protected Vector3 closedPosition;
	protected float speedModifier = 1;
	protected bool permanent = true;
	protected float stayTimer;

	void Awake() {
		closedRotation = transform.localRotation;
		closedPosition = transform.localPosition;
	}

	/// <summary>
	/// permanent is false only for OnStay triggers, which set the door every frame while someone is
	/// inside: then it holds the pose only as long as they keep setting it.
	/// </summary>
	public void Set(bool open, bool permanent, float speedModifier) {
		this.open = open;
		this.permanent = permanent;
		this.speedModifier = speedModifier;
		stayTimer = stayTime;
	}

	void Update() {
		if(!permanent) {
			stayTimer -= Time.deltaTime;
			if(stayTimer < 0) {
				open = !open;
				permanent = true;
			}
		}

		Quaternion rotation = open ? closedRotation * Quaternion.Euler(openAngles) : closedRotation;
		Vector3 position = open ? closedPosition + openOffset : closedPosition;
		float t = Time.deltaTime * speed * speedModifier;
		transform.localRotation = Quaternion.Slerp(transform.localRotation, rotation, t);
		transform.localPosition = Vector3.Lerp(transform.localPosition, position, t);
	}
}
