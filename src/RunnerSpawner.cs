/*
 * Places at most one random zombie as a child of this spawner and gives it a randomly chosen
 * action list and attack animation.
 */
using UnityEngine;

public class RunnerSpawner : MonoBehaviour 
	{
	[System.Serializable]
	public class RandomActions
		{
		public string name;
		public int attackAnimation;
		public ZombieRunner.ZombieActions[] actions;
		}

	public GameObject[] randomZombies;
	public RandomActions[] randomActions;

	// Use this for initialization
	void Start () 
		{
		// Empty extra slots make spawning less likely at low difficulty. With 3 zombies and
		// difficulty 0.4 (rounds to 0), rZombie ranges over 0..5, so half the rolls spawn nothing.
		int falseZombies  = randomZombies.Length - Mathf.RoundToInt (RunnerGame.instance.GetDificulty ());
		if (falseZombies < 0)
			falseZombies = 0;

		int rZombie = Random.Range (0, randomZombies.Length + falseZombies);
		if (rZombie >= randomZombies.Length)
			return;

		int aZombie = Random.Range (0, randomActions.Length);

		GameObject zombie = (GameObject)Instantiate (randomZombies [rZombie], transform.position, transform.rotation);
		zombie.transform.parent = transform;

		RandomActions actions = randomActions[aZombie];
		zombie.GetComponent<ZombieRunner> ().Init (actions.actions, actions.attackAnimation);
		}

	}
