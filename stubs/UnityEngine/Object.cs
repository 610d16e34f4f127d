// Plain stand-in for the Unity engine: Object, the base of every engine object. A destroyed Object
// equals null and converts to false; Destroy waits for the end of the frame or for a delay.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal readonly int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";
		static int lastId;

		public string name
		{
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set { if (this is Component c) c.gameObject.objectName = value; else objectName = value ?? ""; }
		}

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null || a.destroyed || b.destroyed)
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object x ? this == x : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>();
			GameObject copy = Host.CloneTree(source, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.SyncTree(copy.transform);
			return (Object)map[original];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Host.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		// The game looks for components only.
		public static T FindObjectOfType<T>() where T : Object
		{
			List<T> found = Host.Live<T>();
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Host.Live<T>().ToArray(); }

		/// <summary>The array is of the type asked for, so callers may cast it to that type's array.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Host.Live<Component>().FindAll(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}
}
