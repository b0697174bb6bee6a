using System.IO;

public static class FileHelper
{
    /// <summary>
    /// Reads a whole file while other programs (a chart editor) may still have it open for
    /// writing.
    /// </summary>
    public static byte[] ReadAllBytes(string path)
    {
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        using (var memory = new MemoryStream())
        {
            stream.CopyTo(memory);
            return memory.ToArray();
        }
    }
}
