/*
 * Runs an endless-runner round. Each frame it spawns random track pieces ahead, advances a
 * distance counter that also sets the difficulty, drops a safe item ahead while the player is
 * dying, and moves one roaming zombie toward the player. Difficulty is meters / 1000, so it
 * reaches 1 after 1000 meters, about 667 seconds at 1.5 meters per second.
 */
using UnityEngine;

public class RunnerGame : MonoBehaviour 
	{
	public float distancia = 18;
	public float contador = 4;
	public GameObject[] prefabs;
	public GameObject safePrefab;
	public GameObject[] randomZombie;
	public GameObject diePrefab;
	public float randomZombieTime = 10;
	protected float timer;
	protected float meters;

	protected PlayerRunner player;
	protected float safeTimer;
	protected float randomTimer;
	protected GameObject zombie;

	
	public static RunnerGame instance { get; private set;}
	
	void Awake ()
		{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);
		}

	public PlayerRunner GetPlayer()
		{
		return player;
		}

	// Use this for initialization
	void Start () 
		{
		// Starting at contador makes the first piece spawn on the first frame.
		timer = contador;
		player = FindObjectOfType<PlayerRunner> ();
		}
	
	// Update is called once per frame
	void Update () 
		{
		timer += Time.deltaTime;
		if (timer > contador)
			{
			Instantiate(prefabs[GetRP()],Vector3.forward*distancia,Quaternion.identity);
			timer = 0;
			}

		meters += Time.deltaTime * 1.5f;
		player.UpdateMeters (meters);

		if (player.isDying ()) 
			{
			safeTimer += Time.deltaTime * Random.Range (0f, 1.0f);
			if (safeTimer > GetDificulty () + 5f) 
				{
				Instantiate (safePrefab, player.transform.position + Vector3.forward * 30f, Quaternion.identity);
				safeTimer = 0;
				}
			}

		if (zombie != null) 
			{
			zombie.transform.position -= transform.forward * Time.deltaTime * 5f;
			if (zombie.transform.position.z < -15)
				{
				Destroy (zombie);
				zombie = null;
				}
			} 
		else 
			{
			// Each step is a random fraction of the difficulty, so at 0 meters this timer does not
			// advance. At difficulty 1.5 it averages 0.75 per second, about 13 seconds to pass 10.
			randomTimer += Time.deltaTime * Random.Range (0f, GetDificulty ());
			if (randomTimer > randomZombieTime) 
				{
				int rZombie = Random.Range (0, randomZombie.Length);
				zombie = (GameObject)Instantiate (randomZombie [rZombie], Vector3.forward * 30f + Vector3.up * -2.17f, Quaternion.Euler (Vector3.up * 180f));
				randomTimer = 0;
				}
			}
		}

	public float GetDificulty()
		{
		return meters / 1000f;
		}

	protected int GetRP () 
		{
		return Random.Range (0, prefabs.Length);
		}

	public void Finish()
		{
		GameManager.instance.achievementsManager.RunnerDie(Mathf.FloorToInt(meters));
		diePrefab.SetActive (true);
		}
	}
