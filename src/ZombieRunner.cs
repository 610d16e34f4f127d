/*
 * Moves a zombie through a timed list of movement actions using Locomotion, then halts it and sets
 * the Attack animator integer. ZombieAttack deals 1 hit to the runner player if the player is
 * within 2.25 units.
 */
using UnityEngine;

public class ZombieRunner : MonoBehaviour
{
	[System.Serializable]
	public class ZombieActions
	{
		public float time = 0.0f;
		public float rotation = 0.0f;
		public float speed = 1.0f;
	}
	
	public int attackAnimation = 0;
	public ZombieActions[] actions;
	
	protected Animator animator;
	protected Locomotion locomotion;
	protected float rotation;
	protected int index;
	protected bool attack = false;

	/// <summary>
	/// Call this before the first Update, because animator and locomotion are created here. The
	/// array is shared, not copied, so its times are used up in place.
	/// </summary>
	public void Init (ZombieActions[] actions, int attackAnimation)
	{
		this.actions = actions;
		this.attackAnimation = attackAnimation;
		
		animator = GetComponent<Animator> ();
		locomotion = new Locomotion (animator);
	}

	void ZombieAttack ()
	{
		PlayerRunner pr = RunnerGame.instance.GetPlayer ();
		
		if ((pr.transform.position - transform.position).magnitude < 2.25f) {
			pr.Hit (1);
		}
	}

	void Step ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		ZombieController zombieController = GetComponent<ZombieController> ();
		
		// This check runs every frame, even after the attack has latched.
		if (zombieController.IsGettingUp ()) {
			zombieController.Kill ();
		}
		
		if (attack) {
			return;
		}

		// Select direction
		if (index < actions.Length) {
			if (actions [index].time > 0.0f) {
				locomotion.Do (actions [index].speed, actions [index].rotation);
				actions [index].time -= Time.deltaTime;
			} else {
				// Moving to the next action takes one frame with no Do call.
				index++;
			}
		} else {
			locomotion.Do (0.0f, 0.0f);
			animator.SetInteger ("Attack", attackAnimation);
			// Once set, every later frame returns early above.
			attack = true;
		}
	}
}
