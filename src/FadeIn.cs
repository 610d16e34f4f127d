using UnityEngine;

/// <summary>
/// Off hides the sprite at once and lets it fade back in, so it flashes.
/// </summary>
public class FadeIn : MonoBehaviour {
	public float speed = 2.0f;

	protected bool on;

	public void Off() {
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Color c = renderer.color;
		c.a = 0.0f;
		renderer.color = c;
		on = true;
	}

	void Update() {
		if(!on) {
			return;
		}
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Color c = renderer.color;
		c.a = Mathf.Lerp(c.a, 1.0f, Time.deltaTime * speed);
		if(c.a > 0.99f) {
			c.a = 1.0f;
			on = false;
		}
		renderer.color = c;
	}
}
