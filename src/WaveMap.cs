/*
 * Shows one map from a list, starting at a random one, and steps forward or back through them with
 * wraparound.
 */
using UnityEngine;

public class WaveMap : MonoBehaviour {

	public GameObject[] maps;
	
	protected int index;

	// Use this for initialization
	void Start () {
		index = Random.Range(0, maps.Length);
		// Only the chosen map is activated here; the others are not deactivated.
		maps[index].SetActive(true);
	}

	// Next
	public void Next() {
		maps[index].SetActive(false);
		// Wraps forward: with 4 maps, index 3 goes to 0.
		index = (index+1)%maps.Length;
		maps[index].SetActive(true);
	}

	// Last
	public void Last() {
		maps[index].SetActive(false);
		index--;
		if(index < 0) {
			// Wraps backward: with 4 maps, index 0 goes to 3.
			index = maps.Length-1;
		}
		maps[index].SetActive(true);
	}

}
