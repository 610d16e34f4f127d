// Plain stand-in for the Unity engine: GameObject, a named holder of components in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its Transform as the first entry of its component list, and registers itself and every
	/// component it adds with Host, whose live objects the static Find methods search.
	/// </summary>
	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeFlag = true;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] internal bool isPrefab;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Host.Register(this);
			Host.Register(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public int layer { get; set; }
		/// <summary>
		/// The setter stores any string, where Unity throws for a tag that is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeFlag; } }

		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentRef)
					if (!t.go.activeFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Host.SyncTree(transform);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		internal List<T> GetComponentsList<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list;
		}

		public T GetComponentInChildren<T>()
		{
			List<T> all = new List<T>();
			Collect(transform, all, true);
			return all.Count > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> all = new List<T>();
			Collect(transform, all, false);
			return all.ToArray();
		}

		// Depth first over the active objects of the hierarchy, as the engine does without
		// includeInactive.
		static bool Collect<T>(Transform t, List<T> into, bool first)
		{
			if (!t.go.activeInHierarchy) return false;
			foreach (Component c in t.go.components)
				if (c is T x && !c.destroyed) { into.Add(x); if (first) return true; }
			foreach (Transform child in t.children)
				if (Collect(child, into, first) && first) return true;
			return false;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return null;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.type != null && FindComponent(req.type) == null) AddComponent(req.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Host.FillSerialized(c, type, 0);
			c.go = this;
			components.Add(c);
			Host.Register(c);
			Host.Sync(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed && Host.Send(mb, methodName)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Host.LiveObjects())
					if (go.transform.parentRef == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
						if (t != null && t.go.activeInHierarchy) return t.go;
					}
				return null;
			}
			foreach (GameObject go in Host.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined simply finds nothing in this stub; Unity throws for it here
		/// and in FindGameObjectsWithTag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Host.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
