/*
 * Drives the runner player's camera walk sway, step sounds, health and distance readout. Update
 * advances a walk cycle that Sway and HeadBob turn into camera position and roll. Health starts at
 * 2: any hit below that makes the player dying, and health at or below zero ends the run. Heal
 * resets it.
 */
using UnityEngine;

public class PlayerRunner : MonoBehaviour {

	public Camera playerCamera;
	public Camera guiCamera;
	public AnimationCurve swayWidth;
	public AnimationCurve swayHeight;
	public AnimationCurve swayRotation;
	public GameObject bloodParticle;
	public EffectManager meterInfo;

	// Audio
	public AudioSource audioSource;
	public AudioSource dyingSource;
	public AudioClip stepSound;
	public AudioClip hurtSound;

	protected Extended.StoredTransform initialPlayerTransform;
	protected float walkStep;
	protected int walkIndex;
	protected int health = 2;

	void Start() {
		// Camera
		initialPlayerTransform = new Extended.StoredTransform(playerCamera.transform);

		// GUI
		float aspect = (float)Screen.width/(float)Screen.height;
		// Widens the GUI camera to the screen aspect relative to 16:10; at 16:9 the x scale is
		// 1.778/1.6 ≈ 1.11.
		guiCamera.transform.localScale = new Vector3(aspect/1.6f, 1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// One walk cycle lasts about 1/0.7 ≈ 1.43 seconds before walkStep wraps to 0.
		walkStep += 0.7f*Time.deltaTime;
		if(walkStep > 1.0f) {
			walkStep = 0.0f;
		}

		float range = 0.5f;
		Vector3 sway = Sway(range);
		Quaternion rotation = HeadBob(range);

		playerCamera.transform.localPosition = sway;
		playerCamera.transform.localRotation = rotation;

		// The heartbeat-style dying source fades toward full game volume while health is below 2
		// and fades out otherwise.
		float d = health < 2 ? GameManager.instance.GetVolume() : 0.0f;
		dyingSource.volume = Mathf.Lerp(dyingSource.volume, d, Time.deltaTime);
	}

	public void Hit(int h = 1) {
		bloodParticle.SetActive(true);
		audioSource.PlayOneShot(hurtSound, GameManager.instance.GetVolume());

		// Life
		health -= h;
		if(health <= 0) {
			GameManager.instance.timeManager.EndBulletTime();
			// Near-frozen time instead of zero, so the game keeps advancing very slowly after
			// death.
			Time.timeScale = 0.005f;
			FindObjectOfType<RunnerGame>().Finish();
		}
	}

	public void Heal() {
		bloodParticle.SetActive(false);
		health = 2;
	}

	public bool isDying() {
		return health < 2;
	}

	public void UpdateMeters(float meters) {

		// Update text
		string v = Mathf.RoundToInt(meters) + " M";
		// Only a changed rounded value retriggers the animation: 12.4 and 12.6 give "12 M" then
		// "13 M".
		if(v != meterInfo.Text) {
			// Update text
			meterInfo.Text = v;
			meterInfo.PlayAnimation();
		}
	}

	protected Vector3 Sway(float range) {
		if(walkStep >= 0.0f) {
			// index is 0 for walkStep below 0.5 and 1 from 0.5 on, so the step sound plays twice
			// per cycle.
			int index = Mathf.FloorToInt(2.0f*walkStep);
			if(index != walkIndex) {
				// Play step sound
				walkIndex = index;
				audioSource.PlayOneShot(stepSound, GameManager.instance.GetVolume()*range);
			}
			return initialPlayerTransform.localPosition + new Vector3(swayWidth.Evaluate(walkStep)*range, swayHeight.Evaluate(walkStep)*range, 0.0f);
		}
		// A negative walkStep eases the camera a quarter of the way back to its rest position each
		// frame.
		return playerCamera.transform.localPosition + (initialPlayerTransform.localPosition-playerCamera.transform.localPosition)*0.25f;
	}

	protected Quaternion HeadBob(float range, float add = 1.0f) {
		if(walkStep >= 0.0f) {
			// The curve value is read as radians and converted to degrees for a roll about the
			// view axis.
			return Quaternion.AngleAxis(swayRotation.Evaluate(walkStep)*Mathf.Rad2Deg*range*add, Vector3.forward);
		}
		return initialPlayerTransform.localRotation;
	}
}
