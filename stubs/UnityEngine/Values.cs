// Plain stand-in for the Unity engine: Color, Rect, Bounds and LayerMask.
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Vector2 size { get { return new Vector2(width, height); } }

		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		/// <summary>
		/// Read-only here; Unity's Bounds lets center and extents be set, and its min and max are
		/// public.
		/// </summary>
		public Vector3 center { get; }
		public Vector3 extents { get; }
		public Vector3 size { get { return extents * 2; } }
		internal Vector3 min { get { return center - extents; } }
		internal Vector3 max { get { return center + extents; } }

		internal static Bounds FromMinMax(Vector3 min, Vector3 max) { return new Bounds((min + max) * 0.5f, max - min); }
	}

	public struct LayerMask
	{
		// The layer names the game uses: Unity's built-in ones at their numbers, the game's from 8.
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Weapon", "Escenario", "Zombie", "Melee" };

		public int value { get; set; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.value = v; return m; }
	}
}
