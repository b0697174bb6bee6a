// Stands in for the engine's UnityEngine.Texture2D: the pixels live in memory, row 0 at the bottom as in the engine.
using System;
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color32[] m_Pixels;

		// A blank texture (an unassigned asset) is one transparent pixel.
		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture dimensions cannot be negative.");
			}
			SetSize(width, height, new Color32[width * height]);
		}

		public Texture2D(int width, int height, GraphicsFormat format, TextureCreationFlags flags) : this(width, height)
		{
		}

		internal void SetSize(int width, int height, Color32[] pixels)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = pixels;
		}

		public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length != m_Pixels.Length)
			{
				throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was not the size of the texture.");
			}
			Array.Copy(colors, m_Pixels, colors.Length);
		}

		// The pixels in memory are the texture; there is no GPU copy to upload to.
		public void Apply()
		{
		}

		// Copies a region of the active render target. The stand-in draws nothing, so the target is blank
		// (transparent black) and the copied pixels are blank too.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				int ty = destY + y;
				if (ty < 0 || ty >= m_Height) continue;
				for (int x = 0; x < w; x++)
				{
					int tx = destX + x;
					if (tx < 0 || tx >= m_Width) continue;
					m_Pixels[ty * m_Width + tx] = default;
				}
			}
		}
	}
}
