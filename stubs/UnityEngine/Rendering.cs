// Stand-in for UnityEngine rendering: Shader, Material, Texture, Texture2D, RenderTexture, Renderer,
// MeshRenderer, SkinnedMeshRenderer, MeshFilter, Mesh, BoneWeight, TextMesh and Graphics. Nothing is
// drawn: these hold what the game sets and read it back. Textures hold their size and, once written,
// their pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		// No graphics device runs shaders on this host.
		public bool isSupported { get { return false; } }

		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// One shader object per name, so that finding a name twice gives the same shader.
		public static Shader Find(string name)
		{
			lock (shaders)
			{
				Shader s;
				if (!shaders.TryGetValue(name, out s))
				{
					s = new Shader();
					s.name = name;
					shaders[name] = s;
				}
				return s;
			}
		}
	}

	public class Material : Object
	{
		Shader ownShader;
		int ownRenderQueue = -1;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			ownShader = shader;
			name = string.Empty;
		}

		// A copy of the material with all its properties.
		public Material(Material source)
		{
			ownShader = source.ownShader;
			ownRenderQueue = source.ownRenderQueue;
			foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.textures) textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
			name = source.name;
		}

		public Shader shader
		{
			get { return ownShader; }
			set { ownShader = value; }
		}

		// The queue the material draws in; the geometry queue (2000) unless set.
		public int renderQueue
		{
			get { return ownRenderQueue >= 0 ? ownRenderQueue : 2000; }
			set { ownRenderQueue = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
			set { offsets["_MainTex"] = value; }
		}

		// Unset colours read as white, as the engine's default for colour properties.
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public float mipMapBias;
		public int anisoLevel = 1;

		// Pixels, row by row from the bottom; made blank when first needed.
		internal Color32[] pixels;

		internal Color32[] Pixels()
		{
			if (pixels == null || pixels.Length != width * height) pixels = new Color32[Math.Max(0, width * height)];
			return pixels;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			name = string.Empty;
		}

		// Takes the size of the PNG or JPEG picture in data; its pixels are not decoded, the texture
		// is blank. False (and unchanged) when data is no such picture.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ImageSize.Read(data, out w, out h)) return false;
			width = w;
			height = h;
			pixels = null;
			return true;
		}

		// The pixels as a PNG file (RGBA, 8 bits a channel), stored without compression: a blank
		// stand-in picture keeps the file size of its pixels, as a real picture would.
		public byte[] EncodeToPNG()
		{
			Color32[] px = Pixels();
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
				byte[] header = new byte[13];
				PutInt(header, 0, width);
				PutInt(header, 4, height);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(png, "IHDR", header);
				using (MemoryStream raw = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(raw, CompressionLevel.NoCompression, true))
					{
						byte[] row = new byte[1 + width * 4];
						// PNG rows run from the top; the texture's from the bottom.
						for (int y = height - 1; y >= 0; y--)
						{
							for (int x = 0; x < width; x++)
							{
								Color32 c = px[y * width + x];
								row[1 + x * 4] = c.r;
								row[2 + x * 4] = c.g;
								row[3 + x * 4] = c.b;
								row[4 + x * 4] = c.a;
							}
							z.Write(row, 0, row.Length);
						}
					}
					WriteChunk(png, "IDAT", raw.ToArray());
				}
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			crc ^= 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			name = string.Empty;
		}
	}

	public static class Graphics
	{
		// Copies source into destination, scaled to the destination's size. No shader runs on this
		// host, so the material's effect is not applied.
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (source == null || dest == null) return;
			Color32[] from = source.Pixels(), to = dest.Pixels();
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
				{
					int sx = source.width == 0 ? 0 : x * source.width / dest.width;
					int sy = source.height == 0 ? 0 : y * source.height / dest.height;
					if (from.Length > 0) to[y * dest.width + x] = from[sy * source.width + sx];
				}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		Material[] ownMaterials = new Material[0];
		// Instance id of the renderer whose own copies the materials are (0: the shared ones).
		int materialsCopiedFor;

		public Material sharedMaterial
		{
			get { return ownMaterials.Length > 0 ? ownMaterials[0] : null; }
			set
			{
				if (ownMaterials.Length == 0) ownMaterials = new Material[1];
				else ownMaterials = (Material[])ownMaterials.Clone();
				ownMaterials[0] = value;
				materialsCopiedFor = 0;
			}
		}

		// The renderer's own materials: reading them first copies the shared ones, so changes stay
		// with this renderer.
		public Material[] materials
		{
			get
			{
				if (materialsCopiedFor != GetInstanceID())
				{
					Material[] copies = new Material[ownMaterials.Length];
					for (int i = 0; i < copies.Length; i++)
						if (ownMaterials[i] != null)
						{
							copies[i] = new Material(ownMaterials[i]);
							copies[i].name = ownMaterials[i].name + " (Instance)";
						}
					ownMaterials = copies;
					materialsCopiedFor = GetInstanceID();
				}
				return (Material[])ownMaterials.Clone();
			}
			set
			{
				ownMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				materialsCopiedFor = GetInstanceID();
			}
		}

		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set
			{
				if (ownMaterials.Length == 0) ownMaterials = new Material[1];
				ownMaterials[0] = value;
				materialsCopiedFor = GetInstanceID();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
	}

	public class MeshFilter : Component
	{
		Mesh ownSharedMesh;
		// Instance id of the filter whose own copy the mesh is (0: the shared one).
		int meshCopiedFor;

		// The filter's own mesh: reading it first copies the shared mesh, so changes stay with this
		// object.
		public Mesh mesh
		{
			get
			{
				if (meshCopiedFor != GetInstanceID())
				{
					Mesh copy = ownSharedMesh == null ? new Mesh() : new Mesh(ownSharedMesh);
					if (ownSharedMesh != null) copy.name = ownSharedMesh.name + " Instance";
					ownSharedMesh = copy;
					meshCopiedFor = GetInstanceID();
				}
				return ownSharedMesh;
			}
			set
			{
				ownSharedMesh = value;
				meshCopiedFor = GetInstanceID();
			}
		}
	}

	public struct BoneWeight
	{
		public float weight0;
		public int boneIndex0;
	}

	// Mesh data; arrays are copied in and out, as the engine does.
	public class Mesh : Object
	{
		Vector3[] ownVertices = new Vector3[0];
		Vector3[] ownNormals = new Vector3[0];
		Vector2[] ownUv = new Vector2[0];
		Color[] ownColors = new Color[0];
		int[] ownTriangles = new int[0];
		BoneWeight[] ownBoneWeights = new BoneWeight[0];
		Matrix4x4[] ownBindposes = new Matrix4x4[0];

		public Mesh()
		{
			name = string.Empty;
		}

		internal Mesh(Mesh source)
		{
			ownVertices = source.ownVertices;
			ownNormals = source.ownNormals;
			ownUv = source.ownUv;
			ownColors = source.ownColors;
			ownTriangles = source.ownTriangles;
			ownBoneWeights = source.ownBoneWeights;
			ownBindposes = source.ownBindposes;
			name = source.name;
		}

		public Vector3[] vertices { get { return (Vector3[])ownVertices.Clone(); } set { ownVertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])ownNormals.Clone(); } set { ownNormals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])ownUv.Clone(); } set { ownUv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])ownColors.Clone(); } set { ownColors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])ownTriangles.Clone(); } set { ownTriangles = (int[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])ownBoneWeights.Clone(); } set { ownBoneWeights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])ownBindposes.Clone(); } set { ownBindposes = (Matrix4x4[])value.Clone(); } }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}
}
