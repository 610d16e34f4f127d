// Plain stand-in for the Unity engine: the host's inner workings - the object registry, the
// lifecycle messages called by name, coroutines, destruction, Instantiate's copy and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
		static int suspended;
		static int frameCount, fixedCount;
		static float fixedAccumulator;
		static GameObject mouseTarget;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(Component c) { components.Add(c); }

		internal static bool IsPrefab(GameObject go) { return go.transform.root.go.isPrefab; }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !IsPrefab(go)) yield return go;
		}

		/// <summary>Live components of a type on active objects, in creation order.</summary>
		internal static List<T> Live<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed && c.go.activeInHierarchy && !IsPrefab(c.go)) list.Add(t);
			return list;
		}

		// ---- messages ----

		static MethodInfo FindMessage(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (messageCache.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			messageCache[key] = found;
			return found;
		}

		/// <summary>Calls a message on a behaviour if its class has it; false when it has none.</summary>
		internal static bool Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, args.Length);
			if (m == null) return false;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return true;
		}

		/// <summary>Sends a message to every behaviour of an active object, enabled or not.</summary>
		internal static void SendToObject(GameObject go, string name, params object[] args)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Send(mb, name, args);
		}

		/// <summary>
		/// Exceptions are kept in Host.Exceptions and written to standard error, where Unity logs
		/// them to its own console.
		/// </summary>
		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine(e);
		}

		// ---- lifecycle ----

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its state.</summary>
		internal static void Sync(Component c)
		{
			if (suspended > 0 || !(c is MonoBehaviour mb) || c.destroyed) return;
			bool live = mb.go.activeInHierarchy && !IsPrefab(mb.go);
			if (live && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.destroyed) return;
				live = mb.go.activeInHierarchy && !IsPrefab(mb.go);
			}
			bool on = live && mb.enabled;
			if (on && !mb.enableSent)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!on && mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
			if (!live) StopRoutines(mb);
		}

		internal static void SyncTree(Transform t)
		{
			if (suspended > 0) return;
			foreach (Component c in t.go.components.ToArray()) Sync(c);
			foreach (Transform child in t.children.ToArray()) SyncTree(child);
		}

		static void SyncAll()
		{
			foreach (Component c in components.ToArray()) Sync(c);
		}

		static void RunStarts()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.enableSent && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Send(mb, "Start");
				}
		}

		static void Phase(string message)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.enableSent && mb.started && !mb.destroyed) Send(mb, message);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object o, float delay)
		{
			if (delay > 0) timedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
			else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		static void FlushDestroys()
		{
			for (int i = timedDestroys.Count - 1; i >= 0; i--)
				if (Time.time >= timedDestroys[i].Value)
				{
					QueueDestroy(timedDestroys[i].Key, 0);
					timedDestroys.RemoveAt(i);
				}
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go) DestroyObject(go);
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			var tree = new List<GameObject>();
			Gather(go.transform, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
			Transform p = go.transform.parentRef;
			if (p != null) p.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb) StopRoutines(mb);
				}
				g.destroyed = true;
			}
			if (mouseTarget == go) mouseTarget = null;
		}

		static void Gather(Transform t, List<GameObject> into)
		{
			into.Add(t.go);
			foreach (Transform child in t.children) Gather(child, into);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enableSent) { mb.enableSent = false; Send(mb, "OnDisable"); }
				if (mb.awoken) Send(mb, "OnDestroy");
				StopRoutines(mb);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// ---- Instantiate ----

		internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			suspended++;
			try
			{
				GameObject copy = CloneObjects(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				return copy;
			}
			finally { suspended--; }
		}

		static GameObject CloneObjects(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject c = new GameObject(s.name);
			map[s] = c;
			map[s.transform] = c.transform;
			c.layer = s.layer;
			c.tag = s.tag;
			c.activeFlag = s.activeFlag;
			Transform st = s.transform, ct = c.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			if (parent != null) { ct.parentRef = parent; parent.children.Add(ct); }
			foreach (Component comp in s.components)
			{
				if (comp is Transform || comp.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(comp.GetType(), true);
				n.go = c;
				c.components.Add(n);
				Register(n);
				map[comp] = n;
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CloneObjects(child.go, ct, map);
			return c;
		}

		// The engine copies what it serialises: for the game's classes the public fields (not
		// readonly, not [NonSerialized]); for its own, every field not marked [NonSerialized].
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Private fields marked [SerializeField] are skipped here for the game's
					// classes, though Unity's serialiser copies them.
					if (!engine && (!f.IsPublic || f.IsInitOnly)) continue;
					if (TryClone(f.GetValue(src), map, engine, depth, out object v)) f.SetValue(dst, v);
				}
			}
		}

		// A new behaviour's serialised fields hold what the engine's serialiser gives them: an empty
		// string, array or list, and a new instance of a [Serializable] class, never null.
		internal static void FillSerialized(object o, Type type, int depth)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Only public fields are filled here; Unity's serialiser also gives private
					// [SerializeField] fields these values.
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && !ft.IsAbstract && depth < 7 && ft.IsDefined(typeof(SerializableAttribute), false)
						&& !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object v = Activator.CreateInstance(ft);
						FillSerialized(v, ft, depth + 1);
						f.SetValue(o, v);
					}
				}
		}

		static bool TryClone(object v, Dictionary<object, object> map, bool engine, int depth, out object result)
		{
			result = v;
			if (v == null) return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out object m)) result = m;
				return true;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return true;
			if (v is Array a)
			{
				if (a.Rank != 1) return engine;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (TryClone(a.GetValue(i), map, engine, depth, out object e)) n.SetValue(e, i);
				result = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					n.Add(TryClone(item, map, engine, depth, out object e) ? e : null);
				result = n;
				return true;
			}
			if (engine || t.Assembly == typeof(Object).Assembly)
			{
				if (v is IDictionary d)
				{
					IDictionary n = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in d) n[e.Key] = e.Value;
					result = n;
				}
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || depth > 7) return false;
			object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, t, map, depth + 1);
			result = copy;
			return true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				if (!co.owner || !co.owner.go.activeInHierarchy) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				co.resumeFrame = (y is WaitForFixedUpdate ? fixedCount : frameCount) + 1;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			routines.Remove(co);
		}

		internal static void StopRoutines(MonoBehaviour mb, string method = null)
		{
			foreach (Coroutine co in routines.ToArray())
				if (co.owner == (object)mb && (method == null || co.method == method)) Finish(co);
		}

		enum Resume { AfterUpdate, Fixed, EndOfFrame }

		static void ResumeRoutines(Resume when)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done) continue;
				object w = co.waitingOn;
				bool ready;
				if (when == Resume.Fixed) ready = w is WaitForFixedUpdate && fixedCount >= co.resumeFrame;
				else if (when == Resume.EndOfFrame) ready = w is WaitForEndOfFrame;
				else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
				else if (w is Coroutine other) ready = other.done;
				else if (w is WaitForSeconds) ready = frameCount >= co.resumeFrame && Time.time >= co.resumeTime;
				else ready = frameCount >= co.resumeFrame;
				if (ready) Advance(co);
			}
		}

		// ---- the frame ----

		static void Frame()
		{
			frameCount++;
			Time.BeginFrame(FrameStep);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			// At most 50 fixed steps run in one frame and the leftover time is dropped; Unity
			// bounds this catch-up through Time.maximumDeltaTime instead.
			for (int i = 0; Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime; i++)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				if (i >= 50) { fixedAccumulator = 0; break; }
				Time.inFixedStep = true;
				Phase("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				fixedCount++;
				ResumeRoutines(Resume.Fixed);
				Time.inFixedStep = false;
			}
			MouseEvents();
			RunStarts();
			Phase("Update");
			ResumeRoutines(Resume.AfterUpdate);
			NavMeshAgent.Tick(Time.deltaTime);
			Animator.Tick();
			AudioSource.Tick(Time.unscaledDeltaTime);
			Phase("LateUpdate");
			labels.Clear();
			// OnGUI runs once per frame here; Unity calls it at least twice, for the layout and
			// repaint events, and again for input events.
			Phase("OnGUI");
			FlushDestroys();
			ResumeRoutines(Resume.EndOfFrame);
			FlushDestroys();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseUp are sent here; Unity also sends OnMouseEnter,
		/// OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
		/// </summary>
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = Camera.Pick(Input.mousePosition);
				if (mouseTarget) SendToObject(mouseTarget, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (mouseTarget) SendToObject(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
		}
	}
}
