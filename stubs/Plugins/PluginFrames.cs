// Plain stand-in for the plugins' native side calling back later: it runs the callbacks that a real
// plugin raises some time after the call, on the engine's next frame update, once the caller has
// finished what it was doing.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginFrames : MonoBehaviour
{
	static PluginFrames runner;
	static readonly List<Action> queue = new List<Action>();

	internal static void Later(Action action)
	{
		if (runner == null)
		{
			GameObject holder = new GameObject("PluginFrames");
			DontDestroyOnLoad(holder);
			runner = holder.AddComponent<PluginFrames>();
		}
		queue.Add(action);
	}

	void Update()
	{
		Action[] due = queue.ToArray();
		queue.Clear();
		foreach (Action action in due)
			action();
	}

	internal static void Reset()
	{
		queue.Clear();
		runner = null;
	}
}
