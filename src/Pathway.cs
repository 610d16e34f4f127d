/*
 * Tracks each registered GameObject's progress along an ordered array of PathNode by keeping its
 * current index and remaining wait in a PathUser entry. Callers register first. They then step
 * with Next or Previous or jump with GoTo and GoToClosest, read nodes relative to their index, and
 * count waits down through getWaitTime. Finish drops the entry and returns next when allowed.
 * Every node lookup clamps its index, so an out-of-range index resolves to the first or last node.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathway : MonoBehaviour
{
	public class PathUser
	{
		public GameObject user;
		public int index;
		public float waiting;

		public PathUser(GameObject go)
		{
			user = go;
			index = 0;
		}
	}

	public PathNode[] nodes = null;
	public Transform next = null;
	public bool destroyOnFinish = false;

	protected List<PathUser> users = new List<PathUser>();

	public void RegisterUser(GameObject go)
	{
		// Needs a non-empty nodes array. Registering the same object twice adds a second entry,
		// and lookups return the earlier one.
		var user = new PathUser(go);
		users.Add(user);
		// Do not have to be the first
		user.waiting = getFirstNode().waitTime;
	}

	public void UnregisterUser(GameObject go)
	{
		var user = getUser(go);
		if(user != null)
			users.Remove(user);
	}

	protected PathUser getUser(GameObject go)
	{
		foreach(var u in users) {
			if(u.user == go)
				return u;
		}
		return null;
	}

	// --------

	protected PathNode getNode(int i)
	{
		// Example with 5 nodes: index -1 yields node 0 and index 7 yields node 4.
		return nodes[Mathf.Clamp(i, 0, nodes.Length-1)];
	}

	protected PathNode getNode(GameObject go)
	{
		var i = getNodeIndex(go);
		return getNode(i);
	}

	protected int getNodeIndex(GameObject go)
	{
		var user = getUser(go);
		if(user != null)
			return user.index;
		// An unregistered object reads as -1, which getNode clamps to node 0.
		return -1;
	}
		 
	// --------

	public float getWaitTime(GameObject go, float elapsed = 0f)
	{
		var user = getUser(go);
		// Each call subtracts elapsed, so passing a frame delta counts the wait down; calling with
		// the default 0 only reads it.
		user.waiting -= elapsed;
		return user.waiting;
	}

	public PathNode getFirstNode()
	{
		return getNode(0);
	}

	public PathNode getLastNode()
	{
		return getNode(nodes.Length-1);
	}

	public PathNode getPreviousNode(GameObject go)
	{
		var i = getNodeIndex(go) - 1;
		return getNode(i);
	}

	public PathNode getActualNode(GameObject go)
	{
		return getNode(go);
	}

	public PathNode getNextNode(GameObject go)
	{
		var i = getNodeIndex(go) + 1;
		return getNode(i);
	}

	public int getClosestNode(GameObject go)
	{
		int idx = -1;
		float dist = float.MaxValue;

		for(var i=0; i<nodes.Length; i++) {
			var d = Vector3.Distance(go.transform.position, nodes[i].transform.position);
			if(d < dist) {
				dist = d;
				idx = i;
			}
		}

		return idx;
	}

	// --------

	public bool Next(GameObject go)
	{
		var user = getUser(go);

		if(user != null) {
			user.index++;
			// With 3 nodes at index 2, the index becomes 3, the clamped lookup takes the last
			// node's wait, and false reports the end of the path.
			user.waiting = getActualNode(go).waitTime;
			return user.index < nodes.Length;
		}

		return false;
	}

	public bool Previous(GameObject go)
	{
		var user = getUser(go);

		if(user != null) {
			user.index--;
			user.waiting = getActualNode(go).waitTime;
			// Here true means the index went below 0, the reverse sense of Next's result.
			return user.index < 0;
		}

		return true;
	}

	public void GoTo(GameObject go, int to)
	{
		var user = getUser(go);
		user.index = Mathf.Clamp(to, 0, nodes.Length-1);
	}

	public void GoToClosest(GameObject go)
	{
		var closestNode = getClosestNode(go);
		GoTo(go, closestNode);
	}

	public Transform Finish(GameObject go, bool cont = true)
	{
		UnregisterUser(go);
		if(cont && next)
			return next;
		return null;
	}
}
