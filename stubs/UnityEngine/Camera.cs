// Plain stand-in for the Unity engine: Camera, with a plain projection (perspective by vertical
// field of view, or orthographic by half height) over the whole screen. It also finds the object a
// click lands on, for OnMouseDown/OnMouseUp.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		/// <summary>The drawing order: a camera of higher depth is drawn over, and clicked before, the others.</summary>
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; } = 5;
		public int cullingMask { get; set; } = -1;
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.Live<Camera>())
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras { get { return Host.Live<Camera>().FindAll(c => c.enabled).ToArray(); } }

		float Aspect { get { return pixelWidth / pixelHeight; } }
		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic)
				return new Vector3(0.5f + l.x / (orthographicSize * Aspect) * 0.5f, 0.5f + l.y / orthographicSize * 0.5f, l.z);
			float d = l.z == 0 ? 1e-6f : l.z;
			return new Vector3(0.5f + l.x / (d * TanHalf * Aspect) * 0.5f, 0.5f + l.y / (d * TanHalf) * 0.5f, l.z);
		}

		internal Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float x = 2 * s.x / pixelWidth - 1, y = 2 * s.y / pixelHeight - 1;
			Vector3 l = orthographic
				? new Vector3(x * orthographicSize * Aspect, y * orthographicSize, s.z)
				: new Vector3(x * TanHalf * Aspect * s.z, y * TanHalf * s.z, s.z);
			return transform.position + transform.rotation * l;
		}

		// From the pixel on the near plane (the camera itself in perspective) along the view.
		void ScreenRay(Vector3 s, out Vector3 origin, out Vector3 dir)
		{
			origin = ScreenToWorldPoint(new Vector3(s.x, s.y, 0));
			dir = orthographic ? transform.forward : (ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - origin).normalized;
		}

		/// <summary>The object whose collider (3D, or BoxCollider2D) is nearest along the ray through a
		/// screen pixel: the cameras from the highest depth down, and the first that hits wins; its culling
		/// mask applies and the Ignore Raycast layer is skipped. At equal distance the later-made collider wins.</summary>
		internal static GameObject Pick(Vector3 screen)
		{
			foreach (Camera cam in allCameras.OrderByDescending(c => c.depth))
			{
				cam.ScreenRay(screen, out Vector3 o, out Vector3 d);
				GameObject best = null;
				float bestT = float.MaxValue;
				foreach (Component c in Host.Live<Component>())
				{
					Bounds box;
					if (c is Collider col && col.enabled) box = col.WorldBox();
					else if (c is BoxCollider2D b2 && b2.enabled) box = b2.WorldBox();
					else continue;
					int layer = c.gameObject.layer;
					if (layer == 2 || (cam.cullingMask & (1 << layer)) == 0) continue;
					if (Physics.RayBox(o, d, box, out float t, out Vector3 n) && t <= bestT + 1e-5f)
					{
						bestT = Math.Min(t, bestT);
						best = c.gameObject;
					}
				}
				if (best != null) return best;
			}
			return null;
		}
	}
}
