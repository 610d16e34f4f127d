using UnityEngine;
using System.Collections.Generic;


public class MeshCombiner : MonoBehaviour
{
	public bool activated;
	public Material[] materials;
	
	//All gameobjects combined
	protected List<GameObject> combined = new List<GameObject>();
	
	/// <summary>
	/// Two passes over the children: the first counts per material to size each array exactly, the
	/// second fills them.
	/// </summary>
	private void Awake ()
	{
		//Combine childs with same material
		
		//First, count all children with all materials and initialize CombineInstance[][]
		int[] cms = new int[materials.Length];
		MeshFilter[] mfs = GetComponentsInChildren<MeshFilter>();
		for(int cur = 0; cur < mfs.Length; cur++)
		{
			int type = -1;
			for(int i = 0; i < materials.Length; i++)
				if(mfs[cur].GetComponent<Renderer>().material.name.Contains(materials[i].name))
				{
					type = i;
					break;
				}

			if(type >= 0)
				cms[type]++;
		}

		//Then, collect all meshes that use each material.
		bool[] used = new bool[materials.Length];
		CombineInstance[][] combine = new CombineInstance[materials.Length][];
		for(int i = 0; i < cms.Length; i++)
		{
			combine[i] = new CombineInstance[cms[i]];
			// Counts are reused as write positions for the second pass.
			cms[i] = 0;//iterators
		}

		for(int cur = 0; cur < mfs.Length; cur++)
		{
			int type = -1;
			for(int i = 0; i < materials.Length; i++)
				if(mfs[cur].GetComponent<Renderer>().material.name.Contains(materials[i].name))
				{
					type = i;
					break;
				}

			if(type>=0)
			{
				used[type] = true;
				combine[type][cms[type]].mesh = mfs[cur].sharedMesh;
				// World matrices are baked into vertices, so the combined object stands at the
				// world origin.
				combine[type][cms[type]].transform = mfs[cur].transform.localToWorldMatrix;
				cms[type]++;
				
				//Now we destroy current objecte completelly
				GameObject go = mfs[cur].gameObject;
				// Only renderer and filter go; the child GameObject and its other components
				// remain.
				Destroy(go.GetComponent<MeshRenderer>());
				Destroy(go.GetComponent<MeshFilter>().mesh);
				Destroy(go.GetComponent<MeshFilter>());					
			}
		}
		
		//Finally, create each combined mesh
		for(int i = 0; i < materials.Length; i++)
		{
			//Use it
			if(used[i])
			{
				//Create new gameobject
				GameObject go = new GameObject(materials[i].name);
				go.transform.position = Vector3.zero;
				go.transform.rotation = Quaternion.identity;
				
				//Create filter, combine and set mesh
				MeshFilter mf = go.AddComponent<MeshFilter>();
				mf.mesh.CombineMeshes(combine[i]);
				
				//Create mesh renderer, and assign material				
				MeshRenderer rend = go.AddComponent<MeshRenderer>();
				// One combined object per material; meshes using other materials stay untouched.
				rend.material = materials[i];
				
				//Make it child
				go.transform.parent = transform;
				
				//Set in global layer
				go.layer = LayerMask.NameToLayer("Escenario");
								
				//Add to list & Set activation
				combined.Add(go);
				// Combined meshes start hidden unless activated is set.
				go.SetActive(activated);
				
			}
		}
		
		//Destroy unused meshes
		Resources.UnloadUnusedAssets();
	}
	
	//Get all children combined gameobjects 
	public GameObject[] GetCombined()
	{
		return combined.ToArray();
	}
	
	//In Editor debug
	private void OnDrawGizmosSelected()
	{
		//Center
		MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
		if(rends.Length == 0)
			return;
		Vector3 center = rends[0].transform.position;
		for(int i = 1; i < rends.Length; i++)
		{
			// Running halfway average, not a true centroid: later renderers weigh more.
			if( ! combined.Contains(rends[i].gameObject))
				center += (rends[i].transform.position - center) * 0.5f;
		}
		
		//draw
		Gizmos.color = new Color(1f,1f,1f,0.5f);
		foreach(MeshRenderer rend in rends)
			Gizmos.DrawLine(center, rend.transform.position);
	}
	
	//Debug gizmeos (no select)
	public void OnDrawGizmos()
	{
		//Center
		MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
		if(rends.Length == 0)
			return;
		Vector3 center = rends[0].transform.position;
		for(int i = 1; i < rends.Length; i++)
		{
			if( ! combined.Contains(rends[i].gameObject))
				center += (rends[i].transform.position - center) * 0.5f;
		}
		
		Gizmos.DrawIcon(center, "CombinerIcon.png");
	}
}
