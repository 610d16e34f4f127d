/*
 * Level preview: Set shows the level's picture and the time and score stored for it. Levels are
 * numbered from 1, so levels is indexed at level minus 1.
 */
using UnityEngine;

public class LevelScreen : MonoBehaviour 
{
	public SpriteRenderer spriteRenderer;
	public Sprite[] levels;
	public EffectManager time;
	public EffectManager score;

	public void Set(int selectedLevel)
	{
		spriteRenderer.sprite = levels[selectedLevel - 1];
		// Element 0 is read as time in seconds and element 1 as score: 75 seconds shows "Time:
		// 01:15".
		float[] lvlData = GameManager.instance.GetLevelData(selectedLevel);
		time.Text = ToTimeString(lvlData[0]);
		score.Text = ToScoreString(lvlData[1]);
	}

	protected string ToTimeString(float t)
	{
		int m = Mathf.FloorToInt(t / 60f);
		int s = Mathf.FloorToInt(t - m * 60f);
		string mn = (m < 10) ? "0" + m.ToString() : m.ToString();
		string sg = (s < 10) ? "0" + s.ToString() : s.ToString();
		return "Time: " + mn + ":" + sg;
	}

	protected string ToScoreString(float s)
	{
		return "Score: " + Mathf.RoundToInt(s).ToString();
	}
}
