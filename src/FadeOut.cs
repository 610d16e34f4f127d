using UnityEngine;

/// <summary>
/// On shows the sprite at full alpha, then after delay seconds fades it out.
/// </summary>
public class FadeOut : MonoBehaviour {
	public float delay = 1.0f;
	public float speed = 2.0f;

	protected bool on;
	protected float timer;

	public void On() {
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Color c = renderer.color;
		c.a = 1.0f;
		renderer.color = c;
		timer = delay;
		on = true;
	}

	void Update() {
		if(!on) {
			return;
		}
		timer -= Time.deltaTime;
		if(timer > 0) {
			return;
		}
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Color c = renderer.color;
		c.a = Mathf.Lerp(c.a, 0.0f, Time.deltaTime * speed);
		if(c.a < 0.01f) {
			c.a = 0.0f;
			on = false;
		}
		renderer.color = c;
	}
}
