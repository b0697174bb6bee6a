using System;
using System.Text;

/// <summary>
/// The song's own header inside a package: what the song scan shows for it and the speed it plays
/// at. Strings are stored as a 32-bit byte count followed by UTF-8; times are whole milliseconds.
/// </summary>
public class ArchiveIndex
{
	public string Name = string.Empty;

	public string Artist = string.Empty;

	public string Album = string.Empty;

	public string Genre = string.Empty;

	public string Year = string.Empty;

	public string Charter = string.Empty;

	public int SongLength;

	public int PreviewStart = -1;

	public double PlaybackSpeed = 1.0;

	public void Read(byte[] data, ref int offset)
	{
		Name = ReadString(data, ref offset);
		Artist = ReadString(data, ref offset);
		Album = ReadString(data, ref offset);
		Genre = ReadString(data, ref offset);
		Year = ReadString(data, ref offset);
		Charter = ReadString(data, ref offset);
		SongLength = ArchiveReader.ReadInt32(data, ref offset);
		PreviewStart = ArchiveReader.ReadInt32(data, ref offset);
		PlaybackSpeed = BitConverter.Int64BitsToDouble(ArchiveReader.ReadInt64(data, ref offset));
	}

	private static string ReadString(byte[] data, ref int offset)
	{
		int length = ArchiveReader.ReadInt32(data, ref offset);
		if (length < 0 || offset + length > data.Length)
		{
			throw new FormatException("Song package header is damaged");
		}
		string text = Encoding.UTF8.GetString(data, offset, length);
		offset += length;
		return text;
	}
}
