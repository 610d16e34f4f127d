/*
 * Replaces both attack paths with a coroutine that calls Stop, waits one physics step, then sets
 * off the HitFat explosion. Dead is overridden to do nothing.
 */
using UnityEngine;
using System.Collections;

/********************************************************************/
public class FatZombieAI : ZombieAI {

	protected override void ZombieAttack (int isFalse = 0) {
		StartCoroutine("Explode");
	}

	protected override void Attack () {
		StartCoroutine("Explode");
	}

	/***************************************************************/
	protected IEnumerator Explode () {
		Stop();
		yield return new WaitForFixedUpdate();
		GetComponent<HitFat>().Explode(false);
	}

	/***************************************************************/
	public override void Dead () {
		
	}
}
