using System.IO;
using UnityEngine;

/// <summary>
/// Thumbnails of the background images and videos: an image is its own thumbnail; a video's is
/// the PNG of the same name in the thumbnail folder of the cache (absent until one is made).
/// </summary>
public static class ThumbnailCache
{
	public static string ʹˁʼʴʳˁʷʿʸʼʼ(string path)
	{
		string extension = Path.GetExtension(path).ToLowerInvariant();
		if (extension == ".png" || extension == ".jpg" || extension == ".jpeg")
		{
			return path;
		}
		return Path.Combine(Application.temporaryCachePath, "Thumbnails", Path.GetFileNameWithoutExtension(path) + ".png");
	}
}
