/*
 * Destroys its game object after lifeTime seconds; subclasses can override the MustDestroy test.
 */
using UnityEngine;

public class Cleaner : MonoBehaviour 
{
	
	public float lifeTime = 1f;
	
	protected void Update () 
	{
		if(MustDestroy())
			Destroy(gameObject);
	}
	
	protected virtual bool MustDestroy()
	{
		lifeTime -= Time.deltaTime;
		return lifeTime < 0f;
	}

}
