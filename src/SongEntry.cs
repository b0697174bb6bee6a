using System;
using System.Globalization;
using System.IO;
using StrikeCore;

/// <summary>
/// One song of the library: a folder holding notes.chart and, optionally, song.ini, or an encrypted
/// song package. Its metadata comes from the chart's [Song] header, overridden by song.ini; its
/// charts and best scores are kept in chartData, keyed by the song's checksum.
/// </summary>
public class SongEntry
{
	public const string ChartFileName = "notes.chart";

	public const string IniFileName = "song.ini";

	private const string IniSection = "song";

	public string folderPath;

	public string iniPath;

	/// <summary>
	/// The song folder (one of GlobalVariables.OtherCharts) the song was found under.
	/// </summary>
	public string sourceFolder;

	public bool isEnc;

	public MappedTextureArchive songEnc;

	public SongText Name = new SongText(string.Empty);

	public SongText Artist = new SongText(string.Empty);

	public SongText Album = new SongText(string.Empty);

	public SongText Genre = new SongText(string.Empty);

	public SongText Charter = new SongText(string.Empty);

	public string year = string.Empty;

	/// <summary>
	/// Length of the song in milliseconds, 0 when neither file gives it.
	/// </summary>
	public int songLength;

	/// <summary>
	/// Where the preview starts, in milliseconds; -1 when not set.
	/// </summary>
	public float previewStart = -1f;

	public SongChartData chartData = new SongChartData();

	public SongHash checksum;

	public string checksumString = string.Empty;

	public bool filtered;

	public bool isAvailableOnline;

	/// <summary>
	/// Last write times (UTC ticks) of notes.chart (or the package) and song.ini (0 when there is
	/// none), which tell the song scan whether its cached record is still good.
	/// </summary>
	public long chartWriteTime;

	public long iniWriteTime;

	/// <summary>
	/// Reads the song in folder. Throws when notes.chart is missing, cannot be parsed or has no
	/// notes, so the scan can report the folder and skip it.
	/// </summary>
	public static SongEntry FromFolder(string folder, string sourceFolder)
	{
		string chartPath = Path.Combine(folder, ChartFileName);
		byte[] data = FileHelper.ReadAllBytes(chartPath);
		Chart chart = new Chart(data, true);
		if (!chart.isValid)
		{
			throw new InvalidDataException(ChartFileName + " could not be parsed");
		}
		SongEntry entry = new SongEntry();
		entry.folderPath = folder;
		entry.sourceFolder = sourceFolder;
		entry.iniPath = Path.Combine(folder, IniFileName);
		entry.SetChecksum(data);
		entry.Name = new SongText(chart.chartName);
		entry.Artist = new SongText(chart.artist);
		entry.Charter = new SongText(chart.charter);
		entry.Genre = new SongText(chart.genre);
		entry.year = chart.year;
		if (chart.previewStart > 0f)
		{
			entry.previewStart = chart.previewStart * 1000f;
		}
		if (File.Exists(entry.iniPath))
		{
			entry.ReadIni();
			entry.iniWriteTime = File.GetLastWriteTimeUtc(entry.iniPath).Ticks;
		}
		entry.ReadCharts(chart);
		if (!entry.chartData.HasCharts)
		{
			throw new InvalidDataException(ChartFileName + " has no notes");
		}
		entry.chartWriteTime = File.GetLastWriteTimeUtc(chartPath).Ticks;
		return entry;
	}

	/// <summary>
	/// Opens a song package. Throws when it cannot be read (an encrypted one always, since there
	/// is no decoder for its payload).
	/// </summary>
	public static SongEntry FromPackage(string packagePath, string sourceFolder)
	{
		MappedTextureArchive archive = new MappedTextureArchive(packagePath);
		if (archive.Entries == null)
		{
			archive.Dispose();
			throw new InvalidDataException("unsupported song package version " + archive.Version);
		}
		SongEntry entry = new SongEntry();
		entry.folderPath = Path.GetDirectoryName(packagePath);
		entry.sourceFolder = sourceFolder;
		entry.isEnc = true;
		entry.songEnc = archive;
		entry.Name = new SongText(archive.Index.Name);
		entry.Artist = new SongText(archive.Index.Artist);
		entry.Album = new SongText(archive.Index.Album);
		entry.Genre = new SongText(archive.Index.Genre);
		entry.Charter = new SongText(archive.Index.Charter);
		entry.year = archive.Index.Year;
		entry.songLength = archive.Index.SongLength;
		entry.previewStart = archive.Index.PreviewStart;
		entry.SetChecksum(archive.Payload);
		entry.chartWriteTime = File.GetLastWriteTimeUtc(packagePath).Ticks;
		return entry;
	}

	/// <summary>
	/// The checksum is the first 16 bytes of the SHA-1 of the chart data.
	/// </summary>
	private void SetChecksum(byte[] data)
	{
		checksum.SetData(new HashedBlob(data).Hash);
		chartData.Hash = checksum;
		checksumString = checksum.ToString();
	}

	private void ReadIni()
	{
		INIParser ini = new INIParser();
		ini.Open(iniPath);
		Name = new SongText(ini.ReadValue(IniSection, "name", Name.RawText));
		Artist = new SongText(ini.ReadValue(IniSection, "artist", Artist.RawText));
		Album = new SongText(ini.ReadValue(IniSection, "album", Album.RawText));
		Genre = new SongText(ini.ReadValue(IniSection, "genre", Genre.RawText));
		Charter = new SongText(ini.ReadValue(IniSection, "charter", Charter.RawText));
		year = ini.ReadValue(IniSection, "year", year);
		songLength = ini.ReadValue(IniSection, "song_length", songLength);
		previewStart = ini.ReadValue(IniSection, "preview_start_time", (int)previewStart);
		ini.Close();
	}

	/// <summary>
	/// One chart per instrument, at the hardest difficulty the chart has notes for, with no score
	/// yet (the song list shows a chart record's intensity as its best percentage and its solo flag
	/// as a full combo).
	/// </summary>
	private void ReadCharts(Chart chart)
	{
		foreach (Chart.InstrumentType type in Enum.GetValues(typeof(Chart.InstrumentType)))
		{
			Instrument instrument = EnumConverter.ToInstrument(type);
			if (instrument == Instrument.Skip)
			{
				continue;
			}
			foreach (Chart.Difficulty2 difficulty in Enum.GetValues(typeof(Chart.Difficulty2)))
			{
				if (!chart.HasTrackType(type, difficulty))
				{
					continue;
				}
				chartData.AddOrReplaceChart(new InstrumentChart(instrument, EnumConverter.ToDifficulty(difficulty), 0, false, 0, (Modifier)0, 0, 0));
				break;
			}
		}
	}

	public SongText GetDisplayName()
	{
		if (Name.GetCleanText().Length > 0)
		{
			return Name;
		}
		return new SongText(Path.GetFileName(folderPath));
	}

	public string GetChecksumString()
	{
		return checksumString;
	}

	/// <summary>
	/// Writes the song's metadata to its song.ini, keeping the keys it does not know. With
	/// applySongOptions the options being edited for the current song (GlobalVariables'
	/// CurrentSongOptions) are written with it. Throws when the file cannot be written; a package
	/// has no song.ini to write.
	/// </summary>
	public void SaveMetadata(bool applySongOptions)
	{
		if (isEnc)
		{
			throw new InvalidOperationException("A song package has no " + IniFileName + " to write");
		}
		INIParser ini = new INIParser();
		ini.Open(iniPath);
		if (applySongOptions)
		{
			SongOptions options = GlobalVariables.Instance.CurrentSongOptions;
			ini.WriteValue(IniSection, "delay", options.Delay.ToString(CultureInfo.InvariantCulture));
			ini.WriteValue(IniSection, "video_start_time", options.VideoStartTime.ToString(CultureInfo.InvariantCulture));
			ini.WriteValue(IniSection, "end_events", options.EndEvents.ToString());
			ini.WriteValue(IniSection, "hopo_frequency", options.HopoFrequency.ToString(CultureInfo.InvariantCulture));
			ini.WriteValue(IniSection, "eighthnote_hopo", options.EighthNoteHopo.ToString());
			ini.WriteValue(IniSection, "multiplier_note", options.MultiplierNote.ToString(CultureInfo.InvariantCulture));
		}
		ini.WriteValue(IniSection, "name", Name.RawText);
		ini.WriteValue(IniSection, "artist", Artist.RawText);
		ini.WriteValue(IniSection, "album", Album.RawText);
		ini.WriteValue(IniSection, "genre", Genre.RawText);
		ini.WriteValue(IniSection, "year", year);
		ini.WriteValue(IniSection, "charter", Charter.RawText);
		ini.WriteValue(IniSection, "song_length", songLength.ToString(CultureInfo.InvariantCulture));
		ini.WriteValue(IniSection, "preview_start_time", ((int)previewStart).ToString(CultureInfo.InvariantCulture));
		ini.Close();
		iniWriteTime = File.GetLastWriteTimeUtc(iniPath).Ticks;
	}
}
