/*
 * Fans a row of link sprites out to the left of this object and folds them back when clicked. Each
 * click flips playing and plays a sound. Update moves one link at a time, tracked by index, easing
 * it toward its slot and stepping index once it is within 0.1 units. Links already out fade to
 * opaque white or back to transparent, and clicking mid-animation reverses from the current link.
 */
using UnityEngine;

public class SocialShow : MonoBehaviour {
    
    public AudioSource audioSource = null;
    public AudioClip forwardSound = null;
    public AudioClip reverseSound = null;
    public SpriteRenderer[] links = null;

    public float xDistance = 0.75f;

    protected bool playing = false;
    protected int index = 0;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < links.Length; i++) {
            // Closed slot i lies i spacings left, just behind on z, and the open slot is one
            // further. With xDistance 0.75, link 2 rests 1.5 units left and opens to 2.25.
            links[i].transform.position = transform.position + Vector3.left * xDistance * i + Vector3.forward * 0.01f;
            links[i].color = new Color (1, 1, 1, 0);
        }
	}

    private void OnMouseDown () {
        playing = !playing;
        audioSource.PlayOneShot (playing ? forwardSound : reverseSound, GameManager.instance.GetVolume (1.0f));
    }

    // Update is called once per frame
    void Update () {
        if (playing) {

            // Closing leaves index at -1, so it is raised back to 0 before opening again.
            if (index < 0) index = 0;
            if (index < links.Length) {
                Vector3 target = transform.position + Vector3.left * xDistance * (index + 1) + Vector3.forward * 0.01f;
                links[index].transform.position = Vector3.Lerp (links[index].transform.position, target, Time.deltaTime * 10f);
                if (Vector3.Distance (links[index].transform.position, target) < 0.1f) {
                    links[index].transform.position = target;
                    index++;
                    if (index < links.Length) audioSource.PlayOneShot (forwardSound, GameManager.instance.GetVolume (1.0f));
                }
            }

            // Fades in the links already out plus the one moving.
            float end = Mathf.Min (index + 1, links.Length);
            for (int i = 0; i < end; i++) links[i].color = Color.Lerp (links[i].color, Color.white, Time.deltaTime * 10f);

        } else {

            // Opening leaves index equal to the number of links, so it is pulled back to the last
            // link.
            if (index >= links.Length) index = links.Length - 1;
            if (index >= 0) {
                Vector3 target = transform.position + Vector3.left * xDistance * index + Vector3.forward * 0.01f;
                links[index].transform.position = Vector3.Lerp (links[index].transform.position, target, Time.deltaTime * 10f);
                if (Vector3.Distance (links[index].transform.position, target) < 0.1f) {
                    links[index].transform.position = target;
                    index--;
                    if (index >= 0) audioSource.PlayOneShot (reverseSound, GameManager.instance.GetVolume (1.0f));
                }
            }

            // Fades the links from the current one to the end, so a link that is folding back goes
            // transparent as it moves.
            float start = Mathf.Max (0, index);
            for (int i = links.Length - 1; i >= start; i--) links[i].color = Color.Lerp (links[i].color, new Color(1, 1, 1, 0), Time.deltaTime * 10f);

        }
    }
}
