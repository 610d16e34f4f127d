/*
 * Shows a tips panel that opens on a random tip and lets the user step forward or back through the
 * tip sprites with wraparound. While it is enabled, the menu's colliders are switched off and
 * their earlier states come back on disable.
 */
using UnityEngine;
using System;

public class TipManager : MonoBehaviour {
	public MenuManager manager;
	public SpriteRenderer ok;

	public SpriteRenderer tip;
	public Sprite[] tips;

	protected int index;
	protected BoxCollider2D[] colliders;
	protected bool[] colliderInfo;

	void OnEnable() {
		colliders = manager.GetColliders ();
		colliderInfo = new bool[colliders.Length];
		// Saving each collider's state lets OnDisable restore exactly what was enabled before.
		for (int i = 0; i < colliders.Length; i++) {
			colliderInfo [i] = colliders [i].enabled;
			colliders [i].enabled = false;
		}
		ok.enabled = GameManager.instance.tips;
		index = UnityEngine.Random.Range (0, tips.Length);
		tip.sprite = tips [index];
	}

	void OnDisable() {
		for (int i = 0; i < colliders.Length; i++)
			colliders [i].enabled = colliderInfo [i];
	}

	public void Next() {
		index = (index + 1) % tips.Length;
		tip.sprite = tips [index];
	}

	public void Back() {
		// Stepping back from 0 wraps to the last tip, mirroring the modulo in Next.
		index--;
		if (index < 0)
			index = tips.Length - 1;
		tip.sprite = tips [index];
	}

	public void Show() {
		GameManager.instance.SwitchTips ();
		ok.enabled = GameManager.instance.tips;
	}

	public void Close() {
		gameObject.SetActive (false);
	}
}
