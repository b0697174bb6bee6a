/*
 * Holds per-song chart settings, a labelled song filter and a collapsible folder of songs.
 * SongOptions is filled from a song's ini file, from archive-index defaults for encoded entries,
 * or from an EncodedSongOptions buffer through CopyFrom, the only method that marks it loaded.
 * SongFolder counts its songs on top of BaseOffset only while expanded, and toggling collapse
 * reports how much that count changed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SongOptions
{
    public bool EighthNoteHopo;
    public int MultiplierNote;
    public int HopoFrequency;
    public int Delay;
    public int VideoStartTime;
    public int ʴʵʿʲʹʸˁʷʿʳʷ => VideoStartTime;
    public double PlaybackSpeed;
    public bool EndEvents;
    public bool IsLoaded;

    /// <summary>
    /// Encoded entries skip the ini entirely. Neither path sets IsLoaded, and the ini path leaves
    /// PlaybackSpeed untouched.
    /// </summary>
    public void LoadFromIni(SongEntry entry)
    {
        if (entry.isEnc)
        {
            ApplyDefaults(entry.songEnc.Index);
            return;
        }
        INIParser ini = new INIParser();

        ini.Open(entry.iniPath);

        // A missing key yields 0, and out-of-range values are clamped: -5 becomes 0 and 70000
        // becomes 65535.
        this.HopoFrequency = Mathf.Clamp(ini.ReadValue("song", "hopo_frequency", 0), 0, 65535);
        this.EighthNoteHopo = ini.ReadValue("song", "eighthnote_hopo", false);
        this.MultiplierNote = ini.ReadValue("song", "multiplier_note", 0);
        this.Delay = ini.ReadValue("song", "delay", 0);
        this.VideoStartTime = ini.ReadValue("song", "video_start_time", 0);
        this.EndEvents = ini.ReadValue("song", "end_events", true);

        ini.Close();
    }
    public void CopyFrom(EncodedSongOptions buffer)
    {
        this.EighthNoteHopo = buffer.EighthNoteHopo;
        this.MultiplierNote = buffer.MultiplierNote;
        this.HopoFrequency = buffer.HopoFrequency;
        this.Delay = buffer.Delay;
        this.VideoStartTime = buffer.VideoStartTime;
        this.PlaybackSpeed = buffer.PlaybackSpeed;
        this.EndEvents = buffer.EndEvents;
        this.IsLoaded = true;
    }

    /// <summary>
    /// Leaves EndEvents and IsLoaded as they were. PlaybackSpeed is the only field taken from the
    /// archive index.
    /// </summary>
    public void ApplyDefaults(ArchiveIndex archiveIndex)
    {
        this.Delay = 0;
        this.HopoFrequency = 0;
        this.EighthNoteHopo = false;
        this.PlaybackSpeed = archiveIndex.PlaybackSpeed;
        this.MultiplierNote = 0;
        this.VideoStartTime = 0;
    }

    /// <summary>
    /// Unlike ApplyDefaults, this sets EndEvents back to true, the same default the ini reader
    /// uses.
    /// </summary>
    public void Reset()
    {
        EighthNoteHopo = false;
        MultiplierNote = 0;
        HopoFrequency = 0;
        Delay = 0;
        VideoStartTime = 0;
        PlaybackSpeed = 0;
        IsLoaded = false;
        EndEvents = true;
    }
}

/// <summary>
/// Pairs a SongEntry predicate, exposed as Filter, with the display text returned by Label.
/// </summary>
public class SongFilter
{
    private Func<SongEntry, bool> binding;
    private string name;
    private bool boolean;
    public SongFilter(Func<SongEntry, bool> binding, string name, bool boolean)
    {
        this.binding = binding;
        this.name = name;
        this.boolean = boolean;
    }
    public Func<SongEntry, bool> Filter
    {
        get
        {
            return binding;
        }
    }
    public string Label
    {
        get
        {
            return name;
        }
    }
}

public class SongFolder
{
    private string path;
    public List<SongEntry> Songs;
    public bool IsCollapsed;
    public int BaseOffset;
    public string Path
    {
        get
        {
            return path;
        }
        set
        {
            path = value;
        }
    }
    /// <summary>
    /// Unless full paths are shown, Path keeps only the text after its last separator, so "songs" +
    /// separator + "Rock" becomes "Rock". A path without a separator is kept unchanged, and the
    /// trimmed prefix is discarded.
    /// </summary>
    public void TrimToFileName()
    {
        if ((bool)GameSettings.showFullFolderPath) return;
        int directorySeparatorCharIndex = Path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        if (directorySeparatorCharIndex != -1)
        {
            Path = Path.Remove(0, directorySeparatorCharIndex+1);
        }
    }
    public SongFolder(string name)
    {
        Path = name;
        Songs = new List<SongEntry>();
    }

    public int TotalCount
    {
        get
        {
            // With BaseOffset 10 and 4 songs, this returns 14 when expanded and 10 when collapsed.
            return BaseOffset + (IsCollapsed ? 0 : Songs.Count);
        }
    }
    /// <summary>
    /// Returns the signed change in TotalCount: collapsing a folder of 4 songs gives -4, and
    /// expanding it gives +4.
    /// </summary>
    public int ToggleCollapsed()
    {
        IsCollapsed = !IsCollapsed;
        return IsCollapsed ? -Songs.Count : Songs.Count;
    }
}
