// Plain stand-in for the player's movement component (a character motor on a CharacterController).
// Each frame it turns inputMoveDirection into a walking velocity at the forward, sideways or
// backwards top speed times boostMults, eases the current velocity toward it, pulls it down by
// gravity, jumps while inputJump is held on the ground, and moves the controller by it.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump;

	public float maxForwardSpeed = 6f;
	public float maxSidewaysSpeed = 5f;
	public float maxBackwardsSpeed = 4f;
	public float gravity = 10f;
	public float boostMults = 1f;

	// Top change of the walking velocity per second, and the upward speed of a jump.
	const float acceleration = 30f;
	const float jumpSpeed = 5f;

	Vector3 velocity;

	public CharacterController controller { get; private set; }

	void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	void Update()
	{
		float dt = Time.deltaTime;

		Vector3 desired = DesiredVelocity();
		Vector3 walk = new Vector3(velocity.x, 0, velocity.z);
		Vector3 change = desired - walk;
		walk = change.magnitude <= acceleration * dt ? desired : walk + change.normalized * acceleration * dt;
		velocity = new Vector3(walk.x, velocity.y, walk.z);

		if (controller.isGrounded)
		{
			if (velocity.y < 0)
				velocity.y = 0;
			if (inputJump)
				velocity.y = jumpSpeed;
		}
		velocity.y -= gravity * dt;

		controller.Move(velocity * dt);
	}

	// The input direction in the motor's own frame picks the top speed: forward or backwards along its
	// z, sideways along its x.
	Vector3 DesiredVelocity()
	{
		Vector3 local = Quaternion.Inverse(transform.rotation) * new Vector3(inputMoveDirection.x, 0, inputMoveDirection.z);
		if (local.magnitude > 1)
			local = local.normalized;
		local.x *= maxSidewaysSpeed;
		local.z *= local.z > 0 ? maxForwardSpeed : maxBackwardsSpeed;
		return transform.rotation * local * boostMults;
	}

	public void SetVelocity(Vector3 velocity)
	{
		this.velocity = velocity;
	}

	// From the controller's centre down to its feet.
	public float GetSize()
	{
		return controller.height * 0.5f;
	}

	public float GetHeight()
	{
		return controller.height;
	}
}
