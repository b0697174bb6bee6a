using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StrikeCore;
using UnityEngine;

/// <summary>
/// The best score of each song, instrument and difficulty played on this machine, in a file of
/// the library's chart records (SongChartData, BeatmapModifiers.cs): one record a song and
/// difficulty, whose charts keep each instrument's best score, stars, percentage (Intensity) and
/// full combo (HasSolo). The song scan reads them into each song's chart record, which the song
/// list's badge shows.
/// </summary>
public class ScoreStore
{
	public const string FileName = "scores.bin";

	private readonly string path;

	private readonly Dictionary<(SongHash, Difficulty), SongChartData> records = new Dictionary<(SongHash, Difficulty), SongChartData>();

	private ScoreStore(string path)
	{
		this.path = path;
	}

	/// <summary>
	/// The scores of the file at path: none when it is missing, and none, with a warning, when it
	/// is damaged (it is written anew with the next best score).
	/// </summary>
	public static ScoreStore Load(string path)
	{
		ScoreStore store = new ScoreStore(path);
		if (!File.Exists(path))
		{
			return store;
		}
		try
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					SongChartData record = new SongChartData();
					if (record.ReadWithRawHash(reader) == 0)
					{
						throw new InvalidDataException("a record without charts");
					}
					store.records.Add((record.Hash, record.Charts.Values.First().Difficulty), record);
				}
			}
		}
		catch (Exception e) when (e is IOException || e is ArgumentException)
		{
			Debug.LogWarning("Score file " + path + " is damaged (" + e.Message + "); no best scores are read from it");
			store.records.Clear();
		}
		return store;
	}

	/// <summary>
	/// The best score and stars on a song's chart of an instrument and difficulty; 0 when it was
	/// never played.
	/// </summary>
	public (int score, int stars) GetScore((SongHash song, Instrument instrument, Difficulty difficulty) chart)
	{
		InstrumentChart best = records.TryGetValue((chart.song, chart.difficulty), out SongChartData record) ? record.GetChart(chart.instrument) : default(InstrumentChart);
		return (best.Score, best.Stars);
	}

	/// <summary>
	/// Keeps a result played on a song (its instrument and difficulty are the chart's), and saves
	/// the file; true when its score beats the best one kept.
	/// </summary>
	public bool Submit(SongHash song, InstrumentChart result)
	{
		if (!records.TryGetValue((song, result.Difficulty), out SongChartData record))
		{
			record = new SongChartData { Hash = song };
			records.Add((song, result.Difficulty), record);
		}
		bool best = result.Score > record.GetChart(result.Instrument).Score;
		record.AddOrReplaceChart(result);
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write(records.Count);
			foreach (SongChartData each in records.Values)
			{
				each.WriteCharts(writer);
			}
		}
		return best;
	}

	/// <summary>
	/// Puts the best results of each song's charts, over all difficulties, into its chart record.
	/// </summary>
	public void ApplyTo(List<SongEntry> songs)
	{
		foreach (SongEntry song in songs)
		{
			foreach (Difficulty difficulty in Enum.GetValues(typeof(Difficulty)))
			{
				if (!records.TryGetValue((song.checksum, difficulty), out SongChartData record))
				{
					continue;
				}
				foreach (InstrumentChart best in record.Charts.Values)
				{
					if (song.chartData.Charts.TryGetValue(best.Instrument, out InstrumentChart chart))
					{
						song.chartData.Charts[best.Instrument] = InstrumentChart.Merge(chart, best);
					}
				}
			}
		}
	}
}
