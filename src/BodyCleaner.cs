/*
 * Decides when a dead body is removed: once out of view after a 1 second grace, or after sinking
 * once the base Cleaner rule fires.
 */
using UnityEngine;

public class BodyCleaner : Cleaner {
	
	Renderer render;
	Rigidbody[] parts;
	private float secure = 1.0f;
	private float erase = 2.0f;

	protected void Start () {
		render = GetComponentInChildren<SkinnedMeshRenderer>();
		parts = GetComponentsInChildren<Rigidbody>();
	}

	protected override bool MustDestroy () {
		bool mustDestroy = false;
		secure -= Time.deltaTime;
		if (secure < 0 && !render.isVisible) mustDestroy = true;
		if (!mustDestroy && base.MustDestroy()) {
			// Kinematic parts follow the transform down; 0.25 units per second over erase's 2
			// seconds lowers the body 0.5 units.
			foreach (Rigidbody part in parts) part.isKinematic = true;
			transform.position += Vector3.down * Time.deltaTime * 0.25f;
			erase -= Time.deltaTime;
			if (erase < 0) mustDestroy = true;
		}
		return mustDestroy;
	}

}
