// Plain stand-in for the text-animation plugin's EffectManager, the game's animated text label: it keeps
// its text; it draws nothing, so its animations have nothing to play.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public float m_animation_speed_factor = 1f;

	public string Text { get; set; } = string.Empty;

	// The flag only tells the real label how to rebuild its mesh.
	public void SetText(string text, bool flag)
	{
		Text = text;
	}

	public void PlayAnimation(float delay = 0f)
	{
	}

	public void ResetAnimation()
	{
	}
}
