using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Grab-bag of chart, file and math utilities shared across the game.
/// </summary>
public static class ChartLookup
{
    /// <summary>
    /// Parses a colour string of a colour theme: six hex digits RRGGBB, optionally led by '#' and
    /// followed by two alpha digits. The alpha of the result is always the given one, so every
    /// entry parsed with the same argument gets the same alpha whatever its text holds. Any other
    /// text gives white with that alpha.
    /// </summary>
    public static Color ParseColor(string text, float alpha)
    {
        string hex = text == null ? "" : text.Trim().TrimStart('#');
        if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint value))
        {
            if (hex.Length == 8)
            {
                value >>= 8;
            }
            return new Color(((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f, alpha);
        }
        return new Color(1f, 1f, 1f, alpha);
    }

    /// <summary>
    /// The text as a file name: each character that a file name may not hold becomes '_'.
    /// </summary>
    public static string SanitizeFileName(string name)
    {
        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
        {
            name = name.Replace(c, '_');
        }
        return name;
    }

    /// <summary>
    /// The game's data folder: colour themes, MIDI profiles and language files live under it.
    /// </summary>
    public static string WorkingDirectory()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// The path of basePath with the first of the extensions whose file exists, or null. The
    /// extension at index start is tried first (-1: in their order). A file whose name differs
    /// only in case is found as well, as songs are made on systems that ignore case.
    /// </summary>
    public static string FindFileWithExtension(string basePath, string[] extensions, int start)
    {
        for (int i = -1; i < extensions.Length; i++)
        {
            int index = i == -1 ? start : i;
            if (index >= 0 && index < extensions.Length && System.IO.File.Exists(basePath + extensions[index]))
            {
                return basePath + extensions[index];
            }
        }
        string folder = System.IO.Path.GetDirectoryName(basePath);
        if (!System.IO.Directory.Exists(folder))
        {
            return null;
        }
        foreach (string extension in extensions)
        {
            foreach (string file in System.IO.Directory.GetFiles(folder))
            {
                if (string.Equals(file, basePath + extension, System.StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Where the audio library's plugins (bassopus) are installed with the game.
    /// </summary>
    public static string GetPluginDirectory()
    {
        return System.IO.Path.Combine(Application.dataPath, "Plugins");
    }

    /// <summary>
    /// The data compressed with raw deflate, as it is hidden in a screenshot's pixels: the record
    /// takes fewer of them, and a reader inflates it back.
    /// </summary>
    public static byte[] Pack(byte[] data)
    {
        using (System.IO.MemoryStream packed = new System.IO.MemoryStream())
        {
            using (System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(packed, System.IO.Compression.CompressionLevel.Optimal))
            {
                deflate.Write(data, 0, data.Length);
            }
            return packed.ToArray();
        }
    }

	/// <summary>
	/// The files of the folder whose extension is one of the pattern's, which lists them split by
	/// '|' (".png|.jpg").
	/// </summary>
	public static IEnumerable<string> GetFilesWithExtensions(string folder, string extensions, SearchOption searchOption)
	{
		HashSet<string> wanted = new HashSet<string>(extensions.Split('|'), System.StringComparer.OrdinalIgnoreCase);
		return Directory.GetFiles(folder, "*", searchOption).Where(file => wanted.Contains(Path.GetExtension(file)));
	}

	public static string[] ʻʹʳˀˁʲʹʲʷʸʲ(string folder, string extensions, SearchOption searchOption)
	{
		return GetFilesWithExtensions(folder, extensions, searchOption).ToArray();
	}

	/// <summary>
	/// The position on the highway of a note at noteTime: its time ahead of the song time in
	/// seconds, times the note speed, past the strike line's offset.
	/// </summary>
	public static float TimeToPosition(float noteTime, double songTime, float offset, float speed)
	{
		return (float)(noteTime - songTime) * speed + offset;
	}

	public static float ʵʹˁʻʶʳʺʾʹʵʿ(float noteTime, double songTime, float offset, float speed)
	{
		return TimeToPosition(noteTime, songTime, offset, speed);
	}

	/// <summary>
	/// The time of a highway position: the inverse of TimeToPosition.
	/// </summary>
	public static float ˁʺʷˁʻʹʹʻʼʹʸ(float position, double songTime, float offset, float speed)
	{
		return (float)((position - offset) / speed + songTime);
	}

	/// <summary>
	/// The lanes of a button mask: the index of each set bit, lowest first.
	/// </summary>
	public static LaneBitEnumerator GetLanes(ushort buttons)
	{
		return new LaneBitEnumerator(buttons);
	}

	public static LaneBitEnumerator ˁʿʸʲʺʳʴʳˁʼʾ(ushort buttons)
	{
		return GetLanes(buttons);
	}

	public struct LaneBitEnumerator
	{
		private int remaining;

		public int Current { get; private set; }

		public int ʹʺʻʴˀʴʶʲʹʳʿ => Current;

		public LaneBitEnumerator(ushort buttons)
		{
			remaining = buttons;
			Current = -1;
		}

		public LaneBitEnumerator GetEnumerator()
		{
			return this;
		}

		public LaneBitEnumerator ʼˀʸʹʴʻʾʶʼʷˁ()
		{
			return GetEnumerator();
		}

		public bool MoveNext()
		{
			if (remaining == 0)
			{
				return false;
			}
			Current = System.Numerics.BitOperations.TrailingZeroCount(remaining);
			remaining &= remaining - 1;
			return true;
		}

		public bool ʿʵʷʻʵʻʷʵʶʺʼ()
		{
			return MoveNext();
		}
	}
}
