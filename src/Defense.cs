/*
 * Cycles the player through defense points, each with shelter doors and spawn spots. NewPoint
 * reveals the point whose doors are most worn and sends zombies at the player. Go opens the
 * trader, starts a 150-second timer and shows the doors not yet full. Finish ends the round and
 * picks a new point until every point is full, then Win shows the resume popup. Counters track
 * survivors and zombies spawned and entering.
 */
using UnityEngine;
using System.Collections;

public class Defense : MonoBehaviour
{
	[System.Serializable]
	public class DefensePoint {
		public DefenseAction point;
		public DefenseDoorAction[] doors;
		public Transform[] anoying;
		
		[HideInInspector]
		public bool full;
	}
	
	public DefensePoint[] points;
	public GameObject[] zombies;
	
	public AudioClip finishSound;
	public AudioClip goSound;

	protected bool started;
	protected float timer;
	protected AudioSource audioSource;
	
	public GameObject resumePopUp;
	
	protected int actual = -1;
	
	protected int survivorsSpawned;
	protected int zombiesSpawned;
	
	protected int survivorsSaved;
	protected int zombiesSaved;
	
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		
		foreach (DefensePoint dp in points) {
			dp.point.Init(this);
			dp.point.gameObject.SetActive(false);
			
			foreach (DefenseDoorAction d in dp.doors) {
				d.Set(this);
				d.gameObject.SetActive(false);
			}
		}
		
		NewPoint();
	}
	
	// Update is called once per frame
	void Update () {
		if (started) {
			// Time.deltaTime is scaled, so the 150-second limit counts game time and runs slower
			// while timeScale stays low after Go.
			timer += Time.deltaTime;
			
			if (timer > 150f)
				Finish();
		}
	}
	
	public void Finish() {
		audioSource.PlayOneShot(finishSound, GameManager.instance.GetVolume(1.0f));
		
		timer = 0f;
		started = false;
		
		// A point counts as full only if all its doors report full at the end of its round; the
		// flag is recomputed at each Finish.
		points[actual].full = true;
		
		foreach (DefenseDoorAction d in points[actual].doors) {
			if (!d.isFull())
				points[actual].full = false;
			
			d.gameObject.SetActive(false);
		}
		
		bool full = true;
		foreach (DefensePoint dp in points) {
			if (!dp.full) {
				full = false;
				break;
			}
		}
		
		if (!full)
			NewPoint();
		else
			Win ();
	}
	
	public void Go() {
		audioSource.PlayOneShot(goSound, GameManager.instance.GetVolume(1.0f));
		
		Time.timeScale = 0.005f;
		
		GameManager.instance.GetLevelManager().GetPlayerGameObject().GetComponent<FPSController>().gui.ShowTrader(1);
		
		started = true;
		points[actual].point.gameObject.SetActive(false);
		
		bool full = true;
		foreach (DefenseDoorAction d in points[actual].doors) {
			if (!d.isFull()) {
				full = false;
				d.gameObject.SetActive(true);
			}
		}
		
		if (full) {
			// When every door is already full, one random door is shown anyway.
			int r = Random.Range (0, points[actual].doors.Length);
			points[actual].doors[r].gameObject.SetActive(true);
		}
		
		GameManager.instance.GetLevelManager().GetPlayerFPSController().gui.SetMessage("Protect the shelters!");
	}
	
	public void NewPoint() {
		timer = 0f;
		
		int n = 0;
		float max = -1f;
		for (int i = 0; i < points.Length; i++) {
			// The current point is skipped so a different one is chosen; with a single point
			// nothing qualifies and n stays 0, reusing it.
			if (actual < 0 || i != actual) {
				float t = 0f;
				foreach (DefenseDoorAction d in points[i].doors) {
					t += (1f - d.GetPercent());
				}
				
				// t is the average missing fill across doors: doors at 0.2 and 0.6 give
				// (0.8+0.4)/2 = 0.6; the highest average wins, and ties keep the earlier index.
				t /= points[i].doors.Length;
				
				if (t > max) {
					max = t;
					n = i;
				}
			}
		}
		
		actual = n;
		StartCoroutine(SpawnAnoying(points[n].anoying));
		points[n].point.gameObject.SetActive(true);
		
		GameManager.instance.GetLevelManager().GetPlayerFPSController().gui.SetMessage("Find the spot!");
	}
	
	protected IEnumerator SpawnAnoying(Transform[] spawns) {
		// Random.Range with ints excludes the top, so ammount is 0..4 and the inclusive loop
		// spawns 1 to 5 zombies, half a second apart.
		int ammount = Random.Range(0,5);
		for (int i = 0; i <= ammount; i++) {
			int rz = Random.Range (0, zombies.Length);
			int rp = Random.Range (0, spawns.Length);
			
			GameObject zombie = (GameObject) Instantiate(zombies[rz], spawns[rp].position, spawns[rp].rotation);
			zombie.GetComponent<AIController>().Init(AIController.AIBehaviour.Player);
			
			ZombieSpawned();
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	protected void Win() {
		FPSController player = GameManager.instance.GetLevelManager().GetPlayerFPSController();

		resumePopUp.SetActive(true);
		// Parenting to the player's GUI and resetting the local transform puts the popup at the
		// GUI origin at unit scale.
		resumePopUp.transform.parent = player.gui.transform;
		resumePopUp.transform.localPosition = Vector3.zero;
		resumePopUp.transform.localRotation = Quaternion.identity;
		resumePopUp.transform.localScale = Vector3.one;
	}
	
	public int SurvivorsSpawned() { return survivorsSpawned; }
	public int SurvivorsSaved() { return survivorsSaved; }
	
	public int ZombiesSpawned() { return zombiesSpawned; }
	public int ZombiesSaved() { return zombiesSaved; }
	
	
	public void SurvivorSpawned() { survivorsSpawned++; }
	public void ZombieSpawned() { zombiesSpawned++; }
	
	public void SurvivorEnter() { survivorsSaved++; }
	/// <summary>
	/// A zombie getting in also removes muertos from the saved survivor count.
	/// </summary>
	public void ZombieEnter(int muertos = 0) { survivorsSaved -= muertos;zombiesSaved++; }
}
