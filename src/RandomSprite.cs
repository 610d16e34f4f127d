using UnityEngine;

public class RandomSprite : MonoBehaviour {

	public Sprite[] sprites;
	
	void OnEnable() {
		MenuManager manager = GetComponentInParent<MenuManager>();
		// Under a MenuManager, the index is GetLoadingScreen(5): either a fixed value or a random
		// 0–4.
		int i = manager != null ? manager.GetLoadingScreen(5) : Random.Range(0, sprites.Length);
		GetComponent<SpriteRenderer>().sprite = sprites[i];
	}
}
