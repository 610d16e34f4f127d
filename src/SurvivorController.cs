/*
 * Handles survivor damage and death. Health below zero runs Dead once, which marks hit bodies
 * dead, turns off the agent and starts CleanBody. After one physics step CleanBody disables AI and
 * NavMeshAgent and moves every child to the Zombie layer. One second later it may fail the level,
 * and four seconds after that corpse makes further Damage return false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SurvivorController : BodyController
{
	public bool loseOnDie = false;

	// ------

	public override bool Damage(Transform part, float damage, float force, bool fire, LevelManager.DamageType dmgType = LevelManager.DamageType.None)
	{
		if(corpse)
			return false;

		health -= damage;

		// The comparison is strict, so health of exactly 0 does not die.
		if(health < 0f)
			Dead(LevelManager.DamageType.None);

		Ragdoll(part, force);

		return dead && !inFloor;
	}

	protected override void Dead(LevelManager.DamageType dmgType = LevelManager.DamageType.None)
	{
		// A body hit again before it is a corpse does not die twice.
		if(dead)
			return;

		dead = true;

		foreach(var b in bodyParts) {
			var hb = b.transform.GetComponent<HitBody>();
			if(hb)
				hb.SetDead();
		}
		
		SetAgent(false);

		StartCoroutine("CleanBody");
	}

	// --------

	protected IEnumerator CleanBody()
	{
		yield return new WaitForFixedUpdate();

		// Disable all AI related components
		GetComponent<AIController>().enabled = false;
		GetComponent<NavMeshAgent>().enabled = false;

		// Move every part to the corpse layer
		Transform[] all = GetComponentsInChildren<Transform>();
		foreach(Transform t in all) {
			t.gameObject.layer = LayerMask.NameToLayer("Zombie");
		}

		yield return new WaitForSeconds(1f);

		if(loseOnDie)
			lvlManager.GetPlayerFPSController().Fail();

		yield return new WaitForSeconds(4f);

		corpse = true;
	}
}
