/*
 * Startup screen that waits on GameManager.loadedServices, loads scene 1 once and drifts an icon
 * meanwhile.
 */
using UnityEngine;
using System;

public class LoadingScreen : MonoBehaviour 
{
	public Transform loadingIcon;
	protected Vector3 destination;
	protected bool loading;
	protected bool loaded;

	protected float timer;

	void Update () 
	{
        int loadedServices = GameManager.instance.loadedServices;
        timer += Time.deltaTime;
        // A timeout forces completion after 15 s plus 5 s per service loaded at that moment,
        // treating the count as 10. With 2 services loaded, that is 25 s.
        if (timer > 15 + (loadedServices * 5))
        	loadedServices = 10;

        // Loads once more than 3 services are in after the first active frame, or at 10, including
        // by timeout. loaded prevents a second load.
        if (!loaded && ((loading && loadedServices > 3) || loadedServices == 10))
        {
            loaded = true;
            GameManager.instance.LoadLevel(1);
        }

	   	// The icon only moves once a service has loaded. The first such frame pins it at
	   	// destination; later frames ease it toward random points in a ±4 square, picking a new
	   	// point within 0.1.
	   	if (loadedServices > 0)
        {
	        if (loading)
	        {
	            loadingIcon.position = Vector3.Lerp(loadingIcon.position, destination, Time.deltaTime * 0.5f);
	            if (Vector3.Distance(loadingIcon.position, destination) < 0.1f)
	                destination = new Vector3(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(-4f, 4f), 0);
	        }
	        else if (loadedServices < 10)
	            loadingIcon.position = destination;
	        
	        if (!loading)
	            loading = true;
	   }
	}
}
