/*
 * Back button that plays the base click sound, then calls MenuManager.Back with save; Escape does
 * the same when useKey is set.
 */
using UnityEngine;

public class BackButton : Button 
{
	public bool save;
	public bool useKey = true;

	protected override void OnMouseDown()
	{
		base.OnMouseDown();
		manager.Back(save);
	}

	void Update()
	{
		if (useKey && Input.GetKeyUp(KeyCode.Escape))
			OnMouseDown();
	}
}
