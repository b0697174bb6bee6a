using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The song scan's cache: one record per song folder with the write times of its files, its
/// metadata and its chart record (checksum, charts and best scores). A song whose files still have
/// the recorded write times is taken from here instead of being read again. Song packages are not
/// cached, since they are opened on every scan.
/// </summary>
public static class SongCache
{
	public const string FileName = "songcache.bin";

	private const int Magic = 0x53474353;

	private const int FormatVersion = 1;

	/// <summary>
	/// The records by song folder. A missing file gives none; a damaged or outdated one is
	/// reported and gives none, so every song is read again.
	/// </summary>
	public static Dictionary<string, SongEntry> Load(string path)
	{
		Dictionary<string, SongEntry> records = new Dictionary<string, SongEntry>();
		if (!File.Exists(path))
		{
			return records;
		}
		try
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				if (reader.ReadInt32() != Magic || reader.ReadInt32() != FormatVersion)
				{
					Debug.LogWarning("Song cache " + path + " is of another version; every song is scanned again");
					return records;
				}
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					SongEntry entry = ReadRecord(reader);
					records[entry.folderPath] = entry;
				}
			}
		}
		catch (Exception e) when (e is IOException || e is ArgumentException || e is FormatException)
		{
			Debug.LogWarning("Song cache " + path + " is damaged (" + e.Message + "); every song is scanned again");
			records.Clear();
		}
		return records;
	}

	public static void Save(string path, List<SongEntry> songs)
	{
		List<SongEntry> records = songs.FindAll(song => !song.isEnc);
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write(Magic);
			writer.Write(FormatVersion);
			writer.Write(records.Count);
			foreach (SongEntry song in records)
			{
				WriteRecord(writer, song);
			}
		}
	}

	private static void WriteRecord(BinaryWriter writer, SongEntry song)
	{
		writer.Write(song.folderPath);
		writer.Write(song.sourceFolder ?? string.Empty);
		writer.Write(song.chartWriteTime);
		writer.Write(song.iniWriteTime);
		writer.Write(song.Name.RawText);
		writer.Write(song.Artist.RawText);
		writer.Write(song.Album.RawText);
		writer.Write(song.Genre.RawText);
		writer.Write(song.Charter.RawText);
		writer.Write(song.year);
		writer.Write(song.songLength);
		writer.Write(song.previewStart);
		song.chartData.WriteCharts(writer);
	}

	private static SongEntry ReadRecord(BinaryReader reader)
	{
		SongEntry song = new SongEntry();
		song.folderPath = reader.ReadString();
		song.sourceFolder = reader.ReadString();
		song.iniPath = Path.Combine(song.folderPath, SongEntry.IniFileName);
		song.chartWriteTime = reader.ReadInt64();
		song.iniWriteTime = reader.ReadInt64();
		song.Name = new SongText(reader.ReadString());
		song.Artist = new SongText(reader.ReadString());
		song.Album = new SongText(reader.ReadString());
		song.Genre = new SongText(reader.ReadString());
		song.Charter = new SongText(reader.ReadString());
		song.year = reader.ReadString();
		song.songLength = reader.ReadInt32();
		song.previewStart = reader.ReadSingle();
		song.chartData.ReadWithRawHash(reader);
		song.checksum = song.chartData.Hash;
		song.checksumString = song.checksum.ToString();
		return song;
	}
}
