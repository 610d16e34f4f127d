using UnityEngine;
using System.Collections;

public class ZombieLauncher : MonoBehaviour
{
	[System.Serializable]
	public class ZombieLauncherPoint
	{
		public Transform launch;
		public Transform warning;
	}
	
	public float bulletTime = 0.5f;
	public float frequency = 10.0f;
	public float warningTime = 5.0f;
	
	public ZombieLauncherPoint[] points;
	public GameObject[] zombies;
	public GameObject warning;
	
	public AudioClip warningSound;
	public AudioClip launchSound;
	
	public EffectManager startText;
	public SpriteRenderer[] lifesSprites;
	
	/// <summary>
	/// Wait for some seconds to launch the first zombie
	/// </summary>
	protected float timer = 0.0f;
	
	/// <summary>
	/// Cache the audio source component
	/// </summary>
	protected AudioSource audioSource;
	
	/// <summary>
	/// Count the amount of zombie launched
	/// </summary>
	protected int launched = 0;
	
	/// <summary>
	/// The score for the game
	/// </summary>
	protected int score = 0;
	
	/// <summary>
	/// The lifes for the player
	/// </summary>
	protected int lifes = 3;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// The timer starts 10 seconds short of the frequency, so the first warning always comes
		// after 10 seconds.
		timer = frequency - 10.0f;
		audioSource = GetComponent<AudioSource> ();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update ()
	{
		// Add time to timer
		timer += Time.deltaTime;
		
		// If time has expired
		if (timer > frequency) {
			for (int i = 0; i < lifesSprites.Length; i++) {
				// Sprite i stays visible while lifes exceeds i, so 2 lifes shows the first two
				// sprites.
				lifesSprites [i].enabled = lifes > i;
			}
			
			// Send Achievements
			GameManager.instance.achievementsManager.NewShot (score);
			
			// Launch zombie
			if (lifes < 0 && Time.timeScale > 0.01f) {
				GameManager.instance.timeManager.EndBulletTime ();
				Time.timeScale = 0.005f;
				FindObjectOfType<FPSController> ().gui.Finish (true);
			} else {
				// A negative timer adds warningTime to the next interval, so that interval matches
				// the warning wait plus the frequency.
				timer = -warningTime;
				StartCoroutine ("Launch");
			}
		}
	}
	
	/// <summary>
	/// Launch a zombie
	/// </summary>
	protected IEnumerator Launch ()
	{
		// Play warning audio clip
		audioSource.PlayOneShot (warningSound);
		
		// Pick a random point
		int rp = Random.Range (0, points.Length);
		
		// Launch warning object
		GameObject wgo = (GameObject)Instantiate (warning, points [rp].warning.position, points [rp].warning.rotation);
		
		// Wait
		yield return new WaitForSeconds (warningTime);
		
		// Destroy warning object
		Destroy (wgo);
		
		// Play launch sound
		audioSource.PlayOneShot (launchSound);
		
		// Start bullet Time
		GameManager.instance.timeManager.BulletTime (bulletTime, frequency * 0.5f);
		
		// Pick random zombie
		int rz = GetDificulty ();
		
		// Launch random zombie
		GameObject zombie = (GameObject)Instantiate (zombies [rz], points [rp].launch.position, points [rp].launch.rotation);
		
		// Destroy zombie after some seconds
		Destroy (zombie, frequency);
		
		// Increment zombie launced
		launched++;
		
		// Decrement lifes
		lifes--;
	}
	
	/// <summary>
	/// Score this instance.
	/// </summary>
	public void Score ()
	{
		// The extra points grow with the launch count and the time left before the next launch;
		// for example, 4 launched, frequency 10 and timer 6 give 4 * 4 * 10 = 160.
		int extra = Mathf.RoundToInt (launched * (frequency - timer) * 10.0f);
		score += extra;
		// A hit gives back two lifes but never more than three, which is the number the sprites
		// can show.
		lifes = Mathf.Clamp (lifes + 2, 0, 3);
		GetComponent<LevelManager> ().AddExtra (extra);
	}
	
	/// <summary>
	/// Gets the dificulty.
	/// </summary>
	public int GetDificulty ()
	{
		// The range moves up with the launch count and with each life the player holds; for
		// example, 5 launched and 2 lifes give Random.Range(4, 7), so 4 to 6, clamped to a valid
		// zombie index.
		return Mathf.Clamp (Random.Range (launched - (3 - lifes), launched + lifes), 0, zombies.Length - 1);
	}
}
