/*
 * Spawns survivors and zombies from child transforms tagged WaveNode and sends each one along the
 * assigned path. It also counts the survivors sheltered at this door against a random capacity.
 * Update spawns one character every 2.5 seconds during the first 125 seconds after enabling,
 * unless the level reports its character cap. Trigger hits from roots tagged Zombie, Enemy or
 * Friendly change the count, report to the Defense manager and refresh the count shown by the
 * child EffectManager. Set must supply the manager before the first spawn or hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefenseDoorAction : TriggerAction {
	public GameObject fatExplosion;
	public AudioClip zombieSound;
	public AudioClip survivorSound;

	public GameObject survivor;
	public GameObject[] zombies;
	public Pathway path;
	protected List<Transform> spawnPoints;
	protected int max = 1;
	protected int actual;

	protected AudioSource audioSource;

	protected EffectManager effectManager;

	protected LevelManager lvlManager;

	protected Defense manager;

	protected float spawnTimer;
	protected float timer;

	void OnEnable() {
		timer = 0;
		spawnTimer = 0;
	}

	protected void Start() {
		audioSource = GetComponent<AudioSource>();
		effectManager = GetComponentInChildren<EffectManager>();
		lvlManager = GameManager.instance.GetLevelManager();

		// The integer Random.Range excludes its upper bound, so capacity is 2 to 6.
		max = Random.Range(2,7);
		spawnPoints = new List<Transform>();
		Transform[] arr = GetComponentsInChildren<Transform>();
		foreach (Transform t in arr) {
			if(t.tag == "WaveNode") {
				spawnPoints.Add(t);
			}
		}

		SetText();
	}

	public void Set(Defense manager){
		this.manager = manager;
	}

	void Update() {
		timer += Time.deltaTime;
		spawnTimer += Time.deltaTime;
		if (timer < 125 && spawnTimer > 2.5f && !lvlManager.isMaxCharacters()) {
			spawnTimer = 0;
			Spawn ();
		}
	}

	protected void Spawn() {
		GameObject go = survivor;

		int dif = max - actual;

		// At or above capacity every spawn is a zombie; otherwise Random.Range(0,2) yields 0 or 1,
		// so zombie and survivor are equally likely.
		if (dif <= 0 || Random.Range (0, 2) < 1) {
			int i = Random.Range (0, zombies.Length);
			go = zombies [i];
			manager.ZombieSpawned ();
		} else {
			manager.SurvivorSpawned ();
		}

		int r = Random.Range (0, spawnPoints.Count);

		GameObject inst = (GameObject) Instantiate(go, spawnPoints[r].position, spawnPoints[r].rotation);
		AIController ai = inst.GetComponent<AIController>();
		ai.Init(AIController.AIBehaviour.Path);
		ai.SetPath(path);
	}

	protected override void Action(Collider other, Trigger.TriggerType triggerType) {
		switch(other.transform.root.tag) {
		case "Zombie":
			Zombie();
			break;
		case "Enemy":
			Fat ();
			break;
		case "Friendly":
			Survivor();
			break;
		}
		SetText ();
	}

	protected void Fat() {
		GameObject go = (GameObject) Instantiate(fatExplosion, this.transform.position, this.transform.rotation);
		Destroy(go, 3);
		// Reports the whole current count at once and then empties it; with 3 of 5 sheltered,
		// ZombieEnter receives 3.
		manager.ZombieEnter(actual);
		actual = 0;
	}

	protected void Zombie() {
		audioSource.PlayOneShot(zombieSound, GameManager.instance.GetVolume(1));
		// Removes one survivor; if the count was already zero it stays zero and nothing is
		// reported.
		actual--;
		if (actual < 0) {
			actual = 0;
		}
		else {
			manager.ZombieEnter(1);
		}
	}

	protected void Survivor() {
		audioSource.PlayOneShot(survivorSound, GameManager.instance.GetVolume(1));
		actual++;
		// The count is capped at capacity, but SurvivorEnter is still reported for a survivor
		// arriving at a full door.
		if (actual > max) {
			actual = max;
		}
		manager.SurvivorEnter();
	}

	protected void SetText() {
		effectManager.Text = actual.ToString() + "/" + max.ToString();
		effectManager.PlayAnimation(0);
	}

	public float GetPercent() {
		// Fraction sheltered; for example, 3 of 4 gives 0.75.
		return (float)actual / (float)max;
	}

	public bool isEmpty() {
		return actual <= 0;
	}

	public bool isFull() {
		return actual >= max;
	}
}
