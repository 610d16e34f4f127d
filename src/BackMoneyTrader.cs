/*
 * On click, plays the clip at game volume, shows the trader object and hides parent, swapping one
 * panel for the other.
 */
using UnityEngine;

public class BackMoneyTrader : MonoBehaviour
{	
	public GameObject parent, trader;
	public AudioSource audioSource;
	public AudioClip audioClip;

    private void OnMouseDown()
    {
    	audioSource.PlayOneShot(audioClip, GameManager.instance.GetVolume());
    	trader.SetActive(true);
    	parent.SetActive(false);
    }
}
