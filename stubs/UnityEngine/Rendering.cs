// Plain stand-in for the Unity engine: renderers, sprites, materials, textures, meshes, particles.
// They keep the values the game reads back and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		/// <summary>This renderer's own material (made on first use).</summary>
		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}

		public Bounds bounds { get { return Physics.Box(transform, LocalBox); } }

		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		/// <summary>True while enabled on an active object whose bounds' centre some camera sees.</summary>
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				Vector3 c = bounds.center;
				foreach (Camera cam in Camera.allCameras)
				{
					if ((cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
					Vector3 v = cam.WorldToViewportPoint(c);
					if (v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1) return true;
				}
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		internal override Bounds LocalBox
		{
			get { return sprite ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
		}
	}

	/// <summary>1 x 1 around the pivot.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get; } = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		Color[] pixels;
		byte[] image;

		public Texture2D(int width, int height) { pixels = new Color[width * height]; }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); image = null; }

		public void Apply() { }

		/// <summary>The bytes last loaded, or else the pixels as plain RGBA bytes (no real PNG).</summary>
		public byte[] EncodeToPNG()
		{
			if (image != null) return (byte[])image.Clone();
			var bytes = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++)
			{
				bytes[i * 4] = (byte)(Mathf.Clamp01(pixels[i].r) * 255);
				bytes[i * 4 + 1] = (byte)(Mathf.Clamp01(pixels[i].g) * 255);
				bytes[i * 4 + 2] = (byte)(Mathf.Clamp01(pixels[i].b) * 255);
				bytes[i * 4 + 3] = (byte)(Mathf.Clamp01(pixels[i].a) * 255);
			}
			return bytes;
		}

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			image = (byte[])data.Clone();
			return true;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }

		public void SetColor(string propertyName, Color color) { }
	}

	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh own;

		/// <summary>This filter's own mesh (made on first use).</summary>
		public Mesh mesh { get { return own ?? (own = new Mesh()); } }

		public Mesh sharedMesh { get; }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop() { }
	}
}
