/*
 * Campaign level picker. OnEnable reads the selected and best levels from GameManager. Last and
 * Next move the selection by one, store it back, redraw through Set and play a sound. Set fills
 * the LevelScreen and the name, and shows each arrow only where a neighbouring level exists.
 */
using UnityEngine;

public class CampaignManager : MonoBehaviour 
{
	public LevelScreen lvlScreen;
	public EffectManager levelText;
	public GameObject back, next;

	public AudioSource audioSouce;
	public AudioClip changeLvlSound;

	/// <summary>
	/// Levels are numbered from 1; names is indexed with level minus 1, so level 1 shows
	/// "Tutorial".
	/// </summary>
	protected int selectedLevel = 1;
	protected int bestLevel = 1;
	protected string[] names = new string[]{"Tutorial", "Level 01", "Level 02", "Level 03", "Level 04", "Level 05", "Final Boss"};

	private void OnEnable()
	{
		selectedLevel = GameManager.instance.GetSelectedLevel();
		bestLevel = GameManager.instance.GetBestLevel();
		Set();
	}

	protected void Set()
	{
		lvlScreen.Set(selectedLevel);
		levelText.Text = names[selectedLevel - 1];
		back.SetActive(selectedLevel > 1);
		next.SetActive(selectedLevel < SaveGame.LEVELS);
		// At the best level reached, the next arrow stays visible but is greyed and its collider
		// is off, so the selection cannot pass that level.
		if (next.activeSelf)
        {
        	next.GetComponent<BoxCollider2D>().enabled = (selectedLevel != bestLevel);
        	next.GetComponent<SpriteRenderer>().color = (selectedLevel == bestLevel) ? Color.gray : Color.white;
        }
	}

	public void Last()
	{
		selectedLevel--;
		GameManager.instance.SetSelectedLevel(selectedLevel);
		Set();
		audioSouce.PlayOneShot(changeLvlSound, GameManager.instance.GetVolume());
	}

	public void Next()
	{
		selectedLevel++;
		GameManager.instance.SetSelectedLevel(selectedLevel);
		Set();
		audioSouce.PlayOneShot(changeLvlSound, GameManager.instance.GetVolume());
	}
}
