// Plain stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. The host calls a
// MonoBehaviour's messages (Awake, OnEnable, Start, Update, ...) by name; see Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each component reaches its object, and through it the transform and tag, by the go field
	/// that GameObject.AddComponent sets.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public Transform transform { get { return go.transform; } }
		public GameObject gameObject { get { return go; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponents<T>() { return go.GetComponentsList<T>().ToArray(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentRef)
				if (t.go.activeInHierarchy)
				{
					T found = t.go.GetComponent<T>();
					if (found != null) return found;
				}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Host.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enableSent;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Host.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				{
					Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
					if (co != null) co.method = methodName;
					return co;
				}
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		/// <summary>Stops this behaviour's coroutines started by that method name.</summary>
		public void StopCoroutine(string methodName)
		{
			Host.StopRoutines(this, methodName);
		}
	}
}
