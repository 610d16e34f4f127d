/*
 * Scales and positions the crosshair and scope sprites in the orthographic GUI camera. The centre
 * point and four ticks are coloured and spread by Set, but only while the point is enabled. When a
 * scope exists, Start fits it to the screen height and stretches the two side fills over the
 * remaining width, then hides them.
 */
using UnityEngine;

public class Crossair : MonoBehaviour {

	public SpriteRenderer point;
	public SpriteRenderer up;
	public SpriteRenderer left;
	public SpriteRenderer down;
	public SpriteRenderer right;

	public SpriteRenderer scope;
	public SpriteRenderer fillLeft;
	public SpriteRenderer fillRight;

	private bool scopeActive = false;
	private bool pointActive = true;
	
	void Start () {
		
		if(scope)
		{
			Camera cam = transform.root.FindChild("GUICamera").GetComponent<Camera>();
			
			//DELTA SIZE
			float size = cam.orthographicSize;
			float aspect = (float)Screen.width / (float)Screen.height;
			
			float scopeTextureSize = 1024f / 100f;
			float imgPixelSize = 0.02f;
			// scopeTextureSize is 10.24 units, so this scale makes the scope span 2·size, which is
			// the full orthographic height.
			float scale = size * 2 / scopeTextureSize;
			
			// Half the screen width minus half the square scope is the uncovered band on each
			// side. With size 5 and 16:9, that is 8.89 − 5 = 3.89. Dividing by 0.02 gives an x
			// scale of about 194.
			float fill = ((size * aspect) - size) / imgPixelSize;
			
			//SCOPE
			scope.transform.localScale = new Vector3(scale, scale, 1);	
			
			//FILLS
			scopeTextureSize = 128f / 100f;
			scale = size * 2 / scopeTextureSize;
			fillLeft.transform.localScale = new Vector3(fill, scale, 1);
			fillRight.transform.localScale = new Vector3(fill, scale, 1);
			
			float gap = ((size * aspect) - size);
			// Centres each fill halfway between the scope edge and the screen edge (8.89 − 1.94 ≈
			// 6.94 in the example), slightly behind the scope on z.
			fillLeft.transform.localPosition = Vector3.left * (size * aspect - gap * 0.5f) + Vector3.forward * 0.9f;
			fillRight.transform.localPosition = Vector3.right * (size * aspect - gap * 0.5f) + Vector3.forward * 0.9f;
			
			DisableScope();
		}
	}
	
	public void SetPoint(bool a)
	{
		pointActive = a;
		point.enabled = a;
		up.enabled = a;
		left.enabled = a;
		down.enabled = a;
		right.enabled = a;
	}
	
	/// <summary>
	/// Does nothing while the point is disabled. A radius above zero moves the four ticks out to
	/// that distance, and zero or less hides them and leaves only the centre point.
	/// </summary>
	public void Set(Color color, float radius)
	{
		if(pointActive)
		{
			point.color = color;
			up.color = color;
			left.color = color;
			down.color = color;
			right.color = color;
			
			if(radius > 0)
			{
				up.enabled = true;
				left.enabled = true;
				down.enabled = true;
				right.enabled = true;
				
				up.transform.localPosition = Vector3.up * radius;
				left.transform.localPosition = Vector3.left * radius;
				down.transform.localPosition = Vector3.down * radius;
				right.transform.localPosition = Vector3.right * radius;
			}
			else
			{
				up.enabled = false;
				left.enabled = false;
				down.enabled = false;
				right.enabled = false;
			}
		}
	}
	
	public void SetScope(bool a)
	{
		scopeActive = a;
		if(scope)
		{
			scope.enabled = a;
			fillLeft.enabled = a;
			fillRight.enabled = a;
		}
	}
	
	public void EnablePoint()
	{
		SetPoint(true);
	}
	
	public void DisablePoint()
	{
		SetPoint(false);
	}
	
	public void EnableScope()
	{
		SetScope(true);
	}
	
	public void DisableScope()
	{
		SetScope(false);
	}
	
	public bool isPointActive()
	{
		return pointActive;
	}
	
	public bool isScopeActive()
	{
		return scopeActive;
	}
	
}
