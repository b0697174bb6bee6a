// Stands in for the engine's UnityEngine.ImageConversion (PNG in and out of Texture2D, via StbImageSharp / StbImageWriteSharp).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class ImageConversion
	{
		// Encoded images store the top row first; textures store the bottom row first.
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = tex.width, h = tex.height;
			Color32[] pixels = tex.GetPixels32();
			byte[] data = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
			{
				int row = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					int i = row + x * 4;
					data[i] = c.r;
					data[i + 1] = c.g;
					data[i + 2] = c.b;
					data[i + 3] = c.a;
				}
			}
			using MemoryStream stream = new MemoryStream();
			new ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}

		// Decodes PNG/JPG (and the other formats stb reads) and resizes the texture to the image; false
		// leaves the texture as it was.
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			int w = image.Width, h = image.Height;
			Color32[] pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				int row = (h - 1 - y) * w * 4;
				for (int x = 0; x < w; x++)
				{
					int i = row + x * 4;
					pixels[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			tex.SetSize(w, h, pixels);
			return true;
		}

		public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
	}
}
