// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: textures keep their pixels in
// memory (nothing is rendered, ReadPixels reads black) and EncodeToPNG writes a real PNG of them.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth, mHeight;

		public int width { get { return mWidth; } }

		public int height { get { return mHeight; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		readonly Color[] mPixels;
		readonly bool mAlpha;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mWidth = width;
			mHeight = height;
			mAlpha = format != TextureFormat.RGB24;
			mPixels = new Color[Math.Max(0, width * height)];
		}

		/// <summary>Reads from the active render target, which the stand-in never draws: black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int px = destX + x, py = destY + y;
					if (px >= 0 && py >= 0 && px < mWidth && py < mHeight) mPixels[py * mWidth + px] = Color.black;
				}
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = mPixels[(y + j) * mWidth + x + i];
			return block;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, mPixels, Math.Min(colors.Length, mPixels.Length)); }

		/// <summary>
		/// Empty here, since the pixels live only in memory; Unity uploads the changed pixels to
		/// the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>A PNG (8-bit RGB, or RGBA for formats with alpha) of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = mHeight - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < mWidth; x++)
				{
					Color c = mPixels[y * mWidth + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					if (mAlpha) raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream zipped = new MemoryStream();
			using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)mWidth);
			BigEndian(header, 4, (uint)mHeight);
			header[8] = 8;
			header[9] = (byte)(mAlpha ? 6 : 2);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", zipped.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			BigEndian(b, 8 + data.Length, Crc32(b, 4, 4 + data.Length));
			s.Write(b, 0, b.Length);
		}

		static uint[] sCrcTable;

		static uint Crc32(byte[] b, int start, int count)
		{
			if (sCrcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				sCrcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = sCrcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored here; Unity gives the texture a depth buffer of that many
		/// bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			mWidth = width;
			mHeight = height;
		}

		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		internal const int BlankSize = 64;

		Texture2D mTexture;
		Rect mRect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot is dropped here; a Unity sprite keeps it.
			return new Sprite { mTexture = texture, mRect = rect };
		}

		internal static Sprite Blank(string name)
		{
			Sprite s = Create(new Texture2D(BlankSize, BlankSize) { name = name }, new Rect(0f, 0f, BlankSize, BlankSize), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		public Texture2D texture { get { return mTexture; } }

		public Rect rect { get { return mRect; } }

		public Rect textureRect { get { return mRect; } }
	}
}
