/*
 * Moves the object along a Pathway one node at a time. Each leg interpolates from the pose saved
 * when the leg began toward the current node, taking distance divided by movementSpeed seconds,
 * and can also rotate to the node. Update asks the path for the object's node. Once Translate
 * reports arrival and the path's wait value is negative, it advances to the next node, chains onto
 * another Pathway, or finishes.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
	public enum Transition
	{
		Individual,
		Both
	}
	
	public Pathway path;
	public float movementSpeed = 5.0f;
	public float rotationSpeed = 45.0f;
	/// <summary>
	/// Individual turns only after the position is reached; Both turns during the move, on the same
	/// clock.
	/// </summary>
	public Transition transition;
	
	/// <summary>
	/// Every Lerp fraction is measured from this pose, so it must be reset at the start of each
	/// leg.
	/// </summary>
	protected Vector3 startPos;
	protected Quaternion startRot;
	protected float moveTimer = 0.0f;
	protected float rotateTimer = 0.0f;

	void Start ()
	{
		if (path) {
			path.RegisterUser (gameObject); 
		}
		
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	public void Restart ()
	{
		moveTimer = 0.0f;
		rotateTimer = 0.0f;
		startPos = transform.position;
		startRot = transform.rotation;
	}

	protected bool Translate (PathNode node)
	{
		float dist = Vector3.Distance (startPos, node.transform.position);
		// For example, a distance of 10 at speed 5 gives a 2-second leg, so after 0.5 s the object
		// is a quarter of the way.
		float tm = dist / movementSpeed;
		moveTimer = Mathf.Clamp (moveTimer + Time.deltaTime, 0.0f, tm);
		
		// A zero-length leg skips the Lerp so there is no division by zero, and it counts as
		// arrived at once.
		if (tm != 0.0f) {
			transform.position = Vector3.Lerp (startPos, node.transform.position, moveTimer / tm);
		}
		
		bool move = (moveTimer >= tm);
		
		if (node.rotate) {
			// A node at the object's own place is turned to at the rotation speed in either mode.
			if (transition == Transition.Individual || tm == 0.0f) {
				// If we already moved
				if (move) {
					dist = Quaternion.Angle (startRot, node.transform.rotation);
					tm = dist / rotationSpeed;
					rotateTimer = Mathf.Clamp (rotateTimer + Time.deltaTime, 0.0f, tm);
					
					if (tm != 0.0f) {
						transform.rotation = Quaternion.Lerp (startRot, node.transform.rotation, rotateTimer / tm);
					}
				}
			} else {
				// Rotation then finishes in the same frame as the move.
				rotateTimer = moveTimer;
				
				if (tm != 0.0f) {
					transform.rotation = Quaternion.Lerp (startRot, node.transform.rotation, rotateTimer / tm);
				}
			}
			
			// A rotating node needs both the move and the turn to be complete.
			move = (move && rotateTimer >= tm);
		}
		
		return move;
	}
	
	void Update ()
	{
		if (!path)
			return;
		
		PathNode node = path.getActualNode (gameObject);
		
		if (Translate (node)) {
			if (path.getWaitTime (gameObject, Time.deltaTime) < 0.0f) {
				if (!path.Next (gameObject)) {
					Transform next = path.Finish (gameObject);
					
					if (next) {
						// Change positions and rotations
						Pathway newPath = next.GetComponent <Pathway> ();
						
						if (!newPath) {
							if (!path.destroyOnFinish) {
								transform.position = next.position;
								transform.rotation = next.rotation;
								// A null path stops Update at its first check, and MovieMaker
								// reads this as the end of a move.
								path = null;
							} else {
								Destroy (gameObject);
							}
						} else {
							path = newPath;
							path.RegisterUser (gameObject);
						}
					} else {
						if (path.destroyOnFinish) {
							Destroy (gameObject);
						} else {
							path = null;
						}
					}
				}
				
				// The next leg starts from where the object now stands: the node just reached, or
				// the finish point it was moved to.
				moveTimer = 0;
				rotateTimer = 0;
				startPos = transform.position;
				startRot = transform.rotation;
			}
		}
	}
}
