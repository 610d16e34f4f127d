// Plain stand-in for the Unity engine: Input. The host sets what is held for the coming frames with
// Host.SetInput; presses and releases are the changes from one frame to the next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only three keys exist here, with the values Unity gives them; Unity's KeyCode defines many
	/// more.
	/// </summary>
	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		K = 107
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// What the host holds for the coming frames, and this frame's and the last frame's state.
		static Vector3 nextMouse;
		static bool nextButton;
		static KeyCode[] nextKeys = new KeyCode[0];
		static Touch[] nextTouches = new Touch[0];
		static bool button, lastButton;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static Touch[] current = new Touch[0];

		internal static void Set(Vector3 mouse, bool mouseButton, KeyCode[] held, Touch[] touching)
		{
			nextMouse = mouse;
			nextButton = mouseButton;
			nextKeys = held ?? new KeyCode[0];
			nextTouches = touching ?? new Touch[0];
		}

		internal static void BeginFrame()
		{
			mousePosition = nextMouse;
			lastButton = button;
			button = nextButton;
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			keys.Clear();
			keys.UnionWith(nextKeys);
			var list = new List<Touch>();
			var seen = new HashSet<int>();
			foreach (Touch t in nextTouches)
			{
				Touch n = new Touch { fingerId = t.fingerId, position = t.position };
				if (fingers.TryGetValue(t.fingerId, out Vector2 was))
				{
					n.deltaPosition = t.position - was;
					n.phase = n.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				else n.phase = TouchPhase.Began;
				seen.Add(t.fingerId);
				list.Add(n);
			}
			foreach (KeyValuePair<int, Vector2> f in fingers)
				if (!seen.Contains(f.Key))
					list.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended });
			fingers.Clear();
			foreach (Touch t in nextTouches) fingers[t.fingerId] = t.position;
			current = list.ToArray();
		}

		internal static void Reset()
		{
			Set(Vector3.zero, false, null, null);
			mousePosition = Vector3.zero;
			button = lastButton = false;
			keys.Clear();
			lastKeys.Clear();
			fingers.Clear();
			current = new Touch[0];
		}

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		/// <summary>
		/// Only button 0 is tracked; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && button && !lastButton; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !button && lastButton; }

		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static bool GetKeyDown(string name)
		{
			// An unknown key name gives false here, where Unity throws an ArgumentException.
			return Enum.TryParse(name, true, out KeyCode k) && keys.Contains(k) && !lastKeys.Contains(k);
		}
	}
}
