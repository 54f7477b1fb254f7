// Stand-in for the UnityEngine scripting API (engine not available): the rendering side (Renderer, MeshRenderer,
// MeshFilter, Mesh, Material, Shader, Texture, Texture2D). Nothing is drawn; every value set is kept and read back,
// and Texture2D.EncodeToPNG writes a real PNG of its pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		Material m_Material;
		bool m_Instanced;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_Instanced = false; }
		}

		/// <summary>This renderer's own copy of the shared material, made on first use (as the engine does).</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Material != null) m_Material = new Material(m_Material);
				m_Instanced = true;
				return m_Material;
			}
			set { m_Material = value; m_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	/// <summary>The arrays are copied in and out, as the engine does.</summary>
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color32[] m_Colors = new Color32[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Indices = new int[0];

		public Bounds bounds;
		public MeshTopology topology { get; private set; }
		public bool isDynamic { get; private set; }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
		public Color32[] colors32 { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }

		public Color[] colors
		{
			get { return Array.ConvertAll(m_Colors, c => (Color)c); }
			set { m_Colors = value == null ? new Color32[0] : Array.ConvertAll(value, c => (Color32)c); }
		}

		public int[] triangles { get { return Copy(m_Indices); } set { SetIndices(value, MeshTopology.Triangles, 0); } }

		/// <summary>One submesh is kept.</summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			m_Indices = Copy(indices);
			this.topology = topology;
		}

		public void MarkDynamic() { isDynamic = true; }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Colors = new Color32[0];
			m_Uv = new Vector2[0];
			m_Indices = new int[0];
		}

	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		protected int m_Width, m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}


		/// <summary>An 8-bit RGBA PNG of the pixels (top row first, as PNG stores it).</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;   // bit depth
			header[9] = 6;   // colour type RGBA
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
			WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, data.Length + 4));
			s.Write(chunk, 0, chunk.Length);
		}

		static uint[] s_CrcTable;

		static uint Crc32(byte[] b, int start, int count)
		{
			if (s_CrcTable == null)
			{
				s_CrcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					s_CrcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = s_CrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
