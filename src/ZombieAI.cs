/*
 * Chooses each frame between the player and the closest survivor through SurvivorTrack, then
 * chases and attacks while seeingTarget holds. chasingTarget keeps the base AIController update
 * off until AgentDone, after which path zombies snap to their closest node. Zombies whose LOD is
 * not visible skip the animation: ZombieAttack applies damage on a three-second timer, and Step
 * plays footsteps near the player.
 */
using UnityEngine;

public class ZombieAI : AIController
{
	public AudioSource audioSource;
	public AudioClip stepClip;

	protected bool chasingTarget = false;
	protected bool seeingTarget = false;
	protected Transform target = null;
	/// <summary>
	/// Countdowns in seconds: rayTimer throttles visibility rays, attackTimer spaces hidden hits,
	/// and stepInterval spaces footsteps.
	/// </summary>
	protected float rayTimer = 1f;
	protected float soundTimer = 5f;
	protected float attackTimer = 3f;
	protected float stepInterval = 1.5f;

	protected override void OnEnable()
	{
		base.OnEnable();
		manager.AddZombie(this);
		if(agent)
			SetNavLayer(manager.GetZombieLayers());
	}

	protected void OnDisable()
	{
		manager.RemoveZombie(this);
	}

	protected override void Start()
	{
		base.Start();
	}
	
	public override void Init(AIBehaviour aib = AIBehaviour.Wander)
	{
		base.Init(aib);

		SetNavLayer(manager.GetZombieLayers());
	}

	protected void Step()
	{
		if(TargetNear(player, 6f)) {
			audioSource.PlayOneShot(stepClip, GameManager.instance.GetVolume(0.5f));
			// Reset only when the player is within 6 units; otherwise the interval stays negative
			// and Step is retried every hidden frame.
			stepInterval = 1.5f;
		}
	}

	protected virtual void ZombieAttack(int isFalse = 0)
	{
		// With isFalse 0 the hit resolves at once. A positive value hits only after attackTimer
		// drops below zero; until then the timer counts down. Range is 2.4 units, and the player
		// takes 5 to 25 damage while a survivor takes 25 to 50.
		if(isFalse == 0 || attackTimer < 0f) {
			if(!GetComponent<BodyController>().IsInFloor()) {
				var dirToTarget = target.position - transform.position;
				if(dirToTarget.magnitude < 2.4f) {
					if(target == player) {
						target.GetComponent<FPSController>().OnDamage(dirToTarget, Random.Range(5f, 25f));
					}
					else {
						target.GetComponent<SurvivorAI>().OnDamage(dirToTarget, Random.Range(25f, 50f), 0f);
					}
				}

				attackTimer = 3f;

				if(isFalse > 0)
					GetComponent<ZombieController>().SoundAttack();

				return;
			}
		}

		attackTimer -= Time.deltaTime;
	}

	public override void Damaged()
	{
		animator.SetBool("Attack", false);

		// A hit turns a zombie toward the player only when it is not already chasing a target.
		if(!chasingTarget) {
			if(!target || target == player)
				SetBehaviour(AIBehaviour.Warned);
		}
	}

	protected override void Warned(float deltaTime)
	{
		if(!chasingTarget)
			SetDestination(player.position, true);
		else
			base.Warned(deltaTime);
	}

	protected float RelativeDistance(Vector3 targetPosition)
	{
		var dir = targetPosition - transform.position;
		// Height counts extra: a target 3 across and 4 up gives 5 + 8 = 13.
		return (dir.magnitude + Mathf.Abs(dir.y*2f));
	}

	protected void SurvivorTrack()
	{
		var closestSurv = manager.GetClosestSurvivor(transform.position);
		var playerDist = RelativeDistance(player.position);
		var survDist = (closestSurv ? Vector3.Distance(closestSurv.transform.position, transform.position) : float.MaxValue);

		// The weighted player distance is compared with the plain survivor distance, so the player
		// wins ties.
		if(closestSurv && playerDist > survDist)
			target = closestSurv.transform;
		else
			target = player;

		if(TargetNear(target, 4f)) {
			seeingTarget = true;
		}
		else if(TargetNear(target, 25f) && TargetFaced(target, 90f, true)) {
			rayTimer -= Time.deltaTime;

			if(rayTimer < 0) {
				rayTimer = 1f;
				// The visibility ray runs at most once per second, and the previous result holds
				// between checks.
				seeingTarget = TargetVisible(target);
			}

			if(!seeingTarget && closestSurv && survDist < 25f) {
				target = closestSurv.transform;
				seeingTarget = true;
			}
		}
		else {
			seeingTarget = false;
		}
	}

	protected virtual void Attack()
	{
		animator.SetBool("Attack", true);
	}

	public override void Dead()
	{
	}

	protected override void Update()
	{
		if(stopped)
			return;

		if(behaviour != AIBehaviour.ForzePath && behaviour != AIBehaviour.Frozen && behaviour != AIBehaviour.Node) {
			animator.SetBool("Attack", false);

			SurvivorTrack();

			if(seeingTarget) {
				// Reach scales stoppingDistance: a value of 1 gives 2.9 for the player and 1.4 for
				// survivors.
				float f = target == player ? 2.9f : 1.4f;
				bool near = TargetNear(target, agent.stoppingDistance * f);
				bool faced = TargetFaced(target, 20f, false);

				if(near) {
					if(!lodManager.isVisible())
						ZombieAttack(1);
					else if(faced)
						Attack();
				}

				agent.destination = target.position;
				chasingTarget = true;
			}
		}

		// Once a chase starts, base behaviour stays off until the agent is done.
		if(!chasingTarget) {
			base.Update();
		}
		else if(AgentDone()) {
			chasingTarget = false;

			if(behaviour == AIBehaviour.Path && path) {
				path.GoToClosest(gameObject);
				SetDestination(path.getActualNode(gameObject).transform.position, true);
			}
		}

		// --- ZOMBIE SOUNDS --- //

		if(!lodManager.isVisible()) {
			stepInterval -= Time.deltaTime;
			if(stepInterval < 0f)
				Step();
		}

		SetupAgentLocomotion(lodManager.isVisible(), 1f, 0f);
	}
}
