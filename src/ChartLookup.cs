using System.Globalization;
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
}
