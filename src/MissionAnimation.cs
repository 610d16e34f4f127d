using UnityEngine;

public class MissionAnimation : MonoBehaviour
{
	protected SpriteRenderer spriteRenderer;
	
	protected EffectManager effectManager;
	
	protected bool loading = false;
	
	protected Vector3 destination;
	
	protected bool erasing = false;
	
	protected Color original;

	void Init ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
		effectManager = GetComponentInChildren<EffectManager> ();
		destination = transform.localPosition;
		original = spriteRenderer.color;
	}
	
	/// <summary>
	/// The components and the color are cached on the first enable only, and every later enable
	/// replays the fade-in.
	/// </summary>
	void OnEnable ()
	{
		if (!spriteRenderer) {
			Init ();
		}
		
		transform.localScale = Vector3.one;
		erasing = false;
		loading = true;
		// The color read on the first enable is the target of every fade-in.
		spriteRenderer.color = new Color (original.r, original.g, original.b, 0.0f);
		effectManager.PlayAnimation (0.0f);
	}

	public void Erase ()
	{
		erasing = true;
	}

	public void SetText (string text)
	{
		effectManager.Text = text;
	}
	
	public void PlayText ()
	{
		effectManager.PlayAnimation (0.0f);
	}
	
	void Update ()
	{
		if (loading) {
			spriteRenderer.color = Color.Lerp (spriteRenderer.color, original, Time.deltaTime * 0.5f);
			
			// The Lerp only nears the target, so the fade-in stops at alpha 0.75 rather than at
			// the target itself.
			if (spriteRenderer.color.a > 0.75f) {
				loading = false;
			}
		}
		
		if (erasing) {
			transform.localScale = Vector3.Lerp (transform.localScale,
				new Vector3 (12.0f, 0.1f, 1.0f),
				Time.deltaTime * 20.0f);
			
			// The banner shrinks into a thin line and turns itself off once x passes 10, which is
			// short of the target of 12.
			if (transform.localScale.x > 10.0f) {
				gameObject.SetActive (false);
			}
		}
		
		transform.localPosition = Vector3.Lerp (transform.localPosition, destination, Time.deltaTime * 3.0f);
	}
	
	public void SetDestination (Vector3 dest)
	{
		destination = dest;
	}
}
