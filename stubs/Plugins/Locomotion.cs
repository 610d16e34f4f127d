// Plain stand-in for the Mecanim locomotion helper: Do writes the speed and the heading (degrees) to the
// animator parameters "Speed" and "Direction" that drive the zombies' locomotion blend tree.
using UnityEngine;

public class Locomotion
{
	readonly Animator animator;

	public Locomotion(Animator animator)
	{
		this.animator = animator;
	}

	public void Do(float speed, float direction)
	{
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Direction", direction);
	}
}
