using UnityEngine;

/// <summary>
/// Boss level helper on the LevelManager's object. ZombieTime is called when the Fishman is
/// stunned: zombies come out at the spawn points and go for the player.
/// </summary>
public class FishmanManager : MonoBehaviour {
	public GameObject[] zombies;
	public Transform[] spawnPoints;
	public int zombiesPerTime = 4;

	protected LevelManager manager;

	void Start() {
		manager = GetComponent<LevelManager>();
	}

	public void ZombieTime() {
		// The level's character cap still holds.
		for(int i = 0; i < zombiesPerTime && !manager.isMaxCharacters(); i++) {
			Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
			GameObject zombie = (GameObject) Instantiate(zombies[Random.Range(0, zombies.Length)], point.position, point.rotation);
			zombie.GetComponent<AIController>().Init(AIController.AIBehaviour.Player);
		}
	}
}
