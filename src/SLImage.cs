using System;
using StbImageSharp;
using Unity.Collections;
using UnityEngine;

/// <summary>
/// A PNG or JPEG image decoded to RGBA, which can be scaled and copied into a texture's pixels.
/// </summary>
public class SLImage : IDisposable
{
	private byte[] pixels;

	private int width;

	private int height;

	public SLImage(byte[] encoded)
	{
		ImageResult image = ImageResult.FromMemory(encoded, ColorComponents.RedGreenBlueAlpha);
		pixels = image.Data;
		width = image.Width;
		height = image.Height;
	}

	/// <summary>
	/// Scales the image with bilinear filtering. A size of 0 or less keeps that side as it is.
	/// </summary>
	public void Resize(int newWidth, int newHeight)
	{
		if (newWidth <= 0)
		{
			newWidth = width;
		}
		if (newHeight <= 0)
		{
			newHeight = height;
		}
		if (newWidth == width && newHeight == height)
		{
			return;
		}
		byte[] result = new byte[newWidth * newHeight * 4];
		float scaleX = (float)width / newWidth;
		float scaleY = (float)height / newHeight;
		for (int y = 0; y < newHeight; y++)
		{
			float sy = Math.Max(0f, (y + 0.5f) * scaleY - 0.5f);
			int y0 = Math.Min((int)sy, height - 1);
			int y1 = Math.Min(y0 + 1, height - 1);
			float fy = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Math.Max(0f, (x + 0.5f) * scaleX - 0.5f);
				int x0 = Math.Min((int)sx, width - 1);
				int x1 = Math.Min(x0 + 1, width - 1);
				float fx = sx - x0;
				for (int c = 0; c < 4; c++)
				{
					float top = pixels[(y0 * width + x0) * 4 + c] * (1f - fx) + pixels[(y0 * width + x1) * 4 + c] * fx;
					float bottom = pixels[(y1 * width + x0) * 4 + c] * (1f - fx) + pixels[(y1 * width + x1) * 4 + c] * fx;
					result[(y * newWidth + x) * 4 + c] = (byte)Math.Round(top * (1f - fy) + bottom * fy);
				}
			}
		}
		pixels = result;
		width = newWidth;
		height = newHeight;
	}

	/// <summary>
	/// Copies the pixels bottom row first, the order of texture data, as far as colors has room.
	/// </summary>
	public void CopyPixels(NativeArray<Color32> colors)
	{
		int count = Math.Min(colors.Length, width * height);
		for (int i = 0; i < count; i++)
		{
			int row = height - 1 - i / width;
			int source = (row * width + i % width) * 4;
			colors[i] = new Color32(pixels[source], pixels[source + 1], pixels[source + 2], pixels[source + 3]);
		}
	}

	public void Dispose()
	{
		pixels = null;
	}
}
