using UnityEngine;

public class SoundVolume : MonoBehaviour {
    public enum AudioType
    {
        Sound,
        Music
    };
    
    public AudioType type;
    protected AudioSource audioSource;
    
    // Use this for initialization
	void Start () {
        // Needs an AudioSource on this GameObject.
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
        // Reapplied every frame, overwriting any other change to this source's volume.
        audioSource.volume =
            (type == AudioType.Music) ? GameManager.instance.GetMusicVolume(1f)
                : GameManager.instance.GetVolume(1f);
	}
}
