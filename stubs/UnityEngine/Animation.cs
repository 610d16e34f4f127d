// Plain stand-in for the Unity engine: Animator and animation data. No clips play: the Animator
// keeps its parameters, gives bone Transforms, and calls OnAnimatorMove each frame that time runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The engine's numbering, for the bones the game uses.
	public enum HumanBodyBones
	{
		Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4,
		Spine = 7, Neck = 9, Head = 10, LeftUpperArm = 13, RightUpperArm = 14, LeftLowerArm = 15, RightLowerArm = 16
	}

	/// <summary>No state machine runs, so no state matches a name or a tag.</summary>
	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
		public bool IsTag(string tag) { return false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1;
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Vector3 rootPosition { get { return transform.position; } }
		public Quaternion rootRotation { get { return transform.rotation; } }

		/// <summary>The descendant named after the bone (as a scene names them), or else a child
		/// object of that name made on first use.</summary>
		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			string boneName = bone.ToString();
			Transform found = Named(transform, boneName);
			if (found != null) return found;
			GameObject made = new GameObject(boneName);
			made.transform.SetParent(transform, false);
			return made.transform;
		}

		static Transform Named(Transform t, string name)
		{
			foreach (Transform c in t.children)
			{
				if (c.gameObject.name == name && !c.destroyed) return c;
				Transform deeper = Named(c, name);
				if (deeper != null) return deeper;
			}
			return null;
		}

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

		// Like the engine's animation update, it does not run while time stands still.
		internal static void Tick()
		{
			if (Time.deltaTime <= 0) return;
			foreach (Animator a in Host.Live<Animator>())
				if (a.enabled && !a.destroyed)
					foreach (MonoBehaviour mb in a.gameObject.GetComponentsList<MonoBehaviour>())
						if (mb.enableSent && mb.started) Host.Send(mb, "OnAnimatorMove");
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public float time { get; }
		public float value { get; }
	}

	/// <summary>Evaluate interpolates its keys in straight lines and holds the end values outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
