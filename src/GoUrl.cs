/*
 * Opens url on click, but only while the sprite's alpha is above 0.01.
 */
using UnityEngine;

public class GoUrl : MonoBehaviour 
{	
	public string url;

	private void OnMouseDown()
	{
    	if (GetComponent<SpriteRenderer>().color.a > .01f)
    		Application.OpenURL(url);
    }
}
