/*
 * Runs a list of TriggerAction components when colliders on selected layers enter, stay in or
 * leave this trigger collider. The physics callbacks pick a phase from type, and Action checks it
 * through Condition. Condition tests the layer mask, remaining credits, the cooldown, per-root
 * visit lists for enter and exit, and the required level events. Each passing hit lowers counter;
 * once counter is zero or below, every action starts, credits drop by one and the root is
 * recorded. TransmisionAction can push hits in from elsewhere, and ResetTriggerAction clears the
 * visit lists.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class Trigger : MonoBehaviour {
	public enum TriggerType {
		OnEnter,
		OnExit,
		OnStay,
		Double,
		LookAt,
	}

	public LayerMask interact;
	public TriggerType type;
	public bool directional;
	/// <summary>
	/// Number of qualifying hits needed before the actions run; 1 fires on the first hit.
	/// </summary>
	public int counter = 1;
	/// <summary>
	/// Number of runs allowed; each run subtracts one and zero blocks further runs, so a negative
	/// start value never reaches zero and allows unlimited runs.
	/// </summary>
	public int credits = 1;
	public float timeBetween;
	public TriggerAction[] actions;

	[HideInInspector]
	public List<string> neededEvents = new List<string>();

	/// <summary>
	/// Seconds since the last passing hit. Start seeds it with timeBetween, so the strict
	/// comparison passes as soon as Update has added any time.
	/// </summary>
	protected float timerBetween;

	/// <summary>
	/// Roots already handled on enter and on exit; a listed root is ignored for that phase until
	/// ResetVisitors runs.
	/// </summary>
	protected List<GameObject> enter = new List<GameObject>();
	protected List<GameObject> exit = new List<GameObject>();
	
	protected LevelManager manager;

	void Start () {
		GetComponent<Collider>().isTrigger = true;
		// An empty actions array is filled with every TriggerAction on this GameObject.
		if (actions.Length <= 0) {
			actions = GetComponents<TriggerAction>();
		}
		manager = GameManager.instance.GetLevelManager();
		timerBetween = timeBetween;

		bool combiner = false;
		bool reset = false;

		foreach(TriggerAction ta in actions) {
			if(ta as CombinerAction != null) {
				combiner = true;
			}
			if(ta as ResetTriggerAction != null) {
				reset = true;
				break;
			}
		}

		// A trigger that has a CombinerAction but no ResetTriggerAction gets one appended, so its
		// visit lists clear after each run.
		if(combiner && !reset) {
			List<TriggerAction> withReset = new List<TriggerAction>(actions);
			withReset.Add(gameObject.AddComponent<ResetTriggerAction>());
			actions = withReset.ToArray();
		}
	}

	void Update() {
		timerBetween += Time.deltaTime;
	}

	protected bool Condition(Collider other, TriggerType phase) {
		// Tests the collider's layer bit against the mask; for example, layer 8 checks 1<<8 = 256.
		int layerBit = (interact & 1 << other.gameObject.layer);
		bool interacted = layerBit != 0;
		bool good_counter = credits != 0;
		bool good_timer = timerBetween > timeBetween;

		// A visit list blocks only its own phase, so OnStay hits pass freely, as do transmitted
		// hits whose type is Double or LookAt.
		bool not_entered = phase != TriggerType.OnEnter || !enter.Contains(other.transform.root.gameObject);
		bool not_exited = phase != TriggerType.OnExit || !exit.Contains(other.transform.root.gameObject);
		bool allEvents = neededEvents.Count == 0 || manager.EventsExists(neededEvents.ToArray());

		return interacted && good_counter && good_timer && not_entered && not_exited && allEvents;
	}
	
	protected bool Action(Collider other, TriggerType phase) {
		if (Condition(other, phase)) {
			// The cooldown restarts and counter drops on every passing hit, even one that does not
			// run the actions. For example, counter 3 runs on the third hit and on every later hit
			// while credits last.
			timerBetween = 0;
			counter--;
			if (counter > 0) {
				return false;
			}
			foreach (TriggerAction ta in actions) {
				// Actions receive the trigger's configured type, not the phase that fired, and
				// each one waits its own delay in a coroutine.
				ta.StartAction(other, type);
			}
			// Credits and visits are recorded only for hits that actually ran the actions.
			credits--;
			if (phase == TriggerType.OnEnter && !enter.Contains(other.transform.root.gameObject)) {
				enter.Add(other.transform.root.gameObject);
			}
			if (phase == TriggerType.OnExit && !exit.Contains(other.transform.root.gameObject)) {
				exit.Add(other.transform.root.gameObject);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Treats the hit as coming in the trigger's configured phase.
	/// </summary>
	public void Transmision(Collider other) {
		Action(other, type);
	}

	protected void OnTriggerEnter(Collider other) {
		bool doAction = type == TriggerType.OnEnter || type == TriggerType.Double;
		// A directional trigger fires on enter only when the collider is nearer the back point
		// (center minus forward). With forward along +z, a collider at z=-2 is 3 from the front
		// point and 1 from the back point, so it fires.
		if (doAction && directional) {
			float d1 = Vector3.Distance(other.transform.position, GetComponent<Collider>().bounds.center + transform.forward);
			float d2 = Vector3.Distance(other.transform.position, GetComponent<Collider>().bounds.center - transform.forward);
			doAction = d1 > d2;
		}
		if (doAction) {
			Action(other, TriggerType.OnEnter);
		}
	}

	protected void OnTriggerStay(Collider other) {
		if (type == TriggerType.OnStay) {
			Action(other, TriggerType.OnStay);
		}
	}

	protected void OnTriggerExit(Collider other) {
		bool doAction = type == TriggerType.OnExit || type == TriggerType.Double;
		// On exit the test is reversed: the collider must be nearer the front point, so a
		// directional Double trigger responds to passing through from back to front.
		if (doAction && directional) {
			float d1 = Vector3.Distance(other.transform.position, GetComponent<Collider>().bounds.center + transform.forward);
			float d2 = Vector3.Distance(other.transform.position, GetComponent<Collider>().bounds.center - transform.forward);
			doAction = d1 < d2;
		}
		if (doAction) {
			Action(other, TriggerType.OnExit);
		}
	}

	/// <summary>
	/// Lets the same roots fire enter and exit again; credits and counter are left unchanged.
	/// </summary>
	public void ResetVisitors() {
		enter.Clear();
		exit.Clear();
	}
}
