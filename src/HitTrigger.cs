/*
 * Sets this trigger's damage each frame from the root Fishman's animator tag. Damage is tripled
 * during a super punch when super is set, equals the Inspector value when the tag matches
 * attackName, and is zero otherwise. Patada also counts SuperPatada, Levantarse and Salto.
 */
using UnityEngine;

public class HitTrigger : MonoBehaviour {

	public string attackName;
	protected Fishman manager;
	public float damage = 10;
	protected float original = 10;
	public bool super;

	void Start () {
		manager = transform.root.GetComponent<Fishman>();
		original = damage;
	}
	
	// Update is called once per frame
	void Update () {
		if (super && manager.isSuperPunch()) {
			damage = original * 3;
		}
		else if (manager.isMyAttack(attackName) || (attackName == "Patada" && (manager.isMyAttack("SuperPatada") || manager.isMyAttack("Patada") || manager.isMyAttack("Levantarse") || manager.isMyAttack("Salto")))) {
			damage = original;
		}
		else {
			damage = 0;
		}
	}
}
