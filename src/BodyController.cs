/*
 * Switches a humanoid between animator-driven motion and a physics ragdoll, then blends it back.
 * Ragdoll turns off the animator and the agent and makes the rigidbodies non-kinematic. While
 * ragdolled, LateUpdate runs Ragdolling each frame until Recover snapshots every body part and
 * restarts the animator. Recovering then moves from that snapshot toward the animated pose until
 * the weight reaches zero and the state returns to animated. FixedUpdate sinks and removes corpses
 * and drains health while borpal is set. Damage, Dead, Constraints and UnConstraint are empty
 * hooks for subclasses to fill.
 */
using UnityEngine;
using System.Collections.Generic;

/********************************************************************/
public class BodyController : MonoBehaviour {

	#region Declarations
	/********************************************************************/
	public enum RagdollState
	{
		animated,
		ragdolled,
		blendToAnim,
	}

	/// <summary>
	/// Pairs a bone with the world pose captured in Recover; that pose is the starting point
	/// Recovering blends away from.
	/// </summary>
	public class BodyPart
	{
		public Transform transform;
		public Vector3 storedPosition;
		public Quaternion storedRotation;

		public BodyPart(Transform t)
		{
			transform = t;
		}
	}

	[System.Serializable]
	public class BodyPair
	{
		public Transform original;
		public Transform copy;
	}

	[System.Serializable]
	public class BodyCut
	{
		public Transform parent;
		public BodyPair[] pairs;
	}



	public float health = 100.0f;
	public float recoverTime = 0.3f;
	public float getupTime = 0.6f;
	public float corpseTime = 10.0f;
	/// <summary>
	/// Seconds of ragdoll left before Recover runs. Start and Ragdoll overwrite it, and Ragdolling
	/// resets it to 2 while the body is tilted between 45 and 80 degrees.
	/// </summary>
	protected float recoverTimer = 0.1f;
	/// <summary>
	/// Time.time at which the blend back to animation ends. Its start value lies in the past, so
	/// GetUp does nothing before the first Recover.
	/// </summary>
	protected float ragdollingEndTime = -100; 
	public LayerMask layerMask;
	public Transform reference;	
	public Transform leftFoot;
	public Transform rightFoot;

	/********************************************************************/

	// The current state.
	protected RagdollState state;
	// The animator component;
	protected Animator anim;
	// Variables to store where the character's major limbs are at any given moment.
	protected Vector3 ragdolledHipPosition;
	protected Vector3 ragdolledHeadPosition;
	protected Vector3 ragdolledFeetPosition;
	protected List<BodyPart> bodyParts;

	protected bool head = true;
	/// <summary>
	/// Ragdolling calls Dead when both arm flags are false while the body counts as fallen.
	/// </summary>
	protected bool leftArm = true;
	protected bool rightArm = true;
	/// <summary>
	/// Set when Ragdolling sees a fall. It selects the get-up animation and getupTime, and
	/// LateUpdate clears it once neither get-up state is playing.
	/// </summary>
	protected bool inFloor = false;

	protected bool dead = false;
	protected bool corpse = false;

	protected bool borpal = false;

	protected ControllerLOD lodManager;

	protected bool hidding;

	protected LevelManager lvlManager;

	/// <summary>
	/// Counts down only while ragdolled and is reset to 10 on every animated frame. A ragdoll that
	/// lasts over 10 seconds without recovering therefore calls Dead.
	/// </summary>
	protected float safeTimer = 10;

	#endregion

	#region Main Functions
	/********************************************************************/
	// Use this for initialization
	protected virtual void Start () {
		lodManager = GetComponent<ControllerLOD>();
		// Cache the animator component;
		anim = GetComponent<Animator>();
		
		bodyParts = new List<BodyPart>();
		// GetComponentsInChildren also returns reference itself, so the root bone is part of the
		// list.
		Transform[] transforms = reference.GetComponentsInChildren<Transform>();
		
		foreach (Transform t in transforms) {
			// Helpers named Floor and CanShoot are left out, so the recovery blend never moves
			// them.
			if (t.name != "Floor" && t.name != "CanShoot") {
				bodyParts.Add(new BodyPart(t));
			}
		}
		
		// Starts with every rigidbody kinematic so the animator, not physics, drives the bones.
		SetKinematic(true);

		recoverTimer = recoverTime;

		lvlManager = GameManager.instance.GetLevelManager();
	}
	
	
	/********************************************************************/
	// LateUpdate can still be used when using ragdolls, since we're overriting the animations, 
	// so they happen after the animations are evaluated.
	protected void LateUpdate () {
		// Runs after the animator has evaluated, so any pose written here overrides the animation
		// for this frame.
		switch (state) {
			case RagdollState.ragdolled:
				if (!dead) Ragdolling();
				break;

			case RagdollState.animated:
				safeTimer = 10.0f;
				if (inFloor && !dead) {
					bool getUpBack = anim.GetCurrentAnimatorStateInfo(0).IsName("GetUpBack");
					bool getUpBelly = anim.GetCurrentAnimatorStateInfo(0).IsName("GetUpBelly");
					// Once neither get-up state is active, the character is back on its feet and
					// its AI resumes.
					if (!getUpBack && !getUpBelly) {
						inFloor = false;
						SetAgent(true);
					}
				}

				Transform bone_root = GetBone(HumanBodyBones.Hips);

				// If the hips have drifted more than 5 units from the root, the hips rigidbody is
				// pulled back to the root.
				if (Vector3.Distance(bone_root.position, transform.position) > 5) {
					bone_root.GetComponent<Rigidbody>().MovePosition(transform.position);
				}

				break;

			case RagdollState.blendToAnim:
				if (!dead) Recovering();
				break;
		}
	}

	/********************************************************************/
	protected virtual void FixedUpdate () {
		if (corpse) {
			// Once corpseTime goes negative, the rigidbodies are made kinematic a single time and
			// the body sinks at 0.25 units per second until it is destroyed 2 seconds later.
			// Before that, it is destroyed as soon as the LOD reports it is not visible.
			if (corpseTime < 0) {
				if (!hidding) {
					SetKinematic(true);
					hidding = true;
				}
				transform.position += Vector3.down * Time.deltaTime * 0.25f;
				if (corpseTime < -2) Destroy(gameObject);
			}
			else {
				if (!lodManager.isVisible())
					Destroy(gameObject);
			}
			corpseTime -= Time.deltaTime;
		}

		// Drains 10 health per second. Starting from 100, death and a zero-force ragdoll from the
		// spine come after about 10 seconds.
		if (borpal && !dead) {
			health -= Time.deltaTime * 10;
			if (health < 0) {
				Dead();
				Ragdoll(anim.GetBoneTransform(HumanBodyBones.Spine), 0);
			}
		}
	}

	/********************************************************************/
	public virtual bool Damage(Transform part, float damage, float force, bool fire, LevelManager.DamageType dmgType = LevelManager.DamageType.None) {
		return false;
	}

	/********************************************************************/
		
	protected virtual void Dead(LevelManager.DamageType dmgType = LevelManager.DamageType.None) {

	}

	/********************************************************************/
	protected void SetAgent(bool on) {
		// With no AIController present, nothing happens. Turning on also moves the hips rigidbody
		// onto the root so the body and the AI line up.
		AIController controller = GetComponent<AIController>();
		if (controller) {
			if (on) {
				controller.Play();
				GetBone(HumanBodyBones.Hips).GetComponent<Rigidbody>().MovePosition(transform.position);
			}
			else {
				controller.Stop();
			}
		}
	}

	/********************************************************************/
	protected virtual void Constraints(Transform part) {
		
	}

	/********************************************************************/
	public virtual void UnConstraint () {
		
	}

	/********************************************************************/
	public void Ragdoll(Transform part, float force) {
		// Only the first call switches to ragdoll. Further hits while ragdolled only reapply the
		// constraints.
		if (state != RagdollState.ragdolled) {
			state = RagdollState.ragdolled;
			SetKinematic(false);
			anim.enabled = false;
			SetAgent(false);
			// The recover time grows with force and is capped at 2. With recoverTime 0.3, force 5
			// gives 1.5, force 10 gives 3 clamped to 2, and force 0 gives 0.3.
			recoverTimer = Mathf.Clamp(recoverTime * Mathf.Max(force, 1), 0, 2);
		}

		if (force < 10) {
			Constraints(part);
		}
		else {
			UnConstraint();
		}
		

	}

	/********************************************************************/
	protected void Ragdolling() {
		recoverTimer -= Time.deltaTime;

		// Measures tilt as the angle between the spine's Floor child and the root. This needs that
		// child to exist.
		Transform floor = anim.GetBoneTransform(HumanBodyBones.Spine).Find("Floor");
		float tilt = Quaternion.Angle(floor.rotation, transform.rotation);

		float feetDistance = Vector3.Distance(leftFoot.position, rightFoot.position);

		// A tilt under 80 keeps resetting recoverTimer to 2. Recovery therefore waits until the
		// tilt reaches 80 degrees or more, or until the tilt is at most 45 with the feet within
		// 0.5 units.
		if (tilt > 45 || feetDistance > 0.5f) {
			if (!leftArm && !rightArm) {  
				Dead(); 
			}

			if (tilt < 80) {
				recoverTimer = 2;
			}
			
			inFloor = true;
			Constraints(null);
		}

		if (recoverTimer < 0 && !dead) {
			Recover();
		}
		else if (safeTimer < 0 && !dead) {
			Dead();
		}

		safeTimer -= Time.deltaTime;

	}
	
	/********************************************************************/
	protected void Recover() {	
		// The snapshot is taken in the same call that re-enables the animator, so it stores the
		// last physics pose.
		state = RagdollState.blendToAnim;
		Constraints(null);
		SetKinematic(true);
		anim.enabled = true;
		foreach (BodyPart b in bodyParts) {
			b.storedRotation = b.transform.rotation;
			b.storedPosition = b.transform.position;
		}
		
		// The feet midpoint, head and hips are stored so GetUp can line the animated body up with
		// where the ragdoll lay.
		ragdolledFeetPosition = 0.5f * (leftFoot.position + rightFoot.position);
		ragdolledHeadPosition = anim.GetBoneTransform(HumanBodyBones.Head).position;
		ragdolledHipPosition = anim.GetBoneTransform(HumanBodyBones.Hips).position;

		// The get-up animations play only when fallen and visible; otherwise the agent resumes at
		// once and the short Recover animation plays.
		if (inFloor && lodManager.isVisible()) {
			// A positive y on the hips' forward vector selects GetUpBelly, and anything else
			// selects GetUpBack.
			if (anim.GetBoneTransform(HumanBodyBones.Hips).forward.y > 0) {
				anim.SetBool("GetUpBelly", true);
			}
			else {
				anim.SetBool("GetUpBack", true);
			}
		}
		else {
			SetAgent(true);
			anim.SetBool("Recover", true);
		}
		
		float t = inFloor ? getupTime : recoverTime;
		
		// Recovering divides the time still left before this moment by the same duration.
		ragdollingEndTime = Time.time + t;
	}

	/********************************************************************/
	public bool IsInFloor () {
		return inFloor;
	}

	/********************************************************************/
	public bool IsGettingUp () {
		// True from Recover until LateUpdate clears inFloor once the get-up animation is done.
		return inFloor && state != RagdollState.ragdolled;
	}
	
	/********************************************************************/
	public void Kill () {
		// Passes the current health as damage at the hips. What follows depends on the subclass's
		// Damage.
		Damage(anim.GetBoneTransform(HumanBodyBones.Hips), health, 1.0f, false);
	}
	
	/********************************************************************/
	protected void Recovering() {
		// Disable the gettingUp and recover parameters, so the animator will not loop around the recovering animations.
		
		anim.SetBool("Recover", false);
		anim.SetBool("GetUpBelly", false);
		anim.SetBool("GetUpBack", false);
		
		// Example: with getupTime 0.6 and 0.3 seconds gone, 0.3 remains and lerpValue is 0.5. A
		// weight of 1 keeps the stored ragdoll pose and 0 gives the pure animated pose.
		float t = recoverTime;
		if (inFloor) {
			t = getupTime;
			GetUp();
		}
		
		
		float remainingTime = ragdollingEndTime - Time.time;
		float lerpValue = remainingTime / t;
		lerpValue = Mathf.Clamp01(lerpValue);
		
		foreach (BodyPart b in bodyParts) {
			// The root is skipped. Only the hips get a position blend; every other bone blends
			// rotation only.
			if (b.transform != transform) {
				if (b.transform == anim.GetBoneTransform(HumanBodyBones.Hips)) {
					b.transform.position = Vector3.Lerp(b.transform.position, b.storedPosition, lerpValue);
				}
				
				b.transform.rotation = Quaternion.Slerp(b.transform.rotation, b.storedRotation, lerpValue);
			}
		}
		
		// The clamp makes the weight exactly 0 once the end time has passed, which finishes the
		// blend.
		if (lerpValue == 0) {
			state = RagdollState.animated;
		}
	}
	
	/********************************************************************/
	protected void GetUp () {
		// During the blend, moves the root so the animated hips land on the stored ragdoll hips,
		// then snaps it to the ground. It then turns the root so the flat head-from-feet direction
		// matches the one the ragdoll had.
		if (Time.time < ragdollingEndTime) {
			
			Vector3 animatedToRagdolled = ragdolledHipPosition - anim.GetBoneTransform(HumanBodyBones.Hips).position;
			Vector3 newRootPosition = transform.position + animatedToRagdolled;
			
			transform.position = GetFloor(newRootPosition);
			
			Vector3 ragdolledDirection;
			ragdolledDirection = ragdolledHeadPosition - ragdolledFeetPosition;
			ragdolledDirection.y = 0;
			
			Vector3 centerPosition = 0.5f * (leftFoot.position + rightFoot.position);
			
			Vector3 animatedDirection = anim.GetBoneTransform(HumanBodyBones.Head).position - centerPosition;
			animatedDirection.y = 0;
			
			transform.rotation = transform.rotation * Quaternion.FromToRotation(animatedDirection.normalized, ragdolledDirection.normalized);
		}
		
	}

	#endregion

	#region Colliders & Joints

	/********************************************************************/
	protected void WarpAgent () {
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		
		if (agent) {
			NavMeshHit hit;
			// Looks for the nearest navmesh point within 5 units of the hips and warps the agent
			// there. If nothing is found, the agent is left where it is.
			if (NavMesh.SamplePosition(GetBone(HumanBodyBones.Hips).position, out hit, 5.0f, GameManager.instance.GetLevelManager().zombieLayers.GetNavLayer()))
				agent.Warp(hit.position);
		}
	}

	/********************************************************************/
	protected Vector3 GetFloor(Vector3 newRootPosition) {
		// down works out to (0,-4,0). The ray starts 2 units above the point and covers 4 units,
		// so for input y 1 it tests from 3 down to -1. With no hit, the returned point stays 2
		// units high.
		Vector3 down = newRootPosition + Vector3.down * 2 - (newRootPosition + Vector3.up * 2);
		newRootPosition += Vector3.up * 2;
		
		RaycastHit hit;
		if (Physics.Raycast(newRootPosition, down, out hit, down.magnitude, layerMask)) {
			newRootPosition.y = hit.point.y;
		}
		
		return newRootPosition;
	}

	/********************************************************************/
	protected void SetKinematic(bool value) {
		// The LOD receives the opposite flag, so turning physics on passes true.
		lodManager.SetOffScreen(!value);
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		
		foreach (Rigidbody r in rigidbodies) {
			r.isKinematic = value;
		}
	}

	/********************************************************************/
	public bool isDead () {
		return dead;
	}

	/********************************************************************/
	public bool isCorpse () {
		return corpse;
	}

	#endregion

	#region Transform Gets

	/// <summary>
	/// Animator.GetBoneTransform returns null for a bone the avatar does not map, and callers here
	/// use the result without checking.
	/// </summary>
	public Transform GetBone (HumanBodyBones hbb) {
		return anim.GetBoneTransform(hbb);
	}

	#endregion
}
