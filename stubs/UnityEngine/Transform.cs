// Plain stand-in for the Unity engine: Transform, the hierarchy and the local and world placement
// of a GameObject (world values computed through the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRot = Quaternion.identity;

		internal Transform() { }

		/// <summary>
		/// Unlike Unity, this stub has no eulerAngles, Translate, Rotate, childCount or GetChild
		/// members.
		/// </summary>
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Normalize(value); } }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		/// <summary>
		/// Internal here, whereas Unity's lossyScale is a public read-only property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRot, localScale);
				return parentRef == null ? local : Matrix4x4.Multiply(parentRef.localToWorldMatrix, local);
			}
		}

		/// <summary>
		/// Internal here, as is InverseTransformPoint below; in Unity both are public methods of
		/// Transform.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRot * Vector3.Scale(localScale, p);
			return parentRef == null ? q : parentRef.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRot) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// Internal here, so game code cannot call SetParent; Unity's SetParent(Transform, bool) is
		/// public.
		/// </summary>
		internal void SetParent(Transform value, bool keepWorld)
		{
			if (value == parentRef) return;
			for (Transform t = value; t != null; t = t.parentRef)
				if (t == this) return;
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = value;
			if (value != null) value.children.Add(this);
			if (keepWorld)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			Host.SyncTree(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentRef != null) t = t.parentRef;
				return t;
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
		}

		/// <summary>The child at a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
	}
}
