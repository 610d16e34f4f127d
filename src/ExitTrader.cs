/*
 * Closes the trader: restores normal time scale, plays the exit sound and hides the trader object.
 */
using UnityEngine;

public class ExitTrader : MonoBehaviour
{	
	public GameObject trader;
	public AudioSource audioSource;
	public AudioClip exitSound;

    private void OnMouseDown()
    {
    	Time.timeScale = 1;
    	audioSource.PlayOneShot(exitSound, GameManager.instance.GetVolume());
    	trader.SetActive(false);
    }
}
