/*
 * Holds the binary song-cache records and a song clock. SongEntryEnumerator walks a list of song
 * entries for foreach and can skip filtered ones. InstrumentChart is one fixed-size per-instrument
 * record, with a legacy and a current layout. SongChartData keys those records by instrument,
 * reads either layout, writes only the current one and merges repeated additions. AudioClockSync
 * advances song time from frame time and steers it toward the audio playback position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StrikeCore;
using UnityEngine;

/// <summary>
/// Being a struct, GetEnumerator, AsEnumerable and Clone each return a copy whose index advances on
/// its own.
/// </summary>
public struct SongEntryEnumerator
{ 
    public SongEntryEnumerator GetEnumerator()
    {
        return this;
    }

    public SongEntry Current
    {
        get
        {
            // Only valid after MoveNext has returned true, since the index starts at -1.
            return this.entries[this.index];
        }
    }

    public bool MoveNext()
    {
        this.index++;
        // With entries [A, B filtered, C] and index at 0, the loop steps past B and stops on C at
        // index 2.
        while (!this.includeFiltered && (this.index <= this.lastIndex && this.entries[this.index].filtered))
        {
            this.index++;
        }

        if (this.index <= this.lastIndex)
        {
            return true;
        }

        return false;
    }

    public SongEntryEnumerator(List<SongEntry> entries, bool includeFiltered)
    {
        this.entries = entries;
        this.index = -1;
        // Fixed at construction, so entries added to the list later are not visited; an empty list
        // gives -1 and the first MoveNext returns false.
        this.lastIndex = entries.Count - 1;
        this.includeFiltered = includeFiltered;
    }

    public SongEntryEnumerator AsEnumerable()
    {
        return this;
    }

    public SongEntryEnumerator Clone()
    {
        return this;
    }
    private int index;
    private readonly List<SongEntry> entries;
    private readonly int lastIndex;
    private readonly bool includeFiltered;
}

public struct InstrumentChart
{
    /// <summary>
    /// Legacy record is 13 bytes (one-byte Flags, Difficulty mapped from Difficulty2); Read takes
    /// 16 bytes with four-byte Flags, in the same field order.
    /// </summary>
    public void ReadLegacy(BinaryReader reader)
    {
        // Only the low byte of the 16-bit value is kept, with its sign, so 0xFFFF reads back as
        // Instrument -1.
        this.Instrument = (Instrument)((sbyte)reader.ReadInt16());
        this.Difficulty = EnumConverter.ToDifficulty((Chart.Difficulty2)reader.ReadByte());
        this.Intensity = reader.ReadByte();
        this.HasSolo = reader.ReadBoolean();
        this.Offset = reader.ReadInt16();
        this.Stars = reader.ReadByte();
        this.Flags = reader.ReadByte();
        this.Score = reader.ReadInt32();
    }
    public InstrumentChart(Instrument instrument, Difficulty difficulty, byte intensity, bool hasSolo, byte stars, Modifier modifier, int score, short offset)
    {
        this.Instrument = instrument;
        this.Difficulty = difficulty;
        this.Intensity = intensity;
        this.HasSolo = hasSolo;
        this.Stars = stars;
        this.Flags = (uint)modifier;
        this.Score = score;
        this.Offset = offset;
    }

    public void Write(BinaryWriter writer)
    {
        // Widening the sbyte writes -1 as 0xFFFF, which Read narrows back to -1.
        writer.Write((ushort)((sbyte)this.Instrument));
        writer.Write((byte)this.Difficulty);
        writer.Write(this.Intensity);
        writer.Write(this.HasSolo);
        writer.Write(this.Offset);
        writer.Write(this.Stars);
        writer.Write(this.Flags);
        writer.Write(this.Score);
    }

    public void Read(BinaryReader reader)
    {
        this.Instrument = (Instrument)((sbyte)reader.ReadInt16());
        this.Difficulty = (Difficulty)((sbyte)reader.ReadByte());
        this.Intensity = reader.ReadByte();
        this.HasSolo = reader.ReadBoolean();
        this.Offset = reader.ReadInt16();
        this.Stars = reader.ReadByte();
        this.Flags = reader.ReadUInt32();
        this.Score = reader.ReadInt32();
    }

    public static InstrumentChart ReadEntry(BinaryReader reader, bool useCurrentFormat = true)
    {
        InstrumentChart result = default(InstrumentChart);
        if (useCurrentFormat)
        {
            result.Read(reader);
        }
        else
        {
            result.ReadLegacy(reader);
        }
        return result;
    }

    /// <summary>
    /// A side whose Instrument is -1 counts as empty and the other is returned whole. Otherwise
    /// counts and the solo flag are combined, while Difficulty, Flags and Offset come from the
    /// higher-scoring side, the second one on equal scores.
    /// </summary>
    public static InstrumentChart Merge(InstrumentChart first, InstrumentChart second)
    {
        if (first.Instrument == (Instrument)(-1))
        {
            return second;
        }
        if (second.Instrument == (Instrument)(-1))
        {
            return first;
        }
        return new InstrumentChart
        {
            Instrument = first.Instrument,
            Intensity = Math.Max(first.Intensity, second.Intensity),
            HasSolo = first.HasSolo || second.HasSolo,
            Stars = Math.Max(first.Stars, second.Stars),
            Score = Math.Max(first.Score, second.Score),
            Difficulty = ((first.Score > second.Score) ? first.Difficulty : second.Difficulty),
            Flags = ((first.Score > second.Score) ? first.Flags : second.Flags),
            Offset = ((first.Score > second.Score) ? first.Offset : second.Offset)
        };
    }

    public bool HasInstrument
    {
        get
        {
            return this.Instrument != (Instrument)(sbyte)(-1);
        }
    }

    public Instrument Instrument;
    public Difficulty Difficulty;
    public int Score;
    public bool HasSolo;
    public short Offset;
    public byte Stars;
    public uint Flags;
    public byte Intensity;
}

public class SongChartData
{
    /// <summary>
    /// Legacy layout: an empty hash string marks an unused slot, and the stream is moved 50 bytes
    /// past where the string began, with 0 returned.
    /// </summary>
    public byte ReadWithStringHash(BinaryReader reader)
    {
        long position = reader.BaseStream.Position;
        string hashText = reader.ReadString();
        if (hashText == string.Empty)
        {
            reader.BaseStream.Position = position + 50L;
            return 0;
        }
        this.Hash.SetData(hashText);
        this.InstrumentCount = reader.ReadByte();
        this.ChartCount = reader.ReadUInt16();
        this.Version = reader.ReadByte();
        for (int num = 0; num < (int)this.InstrumentCount; num++)
        {
            InstrumentChart chart = InstrumentChart.ReadEntry(reader, false);
            // Dictionary.Add throws if the stream holds the same instrument twice.
            this.Charts.Add(chart.Instrument, chart);
        }
        return this.InstrumentCount;
    }
    /// <summary>
    /// Current layout: 16 raw hash bytes, the same header, then 16-byte chart records.
    /// </summary>
    public byte ReadWithRawHash(BinaryReader reader)
    {
        byte[] array = new byte[16];
        reader.Read(array, 0, 16);
        this.Hash.SetData(array);
        this.InstrumentCount = reader.ReadByte();
        this.ChartCount = reader.ReadUInt16();
        this.Version = reader.ReadByte();
        for (int num = 0; num < (int)this.InstrumentCount; num++)
        {
            InstrumentChart chart = InstrumentChart.ReadEntry(reader, true);
            this.Charts.Add(chart.Instrument, chart);
        }
        return this.InstrumentCount;
    }
    /// <summary>
    /// Writes the header and records in the layout ReadWithRawHash reads, so InstrumentCount must
    /// match Charts.Count for the entries to read back; nothing at all is written when there are no
    /// charts.
    /// </summary>
    public void WriteCharts(BinaryWriter writer)
    {
        if (this.Charts.Count == 0)
        {
            return;
        }
        byte[] array = this.Hash.ToArray();
        writer.Write(array, 0, array.Length);
        writer.Write(this.InstrumentCount);
        writer.Write(this.ChartCount);
        writer.Write(this.Version);
        foreach (InstrumentChart chart in this.Charts.Values)
        {
            chart.Write(writer);
        }
    }
    /// <summary>
    /// A missing instrument yields a record with Instrument -1, which Merge treats as empty.
    /// </summary>
    public InstrumentChart GetChart(Instrument instrument)
    {
        if (this.Charts != null && this.Charts.ContainsKey(instrument))
        {
            return this.Charts[instrument];
        }
        return new InstrumentChart
        {
            Instrument = (Instrument)(-1)
        };
    }
    public void AddOrReplaceChart(InstrumentChart chart)
    {
        // Adding Guitar twice leaves one merged entry while ChartCount rises by 2.
        InstrumentChart merged = InstrumentChart.Merge(this.GetChart(chart.Instrument), chart);
        // ChartCount counts every call and stops at the ushort maximum instead of wrapping.
        if (this.ChartCount < 65535)
        {
            this.ChartCount += 1;
        }
        this.Charts[merged.Instrument] = merged;
        this.InstrumentCount = (byte)this.Charts.Count;
    }
    public bool HasCharts
    {
        get
        {
            return this.Charts.Count > 0;
        }
    }
    public SongHash Hash;
    public ushort ChartCount;
    public byte InstrumentCount;
    public byte Version;
    public bool IsValid;
    public Dictionary<Instrument, InstrumentChart> Charts = new Dictionary<Instrument, InstrumentChart>();
}

public class AudioClockSync
{
    private float speed = 1f;

    /// <summary>
    /// Only setters are exposed, and the derived times below are read-only.
    /// </summary>
    public double SongTime {
        set {
            this.songTime = value;
        }
    }
    public float Speed {
        set {
            this.speed = value;
        }
    }
    public float SampleRate {
        set
        {
            this.sampleRate = value;
        }
    }
    /// <summary>
    /// Example: songTime 10, inputLag 0.02, extraOffset 0.01 gives 10.03; ExcessTime with outputLag
    /// 0.05 gives 9.97.
    /// </summary>
    public double TotalOffset
    {
        get
        {
            return this.AdjustedTime + this.extraOffset;
        }
    }
    public double AdjustedTime
    {
        get
        {
            return this.songTime + this.inputLag;
        }
    }
    public double ExcessTime
    {
        get
        {
            return this.AdjustedTime - this.outputLag;
        }
    }
    public double ExtraOffset {
        set {
            this.extraOffset = value;
        }
    }
    public bool IsAhead
    {
        get
        {
            // True at zero as well as after it.
            return this.songTime >= 0.0;
        }
    }
    public double InputLag
    {
        set
        {
            this.inputLag = value;
        }
    }
    public double OutputLag
    {
        set
        {
            this.outputLag = value;
        }
    }
    private double songTime;
    private float sampleRate;
    private double audioTime;
    private float correctionRate;
    private float correctionThreshold = 0.003f;
    private float appliedCorrection;
    private bool canCorrect = true;
    private bool reachedEnd;
    private double inputLag;
    private double outputLag = 0.0;
    private double extraOffset;

    /// <summary>
    /// Expects to run once per frame with SampleRate set; dividing the playback position by the
    /// sample rate turns it into seconds.
    /// </summary>
    public void UpdateClock()
    {
        this.audioTime = BassAudioManager.Instance.GetPlaybackPosition() / this.sampleRate;
        this.songTime += (double)(Time.deltaTime * this.speed);

        // Positive when the audio is ahead of songTime.
        float num = (float)(this.audioTime - this.songTime);
        // Within the last second of the longest stem, correction stops and, with nothing shown
        // resetting reachedEnd, does not resume.
        if (!this.reachedEnd && this.songTime > BassAudioManager.Instance.MaxStemLength / this.sampleRate - 1.0)
        {
            this.reachedEnd = true;
        }
        if (this.reachedEnd)
        {
            return;
        }
        // Once the correction applied so far covers the target, the leftover is kept and a new
        // drift measurement is allowed.
        if (Math.Abs((double)this.appliedCorrection) >= Math.Abs((double)this.correctionRate))
        {
            this.correctionRate -= this.appliedCorrection;
            this.appliedCorrection = 0f;
            this.canCorrect = true;
        }
        // A new target is locked in only while audio is playing past its start, drift exceeds 3 ms
        // and the end is over a second away.
        if (this.audioTime > 0.0 && this.canCorrect && (double)Math.Abs(num) > (double)this.correctionThreshold && BassAudioManager.Instance.IsPlaying && this.audioTime < BassAudioManager.Instance.MaxStemLength / this.sampleRate - 1.0)
        {
            this.correctionRate = num;
            this.canCorrect = false;
        }
        if (Math.Abs((double)this.correctionRate) > (double)this.correctionThreshold)
        {
            // The drift acts as a per-second rate: a 0.1 s drift at 0.016 s frames adds 0.0016 s
            // each frame and closes in about one second.
            float num2 = this.correctionRate * Time.deltaTime;
            this.appliedCorrection += num2;
            this.songTime += (double)num2;
            return;
        }
        // A rate at or under the threshold is too small to apply, so measuring may start again.
        this.canCorrect = true;
    }
}
