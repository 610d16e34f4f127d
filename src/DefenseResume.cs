/*
 * Results panel for a finished defense level. OnEnable reads time and score from the LevelManager
 * and the counts from Defense, fills the texts, adds a cash reward to the save and starts the
 * reward and prompt animations. Update grows and untwists the panel from a random spin. A click
 * after a four-second guard saves, stores scene as the menu scene and loads scene 1. Timing
 * divides by Time.timeScale so it follows real seconds.
 */
using UnityEngine;
using System;

public class DefenseResume : MonoBehaviour
{
	public Defense defense;
	public EffectManager levelText;
	public EffectManager timeTitle, timeValue;
	public EffectManager killedTitle, killedValue;
	public EffectManager survivorsTitle, survivorsValue;
	public EffectManager scoreTitle, scoreValue;
	public EffectManager rewardText;
	public EffectManager touchScreen;
	public int scene;

	protected LevelManager manager;
	protected float protection = 4f;

	void OnEnable()
	{
		// The panel starts at zero scale and a random rotation, and Update eases both to identity.
		transform.localScale = Vector3.zero;
		transform.localRotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f)));

		manager = GameManager.instance.GetLevelManager();
		float t = manager.GetTime();
		float s = manager.CalculateScore();

		levelText.Text = "Defense";
		GameManager.instance.achievementsManager.DefenderWin(t);

		float zs = defense.ZombiesSpawned();
		float zd = defense.ZombiesSaved();
		float ss = defense.SurvivorsSpawned();
		float sd = defense.SurvivorsSaved();
		// diff is spawned minus ZombiesSaved, shown as the killed count over the spawned count.
		float diff = zs - zd;
		timeValue.Text = ToTimeString(t);
		killedValue.Text = diff.ToString() + "/" + zs;
		survivorsValue.Text = sd.ToString() + "/" + ss.ToString();

		// A higher sortingOrder draws later within a layer, so the reward and prompt at 100 sit
		// over the other texts at 50.
		levelText.GetComponent<Renderer>().sortingOrder = 50;
		timeTitle.GetComponent<Renderer>().sortingOrder = 50;
		timeValue.GetComponent<Renderer>().sortingOrder = 50;
		killedTitle.GetComponent<Renderer>().sortingOrder = 50;
		killedValue.GetComponent<Renderer>().sortingOrder = 50;
		survivorsTitle.GetComponent<Renderer>().sortingOrder = 50;
		survivorsValue.GetComponent<Renderer>().sortingOrder = 50;
		rewardText.GetComponent<Renderer>().sortingOrder = 100;
		touchScreen.GetComponent<Renderer>().sortingOrder = 100;

		// Reward adds 0.05% of score, up to 500 for survivors saved and up to 100 for kills; with
		// none spawned, that part gives nothing.
		int reward = Mathf.FloorToInt(s * .0005f + (ss > 0 ? sd / ss * 500 : 0) + (zs > 0 ? diff / zs * 100 : 0));
		// Example: score 20000, 3 of 4 survivors saved and 30 of 40 zombies killed gives floor(10
		// + 375 + 75) = 460.
		rewardText.Text = "$" + reward.ToString();
		GameManager.instance.GetActualSave().AddMoney(reward);

		touchScreen.Text = touchScreen.Text;

		// The speed factor is divided by timeScale and the delays are multiplied by it, the same
		// compensation Update uses: at timeScale 0.5 the speed doubles and the 3.5 delay becomes
		// 1.75.
		rewardText.m_animation_speed_factor /= Time.timeScale;
		touchScreen.m_animation_speed_factor /= Time.timeScale;
		rewardText.PlayAnimation(3.5f * Time.timeScale);
		touchScreen.PlayAnimation(4.5f * Time.timeScale);
	}

	/// <summary>
	/// Formats seconds as zero-padded mm:ss: 125.7 gives "02:05".
	/// </summary>
	protected string ToTimeString(float t)
	{
		int m = Mathf.FloorToInt(t / 60f);
		int s = Mathf.FloorToInt(t - m * 60f);
		string mn = (m < 10) ? "0" + m.ToString() : m.ToString();
		string sg = (s < 10) ? "0" + s.ToString() : s.ToString();
		return mn + ":" + sg;
	}

	/// <summary>
	/// Rounds, then groups digits in threes with dots: 12345.6 gives "12.346".
	/// </summary>
	protected string ToScoreString(float s)
	{
		string t = Mathf.RoundToInt(s).ToString();
		string val = string.Empty;
		int cont = 0;
		for (int i = t.Length - 1; i >= 0; i--)
		{
			if (cont > 0 && cont % 3 == 0)
				val = "." + val; 
			val = t[i] + val;
			cont++;
		}
		return val;
	}
	
	void Update () 
	{
		// deltaTime divided by timeScale is real elapsed time, so the zoom and the guard countdown
		// keep pace however slowly the game runs.
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, (Time.deltaTime / Time.timeScale) * 3.5f);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, (Time.deltaTime / Time.timeScale) * 3.5f);
		protection -= Time.deltaTime / Time.timeScale;
	}

    private void OnMouseDown()
    {
    	// protection starts at 4 and counts down real seconds, so taps in the first four seconds
    	// are ignored.
    	if (protection > 0)
    		return;
    	GameManager.instance.SaveGame();
    	GameManager.instance.menuScene = scene;
    	GameManager.instance.LoadLevel(1);
    }
}
