using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level spawner of AI characters, started and stopped by FactoryAction. While started it
/// places one of characters at its own position every timeBetween seconds, unless the level is at
/// its character cap.
/// </summary>
public class Factory : MonoBehaviour {
	public GameObject[] characters;
	public Pathway path;
	public AIController.AIBehaviour behaviour = AIController.AIBehaviour.Player;
	public float timeBetween = 2.5f;

	protected List<AIController> spawned = new List<AIController>();
	protected LevelManager lvlManager;
	protected bool started;
	protected float spawnTimer;

	void Start() {
		lvlManager = GameManager.instance.GetLevelManager();
	}

	void Update() {
		if(!started) {
			return;
		}
		spawnTimer += Time.deltaTime;
		if(spawnTimer > timeBetween && !lvlManager.isMaxCharacters()) {
			spawnTimer = 0;
			Spawn();
		}
	}

	protected void Spawn() {
		int i = Random.Range(0, characters.Length);
		GameObject inst = (GameObject) Instantiate(characters[i], transform.position, transform.rotation);
		AIController ai = inst.GetComponent<AIController>();
		ai.Init(behaviour);
		if(path) {
			ai.SetPath(path);
		}
		spawned.Add(ai);
	}

	/// <summary>
	/// The first character comes on the next frame.
	/// </summary>
	public void Play() {
		started = true;
		spawnTimer = timeBetween;
	}

	public void Stop() {
		started = false;
	}

	public bool isStarted() {
		return started;
	}

	/// <summary>
	/// Removes the characters it placed that are still there, and places no more.
	/// </summary>
	public void Delete() {
		Stop();
		foreach(AIController ai in spawned) {
			if(ai) {
				Destroy(ai.gameObject);
			}
		}
		spawned.Clear();
	}

	/// <summary>
	/// Its characters and those it places later take the behaviour.
	/// </summary>
	public void SetBehaviour(AIController.AIBehaviour aib) {
		behaviour = aib;
		foreach(AIController ai in spawned) {
			if(ai) {
				ai.SetBehaviour(aib);
			}
		}
	}
}
