/*
 * When enabled, shows the saved best wave and best score for map. map is offset by 9 to index the
 * save's wave data, so map 9 reads entry 0.
 */
using UnityEngine;

public class LoadWaveScore : MonoBehaviour 
{
	public EffectManager waveText, scoreText;
	public int map = 9;

	private void OnEnable()
	{
		int level = map - 9;
		int[] waveData = GameManager.instance.GetActualSave().GetWaveData(level);
		waveText.Text = waveData[0].ToString();
		scoreText.Text = "Best Score: " + waveData[1].ToString();
	}
}
