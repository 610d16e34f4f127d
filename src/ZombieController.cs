/*
 * Manages a zombie body's damage, burning, dismemberment, death and voice. Damage may ignite the
 * body, feeds bulletTime and the extra score, ragdolls the hit bone and passes it to Cut. Cut
 * detaches the head or an arm by chance and swaps in the matching cuts entry. Dead runs once, then
 * CleanBody disables AI and agent after a physics step and sets corpse four seconds later.
 * FixedUpdate eases the CanShoot children back to rest, drifts pitch toward timeScale and burns
 * health while in flames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieController : BodyController
{
	public GameObject shotArea;
	public GameObject particleCutArm = null;
	public GameObject particleCutHead = null;
	public BodyCut[] cuts;

	public AudioSource audioSource;
	public AudioClip cutSound = null;
	public AudioClip getUpSound = null;
	public AudioClip attackClip = null;
	public AudioClip dieClip = null;

	public GameObject fireParticle;

	/// <summary>
	/// These are children named CanShoot under the head and hips bones. They must exist, because
	/// FixedUpdate and CleanBody use them unchecked.
	/// </summary>
	protected Transform canShootHead;
	protected Transform canShootHips;
	protected bool inFlames;
	protected float voicePitch = 1f;

	protected override void Start()
	{
		base.Start();

		canShootHead = anim.GetBoneTransform(HumanBodyBones.Head).FindChild("CanShoot");
		canShootHips = anim.GetBoneTransform(HumanBodyBones.Hips).FindChild("CanShoot");

		audioSource.maxDistance = 6f;

		// Names containing ZombieChica draw a base pitch from 1 to 1.25, and all others from 0.75
		// to 1. Each clip then varies it by up to 0.1.
		var chica = gameObject.name.Contains("ZombieChica");
		var min = chica ? 1f : 0.75f;
		var max = chica ? 1.25f : 1f;

		voicePitch = Random.Range(min, max);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		// The factor is twice the delta, so at a 0.02 step each call moves 4% toward identity.
		canShootHead.localRotation = Quaternion.Lerp(canShootHead.localRotation, Quaternion.identity, Time.deltaTime*2f);
		canShootHips.localRotation = Quaternion.Lerp(canShootHips.localRotation, Quaternion.identity, Time.deltaTime*2f);

		// Pitch drifts toward timeScale, so slow motion lowers voices and gradually undoes the
		// per-clip pitch.
		audioSource.pitch = Mathf.Lerp(audioSource.pitch, Time.timeScale, Time.deltaTime*0.5f);

		if(inFlames && !dead) {
			// Burning costs 5 health per second, so 100 health lasts 20 seconds.
			health -= 5f * Time.deltaTime;

			if(health < 0f) {
				Dead(LevelManager.DamageType.None);
				Ragdoll(anim.GetBoneTransform(HumanBodyBones.Hips), 1f);
			}
		}

	}

	protected void GetUp()
	{
		// Voice clips play only while the head is attached.
		if(head) {
			audioSource.pitch = Random.Range(voicePitch-0.1f, voicePitch+0.1f);
			audioSource.PlayOneShot(getUpSound, GameManager.instance.GetVolume(1f));
		}
	}

	public void SoundAttack()
	{
		if(head) {
			audioSource.pitch = Random.Range(voicePitch-0.1f, voicePitch+0.1f);
			audioSource.PlayOneShot(attackClip, GameManager.instance.GetVolume(1f));
		}
	}

	public void SetFire(bool f)
	{
		inFlames = f;
	}

	public override bool Damage(Transform part, float damage, float force, bool fire, LevelManager.DamageType dmgType = LevelManager.DamageType.None)
	{
		// Values 0 to 32 of 100 give a 33% ignition chance per fire hit. This check runs before
		// the corpse check.
		if(fire && !inFlames && Random.Range(0, 100) < 33) {
			inFlames = true;
			fireParticle.SetActive(true);
		}

		if(corpse)
			return false;

		// Bullet time grows by the raw damage, even when damage is negative or exceeds remaining
		// health.
		lvlManager.bulletTime += damage;

		// An inFloor body that is not ragdolled gets its remaining health added, so any positive
		// hit kills. For example, health 40 and damage 10 become 50, leaving -10, and AddExtra
		// also receives the boosted 50.
		if(inFloor && state != RagdollState.ragdolled)
			damage += health;

		health -= damage;

		if(health < 0f)
			Dead(dmgType);

		Ragdoll(part, force);
		Cut(part, force, dmgType);

		// Rounds down, so 12.7 adds 12.
		lvlManager.AddExtra(Mathf.FloorToInt(damage));

		return dead && !inFloor;
	}

	protected override void Dead(LevelManager.DamageType dmgType = LevelManager.DamageType.None)
	{
		if(dead)
			return;

		lvlManager.bulletTime += 50f;
		lvlManager.ZombieDie();

		dead = true;

		foreach(var b in bodyParts) {
			var hb = b.transform.GetComponent<HitBody>();
			if(hb)
				hb.SetDead();
		}
		shotArea.tag = "Untagged";
		
		SetAgent(false);
		
		if(head) {
			audioSource.pitch = Random.Range(voicePitch-0.1f, voicePitch+0.1f);
			audioSource.PlayOneShot(dieClip, GameManager.instance.GetVolume(1f));
		}

		GameManager.instance.achievementsManager.ZombieDie(dmgType);

		StartCoroutine("CleanBody");
	}

	protected IEnumerator CleanBody()
	{
		yield return new WaitForFixedUpdate();

		// Disable all AI related stuff
		var ai = GetComponent<AIController>();
		if(ai) {
			ai.Dead();
			ai.enabled = false;
		}

		var agent = GetComponent<NavMeshAgent>();
		if(agent) {
			agent.enabled = false;
		}
		
		// Move every part to the corpse layer
		Transform[] all = GetComponentsInChildren<Transform>();
		foreach(Transform t in all) {
			t.gameObject.layer = LayerMask.NameToLayer("Zombie");
		}

		// Remove the canshoot collider
		Destroy(canShootHead.GetComponent<Collider>());
		Destroy(canShootHips.GetComponent<Collider>());

		// Fire particles are stopped only here, after the wait.
		yield return new WaitForSeconds(4f);

		corpse = true;

		var fireParticles = fireParticle.GetComponentsInChildren<ParticleSystem>();
		foreach(var psf in fireParticles) {
			psf.Stop();
		}
	}

	protected void Cut(Transform part, float force, LevelManager.DamageType dmgType = LevelManager.DamageType.None)
	{
		int idx = -1;

		if(part == anim.GetBoneTransform(HumanBodyBones.Neck) || part == anim.GetBoneTransform(HumanBodyBones.Head)) {
			var cutByForce = force > Random.Range(0f, 5f);
			if(head) {
				// && binds tighter than ||, so the head goes when force beats Random(0, 5), or on
				// a dead body when force beats Random(0, 3). Force 2 gives a 40% chance alive and
				// 80% dead. borpal records only the first case.
				if(dead && force > Random.Range(0f, 3f) || cutByForce) {
					head = false;
					idx = 0;
					borpal = cutByForce;

					lvlManager.bulletTime += 50f;
					GameManager.instance.achievementsManager.HeadOff(dmgType);
					lvlManager.AddExtra(25);
				}
			}
		}
		else if(part == anim.GetBoneTransform(HumanBodyBones.LeftUpperArm)) {
			if (leftArm) {
				// The arm loss chance is force/4, so force 1 gives 25% and force 4 or more always
				// cuts.
				if(force > Random.Range(0f, 4f)) {
					leftArm = false;
					idx = 1;

					lvlManager.bulletTime += 20f;
					GameManager.instance.achievementsManager.ArmOff(dmgType);
					lvlManager.AddExtra(10);
				}
			}
		}
		else if(part == anim.GetBoneTransform(HumanBodyBones.RightUpperArm)) {
			if(rightArm) {
				if(force > Random.Range(0f, 4f)) {
					rightArm = false;
					idx = 2;

					lvlManager.bulletTime += 20f;
					GameManager.instance.achievementsManager.ArmOff(dmgType);
					lvlManager.AddExtra(10);
				}
			}
		}

		// idx picks the cuts entry: 0 for the head, 1 for the left arm, 2 for the right arm. The
		// array must follow that order.
		if(idx < 0)
			return;

		if(idx == 0) {
			var neck = anim.GetBoneTransform(HumanBodyBones.Neck);
			var partic = (GameObject)Instantiate(particleCutHead, neck.position, neck.rotation);
			partic.transform.parent = neck;

			Destroy(canShootHead.GetComponent<Collider>());
		}
		else {
			var partic = (GameObject)Instantiate(particleCutArm, part.position, part.rotation);
			partic.transform.parent = part;
		}

		// A hit on the Head bone destroys the severed copy, while a Neck hit shows it. Destroy is
		// deferred to the end of the frame, so the code below still runs on that object.
		if(part == anim.GetBoneTransform(HumanBodyBones.Head))
			Destroy(cuts[idx].parent.gameObject);
		else
			cuts[idx].parent.gameObject.SetActive(true);

		cuts[idx].parent.parent = transform.parent;

		// Each copy takes the original's pose and velocity, so the piece continues the body's
		// motion.
		foreach(var pair in cuts[idx].pairs) {
			pair.copy.position = pair.original.position;
			pair.copy.rotation = pair.original.rotation;
			pair.copy.GetComponent<Rigidbody>().isKinematic = false;
			pair.copy.GetComponent<Rigidbody>().velocity = pair.original.GetComponent<Rigidbody>().velocity;
		}

		if(audioSource && cutSound)
			audioSource.PlayOneShot(cutSound, GameManager.instance.GetVolume(1f));

		// Hits on parts already gone return early, so only the cut that removes the last of the
		// three reaches this with all of them gone.
		if(!leftArm && !rightArm && !head) {
			GameManager.instance.achievementsManager.Carnage();
		}

		lodManager.SetBodyLod(leftArm, rightArm, head);
	}

	protected override void Constraints(Transform part)
	{
		// Legs and hips freeze only while ragdolled, not inFloor and alive, and the hit leg's pair
		// is then freed. For example, a left lower leg hit leaves the whole left leg loose.
		var constraint = state == RagdollState.ragdolled && !inFloor && !dead ? RigidbodyConstraints.FreezeAll : RigidbodyConstraints.None;

		var leftLowerLeg = anim.GetBoneTransform(HumanBodyBones.LeftLowerLeg);
		var rightLowerLeg = anim.GetBoneTransform(HumanBodyBones.RightLowerLeg);
		var leftUpperLeg = anim.GetBoneTransform(HumanBodyBones.LeftUpperLeg);	
		var rightUpperLeg = anim.GetBoneTransform(HumanBodyBones.RightUpperLeg);	
		var body  = anim.GetBoneTransform(HumanBodyBones.Hips);

		body.GetComponent<Rigidbody>().constraints = constraint;

		leftLowerLeg.GetComponent<Rigidbody>().constraints = constraint;
		rightLowerLeg.GetComponent<Rigidbody>().constraints = constraint;
		leftUpperLeg.GetComponent<Rigidbody>().constraints = constraint;
		rightUpperLeg.GetComponent<Rigidbody>().constraints = constraint;

		if(part == leftLowerLeg || part == leftUpperLeg) {
			leftLowerLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			leftUpperLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
		else if (part == rightLowerLeg || part == rightUpperLeg) {
			rightLowerLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			rightUpperLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}

	public override void UnConstraint()
	{
		var leftLowerLeg = anim.GetBoneTransform(HumanBodyBones.LeftLowerLeg);
		var rightLowerLeg = anim.GetBoneTransform(HumanBodyBones.RightLowerLeg);
		var leftUpperLeg = anim.GetBoneTransform(HumanBodyBones.LeftUpperLeg);	
		var rightUpperLeg = anim.GetBoneTransform(HumanBodyBones.RightUpperLeg);	
		var body  = anim.GetBoneTransform(HumanBodyBones.Hips);

		body.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		leftLowerLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		rightLowerLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		leftUpperLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		rightUpperLeg.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
	}
}
