using UnityEngine;

/// <summary>
/// The "no connection" notice, resting inactive until Play: it shows at once, stays delay seconds,
/// then its sprites fade out and it switches itself off again.
/// </summary>
public class WifiMessage : MonoBehaviour {
	public float delay = 1.5f;
	public float speed = 2.0f;

	protected SpriteRenderer[] sprites;
	protected float timer;

	public void Play() {
		gameObject.SetActive(true);
		sprites = GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sprite in sprites) {
			Color c = sprite.color;
			c.a = 1.0f;
			sprite.color = c;
		}
		EffectManager[] texts = GetComponentsInChildren<EffectManager>();
		foreach(EffectManager text in texts) {
			text.PlayAnimation(0);
		}
		timer = delay;
	}

	void Update() {
		timer -= Time.deltaTime;
		if(timer > 0 || sprites == null) {
			return;
		}
		bool faded = true;
		foreach(SpriteRenderer sprite in sprites) {
			Color c = sprite.color;
			c.a = Mathf.Lerp(c.a, 0.0f, Time.deltaTime * speed);
			sprite.color = c;
			faded &= c.a < 0.05f;
		}
		if(faded) {
			gameObject.SetActive(false);
		}
	}
}
