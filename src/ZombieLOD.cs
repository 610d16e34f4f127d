/*
 * Shows one body variant chosen by three flags and, while it is visible, switches its detail level
 * by camera distance. Start prepares every CharLOD before the first SetBodyLod call, which needs
 * their renderers.
 */
using UnityEngine;

public class ZombieLOD : ControllerLOD
{
	public Extended.CharLOD[] lods;
		
	protected override void Start () 
	{	
		base.Start();
		foreach(Extended.CharLOD cLOD in lods)
			cLOD.SetLods();
		SetBodyLod(true,true,true);

	}

	public override void SetBodyLod(bool left, bool right, bool head)
	{			
		//Deactivate previous parent
		lods[selected].parent.SetActive(false);

		//lods
		selected = System.Convert.ToInt32((left?"1":"0") +
											(right?"1":"0") +
											(head?"1":"0"), 2);
											
		//Activate parent
		lods[selected].parent.SetActive(true);
		// The flags read as binary with left as the high bit, so left and head give 101, index 5,
		// and all three give 7. The new variant starts at level 0.
		lods[selected].Manage(0);
	}

	protected override void LateUpdate() 
	{
		if(lods[selected].isVisible())
		{			
			//Search for camera
			if ( ! cam)
			{
				GameObject camObj = GameObject.Find("PlayerCamera");
				if(camObj)
					cam = camObj.GetComponent<Camera>();
				else
					return;
			}
				
			//Calc distance
			Transform camT = cam.transform;
			float fov = cam.fieldOfView;
			float distToTarget = Vector3.Distance(camT.position, 
												transform.position + 
												transform.up*size);
			// This is the distance at which a body of height size fills the vertical view; with a
			// 60 degree fov and size 2 it is about 1.73.
			float fullVisibilityAt = size * 0.5f / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
			
			//Go through LODs from near to far			
			for(int i = 0; i < distances.Length; i++)
			{
				// The first threshold beyond the distance wins; past every threshold the level
				// stays unchanged.
				if(distToTarget < fullVisibilityAt * distances[i])
				{
					lods[selected].Manage(i);
					break;
				}
			}
		}
	}

	public override bool isVisible()
	{
		return lods[selected].isVisible();
	}

	public override void SetOffScreen (bool status)
	{
		lods[selected].SetOffscreen(status);
	}
}
