// Stand-in for the UnityEngine scripting API (engine not available): the rendering side (Renderer, MeshRenderer,
// MeshFilter, Mesh, Material, Shader, Texture2D). Nothing is drawn; every value set is kept and read back,
// and Texture2D.EncodeToPNG writes a real PNG of its pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum MeshTopology { Triangles = 0 }

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material sharedMaterial { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>The arrays are copied in and out, as the engine does.</summary>
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color32[] m_Colors = new Color32[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Indices = new int[0];

		public Bounds bounds;

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
		public Color32[] colors32 { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }

		/// <summary>One submesh is kept.</summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			m_Indices = Copy(indices);
		}

		public void MarkDynamic() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
	}

	public class Texture2D : Object
	{
		int m_Width, m_Height;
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
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, m_Width);
			WriteInt(header, 4, m_Height);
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
