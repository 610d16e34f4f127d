using UnityEngine;

public class PaintOrder : MonoBehaviour
{
	public int order = 0;

	// Use this for initialization
	void Start ()
	{
		// This is set once at Start, so later changes to order have no effect.
		GetComponent<Renderer> ().sortingOrder = order;
	}
	
}
