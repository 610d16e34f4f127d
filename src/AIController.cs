/*
 * Moves a NavMeshAgent character through one of several behaviours: wander, follow a Pathway,
 * chase the player, walk to the nearest PathNode, freeze, or revert after a warning. Update adds
 * up time and, every frequency seconds while not stopped, runs the handler for the current
 * behaviour, which picks destinations through the throttled SetDestination. Init must run before
 * agent, animator or player are used, and it needs manager already set, which OnEnable arranges.
 * Animation root motion moves the character through OnAnimatorMove, and SetupAgentLocomotion
 * switches between animated and agent-driven motion depending on visibility.
 */
using UnityEngine;

public class AIController : MonoBehaviour {
	/// <summary>
	/// Seconds between behaviour ticks, and also the minimum gap between unforced destination
	/// changes.
	/// </summary>
	public float frequency = 1.0f;
	public float unseenSpeed = 1.0f;
	protected NavMeshAgent agent;
	protected Animator animator;
	protected Locomotion locomotion;
	protected Vector3 lastDestination;
	protected Transform player;
	protected float fixingTimer = 2.0f;
	protected float frequencyTimer = 0.0f;
	/// <summary>
	/// Base agent speed captured in Init; SetupAgentLocomotion scales from it, so repeated calls do
	/// not compound.
	/// </summary>
	protected float speed = 1.0f;
	/// <summary>
	/// Set by Stop and cleared by Play; while true, isDelta is false and Update runs no behaviour.
	/// </summary>
	protected bool stopped;
	protected bool fixing;
	protected float wanderTimer;
	public enum AIBehaviour {
		Wander,
		Path,
		Player,
		ForzePath,
		Frozen,
		Node,
		Warned
	};
	protected AIBehaviour behaviour;
	protected Pathway path;
	protected float desiredAngle;
	protected LevelManager manager;
    protected ControllerLOD lodManager;

    protected virtual void OnEnable() {
        manager = GameManager.instance.GetLevelManager();
        if (!manager)
            manager = FindObjectOfType<LevelManager>();

		// Init runs only on the first enable; later re-enables keep the existing agent and
		// behaviour.
		if(!agent) {
			Init(AIBehaviour.Wander);
		}	

        lodManager = GetComponent<ControllerLOD>();
	}

	protected virtual void Start() {
	}

	protected bool isDelta() {
		return !stopped && frequencyTimer > frequency;
	}

	protected PathNode walkNode;
	protected void Wander(float deltaTime) {
        // Once the agent has arrived and wanderTimer has run out, one roll in three
        // (Random.Range(0, 3) gives 0, 1 or 2) moves up to 3 units along the local forward and
        // right axes, and the other two set a 1 to 10 second pause. Moving does not reset
        // wanderTimer, so the roll repeats on the first tick after the next arrival.
        wanderTimer -= deltaTime;
        if(AgentDone() && wanderTimer < 0f) {
            if (Random.Range(0, 3) == 0) {
                Vector3 destination = transform.position;
                destination += transform.forward * Random.Range(-3f, 3f);
                destination += transform.right * Random.Range(-3f, 3f);
                SetDestination(destination);
            }else{
                wanderTimer = Random.Range(1f, 10f);
            }
		}
	}

    public virtual void Damaged() {
    }

	protected void Node(float deltaTime) {
		if(!walkNode) {
			behaviour = AIBehaviour.Wander;
			return;
		}
		// Within stoppingDistance + 1 the node counts as reached; clearing walkNode turns the next
		// tick into Wander.
		if(AgentDone() && Vector3.Distance(walkNode.transform.position, transform.position) <= agent.stoppingDistance + 1) {
			walkNode = null;
		}else{
			SetDestination(walkNode.transform.position, true);
		}
	}

	protected void Path(float deltaTime) {
		if(!path) {
			behaviour = AIBehaviour.Wander;
			return;
		}
		// A node flagged rotate holds the agent until desiredAngle, set by SetupAgentLocomotion,
		// is inside ±10 degrees, then the Pathway's wait time must run out. When Next finds no
		// further node, the finish transform decides: a Pathway on it is chained, otherwise the
		// character walks there and is destroyed within 1 unit (destroyOnFinish), or walks there
		// and drops the path, so the next tick runs Wander.
		PathNode node = path.getActualNode(gameObject);
		bool done = AgentDone();
		if(done && Vector3.Distance(node.transform.position, transform.position) <= agent.stoppingDistance + 1) {
			if(!node.rotate || desiredAngle < 10.0f && desiredAngle > -10.0f) {
				if(path.getWaitTime(gameObject, deltaTime) < 0) {
					desiredAngle = 0.0f;
					if(!path.Next(gameObject)) {
                        Transform finish = path.Finish(gameObject, true);
						if(finish) {
                            Pathway nextPath = finish.GetComponent<Pathway>();
                            if (!nextPath) {
                                if (path.destroyOnFinish) {
                                    if (Vector3.Distance(finish.position, transform.position) < 1) {
                                        Stop();
                                        Destroy(gameObject, 0.1f);
                                    } else {
                                        SetDestination(finish.position, true);
                                    }
                                }else{
                                    SetDestination(finish.position, true);
                                    path = null;
                                }
                            }else{
                                SetPath(nextPath);
                            }
						}else if(path.destroyOnFinish) {
							Stop();
							Destroy(gameObject, 0.1f);
						} else {
							path = null;
						}
					}else{
						SetDestination(path.getActualNode(gameObject).transform.position, true);
					}
				}
			}
		} else if (done) {
			// The agent stopped short of the node, so the node's position is sent again with
			// force.
			SetDestination(path.getActualNode(gameObject).transform.position, true);
		} else if (AgentDone()) {
			SetDestination(path.getActualNode(gameObject).transform.position, true);
		}
	}
	
	protected AIBehaviour lastbhv;
    protected virtual void Warned(float deltaTime) {
        // lastbhv is the behaviour that was current before the last SetBehaviour call; this call
        // then records Warned as lastbhv.
        SetBehaviour(lastbhv);
	}

	protected virtual void Update() {
		frequencyTimer += Time.deltaTime;
		if (isDelta()) {
			// This equals frequencyTimer, the real time since the last tick: frequency 1 and a
			// timer of 1.02 give 1.02.
			float deltaTime = frequency + (frequencyTimer - frequency);
			switch (behaviour) {
			case AIBehaviour.Wander: Wander(deltaTime); break;
			// Unforced, but frequencyTimer already exceeds frequency here, so the player's
			// position is always taken.
			case AIBehaviour.Player: SetDestination(player.position); break;
			case AIBehaviour.Path: Path(deltaTime); break;
			case AIBehaviour.ForzePath: Path(deltaTime); break;
			case AIBehaviour.Node: Node(deltaTime); break;
			case AIBehaviour.Warned: Warned(deltaTime); break;
			case AIBehaviour.Frozen: agent.destination = transform.position; break;
			}
			// Reset after the handler, so the next tick waits a full frequency whatever
			// SetDestination did to the timer.
			frequencyTimer = 0;
		}
	}

	public virtual void Init(AIBehaviour aib = AIBehaviour.Wander) {
		agent = GetComponent<NavMeshAgent>();
		// Rotation comes from the animator's root rotation in OnAnimatorMove, so the agent must
		// not turn the transform.
		agent.updateRotation = false;
		speed = agent.speed;
		animator = GetComponent<Animator>();
		locomotion = new Locomotion(animator);
		player = manager.GetPlayerTransform();
		SetBehaviour(aib);
	}

    public virtual void Dead() {
    }

	public void SetBehaviour(AIBehaviour aib) {
		lastbhv = behaviour;
		switch(aib) {
		case AIBehaviour.Wander: agent.destination = transform.position; break;
		case AIBehaviour.Player: agent.destination = player.position; break;
		case AIBehaviour.Node: {
            // Linear scan of every PathNode in the scene for the nearest; walkNode is not cleared
            // first, so with no nodes it keeps its earlier value.
            PathNode[] nodes = FindObjectsOfType<PathNode>();
            float best = float.MaxValue;
            foreach(PathNode node in nodes) {
                float val = Vector3.Distance(node.transform.position, transform.position);
                if (val < best) {
                    walkNode = node;
                    best = val;
                }
            }
            if (walkNode) {
                agent.destination = walkNode.transform.position;
            }
        } break;
		case AIBehaviour.Frozen: agent.destination = transform.position; break;
		}
		behaviour = aib;
	}
	
	public void SetPath(Pathway p) {
		path = p;
        // The Pathway tracks the current node per registered user, which getActualNode and Next
        // rely on.
        path.RegisterUser(gameObject);
        SetDestination(path.getFirstNode().transform.position, true);
	}

	protected void SetDestination(Vector3 destination, bool force = false) {
		// Unless force is set, the destination changes only after more than frequency seconds
		// since the last change; the timer advances by one frame either way.
		if(frequencyTimer > frequency || force) {
			lastDestination = agent.destination;
			agent.destination = destination;
			frequencyTimer = 0;
		}
		frequencyTimer += Time.deltaTime;
	}

	protected void CheckValidPosition() {
		NavMeshHit hit;
		// Warps the agent to the nearest point within 50 units of the hips bone on the navmesh
		// areas from manager.zombieLayers, so it resumes where the animated body is.
		if (NavMesh.SamplePosition(animator.GetBoneTransform(HumanBodyBones.Hips).position, out hit, 50.0f, manager.zombieLayers.GetNavLayer())) {
            agent.Warp(hit.position);
        }
    }

    public void Play () {
        CheckValidPosition();
		agent.ResetPath();
		agent.Resume();
		agent.updatePosition = true;
		stopped = false;
	}

	public void Stop () {
        agent.updatePosition = false;
        agent.ResetPath();
        agent.Stop();
		stopped = true;
	}

	protected void SetupAgentLocomotion(bool visible, float vel = 1.0f, float ang = 0.0f) {
		// Visible: the animator moves and turns the character. Hidden: the animator is off, the
		// agent turns it, and speed is also multiplied by unseenSpeed, so speed 3, vel 1 and
		// unseenSpeed 1.5 give 4.5.
		agent.updateRotation = !visible;
		animator.enabled = visible;
		agent.speed = visible ? speed * vel : speed * vel * unseenSpeed;
		if(visible) {
			if(AgentDone()) {
				// When standing still this is the unsigned angle, 0 to 180, between the current
				// node's forward and this forward if a path is set and ang is 0; otherwise it is
				// ang.
				desiredAngle = path && ang == 0 ? Vector3.Angle(path.getActualNode(gameObject).transform.forward, transform.forward) : ang;
				locomotion.Do(0.0f, desiredAngle);
			} else {
				float speed = agent.desiredVelocity.magnitude;
				// The local-space desired velocity gives a signed heading: straight ahead 0, right
				// 90, left -90 degrees.
				Vector3 velocity = Quaternion.Inverse(transform.rotation) * agent.desiredVelocity;
				float angle = Mathf.Atan2(velocity.x, velocity.z) * 180.0f / 3.14159f;
				locomotion.Do(speed, angle);
			}
		}
	}

	protected void OnAnimatorMove () {
		if (agent != null) {
            // Root motion from the animation becomes the agent's velocity, so animation and
            // navigation stay in step.
            agent.velocity = animator.deltaPosition / Time.deltaTime;
			transform.rotation = animator.rootRotation;
		}
	}

	protected bool AgentDone() {
		return !agent.pathPending && AgentStopping();
	}
	
	protected bool AgentStopping() {
		return agent.remainingDistance <= agent.stoppingDistance;
	}

	protected bool TargetNear(Transform target, float distance) {
		float dist = Vector3.Distance(transform.position, target.position);
		// Side effect: the measured distance is written to the animator's Distance parameter.
		animator.SetFloat("Distance", dist);
		return dist < distance;
	}

	protected bool TargetFaced(Transform target, float angle, bool height = true) {
		Vector3 forward = transform.forward;
		Vector3 direction = target.position - transform.position;
		if (!height) {
			forward.y = 0;
			direction.y = 0;
		}
		return Vector3.Angle(forward, direction) < angle;
	}

	protected bool TargetVisible(Transform target) {
		Vector3 source = animator.GetBoneTransform(HumanBodyBones.Head).position;
		Vector3 dest = target.position;
		if (target == player)
			dest += Vector3.down * 2;
		Vector3 diff = dest - transform.position;
		RaycastHit hit;
		// The ray starts at the head bone, but its direction and length come from the body
		// position; only a hit on the target's own transform counts, so a collider on a child
		// object does not.
		if (Physics.Raycast(source, diff.normalized, out hit, diff.magnitude)) {
			return hit.collider.transform == target;
		}
		return false;
	}

    public void SetNavLayer(int layers) {
        agent.areaMask = layers;
    }
}
