// Stand-in for Unity: meshes, materials, textures, lights and cameras keep what the scripts set; nothing is rendered and there is no physics.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine {
	/// <summary>
	/// Scripts set mesh, material, texture, lighting and camera data as plain fields and read the
	/// same values back. EncodeToPNG flips the rows and hands them to StbImageWriteSharp.
	/// </summary>
	public enum TextureWrapMode { Repeat, Clamp }

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear() {
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		// normals serve lighting only
		public void RecalculateNormals() {
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();

		internal override Component CopyTo(GameObject go) {
			var c = (MeshFilter)base.CopyTo(go);
			c.mesh = new Mesh();
			return c;
		}
	}

	public class MeshCollider : Component {
		public Mesh sharedMesh;
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) {
			return new Shader { name = name };
		}
	}

	public class Material : Object {
		public Shader shader;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		public void SetTexture(string name, Texture value) {
			textures[name] = value;
		}

		public Texture GetTexture(string name) {
			return textures.GetValueOrDefault(name);
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public int width;
		public int height;
		public TextureWrapMode wrapMode;
		Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y) {
			return pixels[y * width + x];
		}

		public void Apply() {
		}

		// row 0 is the bottom row, as in Unity
		public byte[] EncodeToPNG() {
			var data = new byte[pixels.Length * 4];
			for(var y = 0; y < height; y++)
				for(var x = 0; x < width; x++) {
					var c = GetPixel(x, height - 1 - y);
					var i = (y * width + x) * 4;
					data[i] = Byte(c.r);
					data[i + 1] = Byte(c.g);
					data[i + 2] = Byte(c.b);
					data[i + 3] = Byte(c.a);
				}
			var png = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		static byte Byte(float f) {
			return (byte)System.Math.Round(Mathf.Clamp(f, 0, 1) * 255);
		}
	}

	public static class RenderSettings {
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
		public static Color ambientLight;
		public static Material skybox;

		internal static void Clear() {
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
			fogDensity = 0.01f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
			skybox = null;
		}
	}

	public class Camera : Component {
		public Color backgroundColor;

		// the live camera tagged MainCamera
		public static Camera main {
			get { return System.Array.Find(FindObjectsOfType<Camera>(), c => c.gameObject.tag == "MainCamera"); }
		}
	}

	public class Light : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	// moves its transform as asked: no collisions
	public class CharacterController : Component {
		public void Move(Vector3 motion) {
			transform.position += motion;
		}
	}
}
