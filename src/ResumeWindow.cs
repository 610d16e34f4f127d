/*
 * Shows the end-of-level results. On enable it reads the LevelManager, stores the results and
 * achievements, fills the labels, pays the reward and starts the reward animations. The window
 * grows from zero scale and settles from a random rotation, and taps are ignored for four seconds.
 * On exit it advances progress when the best level was just played, then loads scene 1 with
 * menuScene set.
 */
using UnityEngine;
using System.Collections;

public class ResumeWindow : MonoBehaviour {

	public EffectManager levelText;
	public EffectManager timeTitle;
	public EffectManager timeValue;
	public EffectManager killedTitle;
	public EffectManager killedValue;
	public EffectManager extrasTitle;
	public EffectManager extrasValue;
	public EffectManager scoreTitle;
	public EffectManager scoreValue;
	public EffectManager rewardText;
	public EffectManager touchScreen;

	public int scene;
	
	public AudioClip touchSound;

	public GameObject loading;

	protected LevelManager manager;
	protected bool touched = false;
	protected float protection = 4f;

	void OnEnable() {
		// Update then brings scale and rotation toward one and identity.
		transform.localScale = Vector3.zero;
		transform.localRotation = Quaternion.Euler(new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));

		manager = GameManager.instance.GetLevelManager();
		float time = manager.GetTime();
		float score = manager.CalculateScore();
		int notes = manager.GetFoundedNotes();
		int selectedLevel = GameManager.instance.GetSelectedLevel();

		// A level with no notes counts as complete (1), and 2 of 4 notes gives 0.5.
		float ratioExtraNotes = manager.maxNotes > 0 ? (float)notes / (float)manager.maxNotes : 1;

		GameManager.instance.SetLevelData(selectedLevel, time, score, ratioExtraNotes);
		
		GameManager.instance.achievementsManager.LevelFinish(selectedLevel, score);

		levelText.Text = manager.GetLevelName();
		timeValue.Text = ToTimeString(time);
		killedValue.Text = manager.GetZombiesDead().ToString() + '/' + manager.GetTotalZombies().ToString();
		extrasValue.Text = notes.ToString() + '/' + manager.maxNotes.ToString();
		scoreValue.Text = ToScoreString(score);
		// Result rows draw at 50 and the reward and prompt at 100, so the latter draw over them.
		levelText.GetComponent<Renderer>().sortingOrder = 50;
		timeTitle.GetComponent<Renderer>().sortingOrder = 50;
		timeValue.GetComponent<Renderer>().sortingOrder = 50;
		killedTitle.GetComponent<Renderer>().sortingOrder = 50;
		killedValue.GetComponent<Renderer>().sortingOrder = 50;
		extrasTitle.GetComponent<Renderer>().sortingOrder = 50;
		extrasValue.GetComponent<Renderer>().sortingOrder = 50;
		scoreTitle.GetComponent<Renderer>().sortingOrder = 50;
		scoreValue.GetComponent<Renderer>().sortingOrder = 50;
		rewardText.GetComponent<Renderer>().sortingOrder = 100;
		touchScreen.GetComponent<Renderer>().sortingOrder = 100;
		// Reward example: score 12345 × 0.0005 = 6.17, floored to $6. It is added each time the
		// window is enabled.
		int cash = Mathf.FloorToInt(score * 0.0005f);
		rewardText.Text = "$" + cash.ToString();
		GameManager.instance.GetActualSave().AddMoney(cash);
		touchScreen.Text = touchScreen.Text;
		// The speed is divided by the time scale and the delays are multiplied by it. At 0.5, the
		// speed doubles and the 3.5 delay becomes 1.75.
		rewardText.m_animation_speed_factor /= Time.timeScale;
		touchScreen.m_animation_speed_factor /= Time.timeScale;
		rewardText.PlayAnimation(3.5f * Time.timeScale);
		touchScreen.PlayAnimation(4.5f * Time.timeScale);
	}

	protected string ToTimeString(float t) {
		int timeM = Mathf.FloorToInt(t / 60f);
		// For example, 125.7 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		int timeS = Mathf.FloorToInt(t - (timeM * 60));
		string tM = timeM < 10 ? "0" + timeM.ToString() : timeM.ToString();
		string tS = timeS < 10 ? "0" + timeS.ToString() : timeS.ToString();
		return tM + ":" + tS;
	}

	protected string ToScoreString(float s) {
		// The score is rounded first and grouped like money without "$": 1234567.6 gives
		// "1.234.568".
		string stringA = Mathf.RoundToInt(s).ToString();
		string stringB = string.Empty;
		int pos = 0;
		for(int i = stringA.Length - 1; i >= 0; i--) {
			if(pos > 0 && pos % 3 == 0) {
				stringB = '.' + stringB;
			}
			stringB = stringA[i] + stringB;
			pos++;
		}
		return stringB;
	}

	// Update is called once per frame
	void Update () {
		// Dividing deltaTime by timeScale gives a step that ignores slow motion, so growing and
		// the protection countdown keep real-time pace.
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, (Time.deltaTime / Time.timeScale) * 3.5f);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, (Time.deltaTime / Time.timeScale) * 3.5f);

		protection -= Time.deltaTime / Time.timeScale;
	}

	void OnMouseDown() {
		// Taps are ignored until protection reaches zero, and touched stops a second Exit from
		// starting.
		if(protection > 0f || touched) {
			return;
		}
		StartCoroutine("Exit");
	}

	protected IEnumerator Exit() {
		touched = true;
		loading.SetActive(true);
		int selectedLevel = GameManager.instance.GetSelectedLevel();
		int bestLevel = GameManager.instance.GetBestLevel();
		// Progress advances only when the level just finished is the best level. The selection
		// then moves to the new best.
		if(selectedLevel == bestLevel) {
			GameManager.instance.NextLevel();
			GameManager.instance.SetSelectedLevel(GameManager.instance.GetBestLevel());
			GameManager.instance.SaveGame();
		}
		GetComponent<AudioSource>().PlayOneShot(touchSound, GameManager.instance.GetVolume(1f));
		yield return new WaitForSeconds(touchSound.length * Time.timeScale);
		// menuScene tells MenuManager.Start which screen to open after scene 1 loads.
		GameManager.instance.menuScene = scene;
		GameManager.instance.LoadLevel(1);
	}
}
