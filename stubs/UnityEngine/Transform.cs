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
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return parentRef == null ? localPos : parentRef.TransformPoint(localPos); }
			set { localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return parentRef == null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl); }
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
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentRef == null ? local : Matrix4x4.Multiply(parentRef.localToWorldMatrix, local);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentRef == null ? q : parentRef.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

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
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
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
