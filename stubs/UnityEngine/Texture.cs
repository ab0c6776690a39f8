// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture (engine not available here): pixel buffers in memory,
// no GPU. A render texture holds no drawing (nothing renders), so ReadPixels from it reads clear pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// format and mipmap are ignored and pixels are always kept as Color32, where Unity
		/// allocates the requested format and mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; pixels = new Color32[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		/// <summary>
		/// The body is empty, where Unity uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>
		/// source.x, source.y and RenderTexture.active are ignored; Unity copies that rectangle of
		/// the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = default;
		}

		// PNG, 8-bit RGBA, rows top first (Unity's rows start at the bottom).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6; // bit depth 8, colour type RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var buf = new byte[8 + data.Length + 4];
			BE(buf, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, buf, 8, data.Length);
			BE(buf, 8 + data.Length, Crc32.Compute(buf, 4, 4 + data.Length));
			s.Write(buf, 0, buf.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
	}
}
