/*
 * Runs a survivor that registers with the shared manager while enabled and reacts each frame to
 * the closest zombie within 10 units. When TargetFaced passes for that zombie, the survivor picks
 * a flee destination and sets escaping. Escaping skips the base AIController update until
 * AgentStopping holds, and path followers are then sent back to their current node. Locomotion is
 * set every unstopped frame, and fast movement can randomly trigger FallDown, which damages
 * through SurvivorController and pushes ragdoll bones.
 */
using UnityEngine;

public class SurvivorAI : AIController
{
	// --------

	protected bool escaping;
	/// <summary>
	/// While true, speeds above 4 can trigger FallDown.
	/// </summary>
	public bool torpe = true;
	protected bool alive = true;

	// ------

	protected override void OnEnable()
	{
		base.OnEnable();
		// Paired with RemoveSurvivor in OnDisable. The nav layer is set only if an agent exists,
		// and Init sets it again.
		manager.AddSurvivor(this);
		if(agent)
			SetNavLayer(manager.GetSurvivorLayers());
	}

	protected void OnDisable()
	{
		manager.RemoveSurvivor(this);
	}

	// ------

	protected override void Start()
	{
		base.Start();
	}

	// ------

	public override void Init(AIBehaviour aib = AIBehaviour.Wander)
	{
		base.Init(aib);

		SetNavLayer(manager.GetSurvivorLayers());
	}

	// ------

	protected override void Update()
	{
		if(!stopped) {
			// Reactivity to zombies
			var speed = 1f;
			var angle = 0f;

			// ForzePath and Frozen ignore zombies, leaving speed 1 and angle 0.
			if(behaviour != AIBehaviour.ForzePath && behaviour != AIBehaviour.Frozen) {
				var z = manager.GetClosestZombie(transform.position);

				if(z && TargetNear(z.transform, 10f)) {

					if(TargetFaced(z.transform, 90f, true)) {
						// --- Escaping from zombie
						var dir = transform.position - z.transform.position;
						dir.y = 0;

						if(behaviour == AIBehaviour.Wander) {
							agent.destination = transform.position + dir.normalized * 20f;
							if(Vector3.Distance(transform.position, agent.pathEndPosition) < 5f) {
								// If the 20-unit flee point gives a path ending under 5 units
								// away, a 10-unit point is used instead. Integer Random.Range(-1,
								// 1) returns -1 or 0, so the turn is either up to 90 degrees one
								// way or none.
								agent.destination = transform.position + Quaternion.AngleAxis(Random.Range(0f, 90f) * Random.Range(-1, 1), Vector3.up) * dir.normalized * 10f;
							}
						}
						else {
							var pos = behaviour == AIBehaviour.Path && path ? path.getActualNode(gameObject).transform.position : player.position;
							var dg = transform.position - pos;
							dg.y = 0;

							var ang = Vector3.Angle(dir, dg);
							// An angle under 90 means fleeing would also move away from the goal,
							// so the survivor steps 5 units at right angles to the flee direction
							// instead.
							if(ang < 90f) {
								agent.destination = transform.position - (Quaternion.AngleAxis(90f, Vector3.up) * dir.normalized) * 5f;
							}
						}

						escaping = true;
					}
					else {
						angle = Vector3.Angle(z.transform.forward, -transform.forward);
					}

					speed = 2f;
				}
			}

			if(escaping && AgentStopping()) {
				if(behaviour == AIBehaviour.Path && path) {
					SetDestination(path.getActualNode(gameObject).transform.position, true);
				}
				escaping = false;
			}

			if(!escaping)
				base.Update();

			SetupAgentLocomotion(lodManager.isVisible(), speed, angle);

			if(torpe) {
				var vel = agent.velocity.magnitude;
				if(vel > 4f) {
					// Random.Range(0, 3.5) below the frame delta gives a chance of delta/3.5 per
					// frame, about one fall per 3.5 seconds of fast movement.
					if(Random.Range(0f, 3.5f) < Time.deltaTime)
						FallDown(vel);
				}
			}
		}
	}

	// ------

	public bool isAlive()
	{
		return alive;
	}

	public void FallDown(float agentVel)
	{
		// Damage is 0 and force is five times the speed, so a speed of 5 gives 25.
		OnDamage(transform.forward - transform.up, 0f, agentVel * 5f);

		var dir = (-transform.forward + transform.up)*10f + transform.right*Random.Range(-5f, 5f);
		if(Random.Range(0, 100) < 50)
			animator.GetBoneTransform(HumanBodyBones.LeftLowerLeg).GetComponent<Rigidbody>().AddForce(dir, ForceMode.Impulse);
		else
			animator.GetBoneTransform(HumanBodyBones.RightLowerLeg).GetComponent<Rigidbody>().AddForce(dir, ForceMode.Impulse);

		var leftUpperArm = animator.GetBoneTransform(HumanBodyBones.LeftUpperArm);
		var rightUpperArm = animator.GetBoneTransform(HumanBodyBones.RightUpperArm);
		var leftLowerArm = animator.GetBoneTransform(HumanBodyBones.LeftLowerArm);
		var rightLowerArm = animator.GetBoneTransform(HumanBodyBones.RightLowerArm);

		leftUpperArm.GetComponent<Rigidbody>().AddForce(transform.forward*10f + transform.up*5f, ForceMode.Impulse);
		rightUpperArm.GetComponent<Rigidbody>().AddForce(transform.forward*10f + transform.up*5f, ForceMode.Impulse);
		leftLowerArm.GetComponent<Rigidbody>().AddForce(transform.forward*5f + transform.up*2.5f, ForceMode.Impulse);
		rightLowerArm.GetComponent<Rigidbody>().AddForce(transform.forward*5f + transform.up*2.5f, ForceMode.Impulse);
	}

	public void OnDamage(Vector3 dir, float damage, float force = 0f)
	{
		var f = force > 0 ? force : Random.Range(10f, 20f);
		GetComponent<SurvivorController>().Damage(animator.GetBoneTransform(HumanBodyBones.Hips), damage, f, false, LevelManager.DamageType.None);
		animator.GetBoneTransform(HumanBodyBones.Hips).GetComponent<Rigidbody>().AddForce(dir.normalized * f, ForceMode.Impulse);
	}
}
