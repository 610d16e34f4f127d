/*
 * Credits roll. While it is enabled, the screen stays awake and menu music is off. The strip
 * scrolls from start to end over the clip's length, then background and logo fade to opaque white.
 */
using UnityEngine;

public class CreditsFilm : MonoBehaviour 
{
	public MenuManager manager;
	public SpriteRenderer background, logo;
	public Transform cinta;
	public float start;
	public float end;
	public AudioSource menuMusic;
	
	protected float scrollSpeed;

	void OnEnable()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AudioSource au = GetComponent<AudioSource>();
		au.time = 0; 
		// This speed makes the strip cover end minus start in exactly the clip length: from 0 to
		// 60 over a 120 s clip is 0.5 units per second.
		scrollSpeed = (end - start) / au.clip.length;
		cinta.transform.localPosition =  Vector3.zero + Vector3.up * start;
		background.color = Color.white;
		logo.color = new Color(1,1,1,.25f);
		menuMusic.enabled = false;
	}

	void OnDisable()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		menuMusic.enabled = true;
	}

	void Update()
	{
		cinta.transform.localPosition += Vector3.up * scrollSpeed * Time.deltaTime;
		// Within one unit of end, the strip snaps to end and the fade to white runs. Before that,
		// the background eases toward quarter alpha.
		if (cinta.transform.localPosition.y > end - 1)
		{
			cinta.transform.localPosition = Vector3.up * end;
			background.color = Color.Lerp(background.color, Color.white, Time.deltaTime * 1.5f);
			logo.color = Color.Lerp(logo.color, Color.white, Time.deltaTime * 1.5f);
		}
		else
		{
			background.color = Color.Lerp(background.color, new Color(1,1,1,.25f), Time.deltaTime);
		}
	}
}
