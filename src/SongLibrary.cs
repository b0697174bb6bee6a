using System;
using System.Collections.Generic;
using System.IO;
using StrikeCore;

/// <summary>
/// The scanned songs, sorted by name, then artist, then folder; the folders they were found in, as
/// sections of the song list; the active song filter and the setlist. The song scan replaces the
/// whole list at once when it finishes, so readers always see one complete scan.
/// </summary>
public static class SongLibrary
{
	private static readonly object SyncRoot = new object();

	private static List<string> songFolders = new List<string>();

	private static SongFilter activeFilter;

	private static bool offlineMode = true;

	public static List<SongEntry> AllSongs = new List<SongEntry>();

	public static List<SongFolder> Sections = new List<SongFolder>();

	public static List<SongEntry> Setlist = new List<SongEntry>();

	/// <summary>
	/// The orders the song list sorts by (the section browser's sort list).
	/// </summary>
	public static string[] SortOrderNames = { "Name", "Artist", "Album", "Genre", "Year", "Charter", "Artist - Album" };

	public static string SortOrder = "Name";

	/// <summary>
	/// The song list's filter entries: select all and clear all, then the instruments a shown song
	/// has a chart of.
	/// </summary>
	public static List<string> BaseMenuItems = new List<string> { "Select All", "Clear All", "Guitar", "Bass", "Rhythm", "Keys", "Drums", "GHLGuitar", "GHLBass" };

	/// <summary>
	/// Filter entries beside the instruments: only the favourite songs.
	/// </summary>
	public static List<string> ExtraMenuItems = new List<string> { "Favorites" };

	public static List<string> LocalizableLabels = new List<string> { "Select All", "Clear All", "Favorites" };

	/// <summary>
	/// The filter entries that are on; at first every instrument.
	/// </summary>
	public static HashSet<string> ActiveEntries = new HashSet<string>(BaseMenuItems.GetRange(2, BaseMenuItems.Count - 2));

	public static int SortOrderIndex => Array.IndexOf(SortOrderNames, SortOrder);

	public static bool IsSelectionEnabled => Sections.Count > 0;

	public static bool IsEntryActive(string entry)
	{
		return ActiveEntries.Contains(entry);
	}

	public static int SongCount
	{
		get
		{
			return AllSongs.Count;
		}
	}

	/// <summary>
	/// Takes the songs of a finished scan of the given song folders.
	/// </summary>
	public static void SetSongs(List<SongEntry> songs, List<string> folders)
	{
		songs.Sort(CompareSongs);
		lock (SyncRoot)
		{
			songFolders = new List<string>(folders);
			ApplyFilters(songs);
			Sections = BuildSections(songs);
			AllSongs = songs;
		}
	}

	/// <summary>
	/// Hides the songs the filter does not accept; null shows every song again.
	/// </summary>
	public static void ApplyFilter(SongFilter filter)
	{
		activeFilter = filter;
		Refresh();
	}

	public static void ClearSelection()
	{
		activeFilter = null;
	}

	/// <summary>
	/// Online, only the songs that the other players have too are shown.
	/// </summary>
	public static void SetOfflineMode(bool offline)
	{
		offlineMode = offline;
	}

	public static void SetOnlineAvailability(bool available)
	{
		foreach (SongEntry song in AllSongs)
		{
			song.isAvailableOnline = available;
		}
	}

	/// <summary>
	/// Applies the filter and the online mode again and rebuilds the sections.
	/// </summary>
	public static void Refresh()
	{
		lock (SyncRoot)
		{
			List<SongEntry> songs = AllSongs;
			ApplyFilters(songs);
			Sections = BuildSections(songs);
		}
	}

	public static SongHash GetChecksum(SongEntry song)
	{
		return song.checksum;
	}

	/// <summary>
	/// The checksums of count songs from start on, in library order.
	/// </summary>
	public static SongHash[] GetSongRange(int start, int count)
	{
		SongHash[] range = new SongHash[count];
		for (int i = 0; i < count; i++)
		{
			range[i] = AllSongs[start + i].checksum;
		}
		return range;
	}

	public static void ClearSetlist()
	{
		Setlist.Clear();
	}

	/// <summary>
	/// Sorts the songs by the order (one of SortOrderNames), then as the scan sorts them.
	/// </summary>
	public static void Sort(string order)
	{
		SortOrder = order;
		lock (SyncRoot)
		{
			AllSongs.Sort((a, b) =>
			{
				int result = string.Compare(SortKey(a), SortKey(b), StringComparison.InvariantCultureIgnoreCase);
				return result != 0 ? result : CompareSongs(a, b);
			});
			Sections = BuildSections(AllSongs);
		}
	}

	private static string SortKey(SongEntry song)
	{
		switch (SortOrder)
		{
			case "Artist":
				return song.Artist.GetCleanText();
			case "Album":
				return song.Album.GetCleanText();
			case "Genre":
				return song.Genre.GetCleanText();
			case "Year":
				return song.year;
			case "Charter":
				return song.Charter.GetCleanText();
			case "Artist - Album":
				return song.Artist.GetCleanText() + " - " + song.Album.GetCleanText();
			default:
				return song.GetDisplayName().GetCleanText();
		}
	}

	private static int CompareSongs(SongEntry a, SongEntry b)
	{
		int result = string.Compare(a.GetDisplayName().GetCleanText(), b.GetDisplayName().GetCleanText(), StringComparison.InvariantCultureIgnoreCase);
		if (result == 0)
		{
			result = string.Compare(a.Artist.GetCleanText(), b.Artist.GetCleanText(), StringComparison.InvariantCultureIgnoreCase);
		}
		if (result == 0)
		{
			result = string.CompareOrdinal(a.folderPath, b.folderPath);
		}
		return result;
	}

	private static void ApplyFilters(List<SongEntry> songs)
	{
		foreach (SongEntry song in songs)
		{
			song.filtered = (!offlineMode && !song.isAvailableOnline) || (activeFilter != null && !activeFilter.Filter(song));
		}
	}

	/// <summary>
	/// One section per song folder that has shown songs, in the order of the folders. In the song
	/// list each section is a header row at BaseOffset followed by its songs.
	/// </summary>
	private static List<SongFolder> BuildSections(List<SongEntry> songs)
	{
		List<SongFolder> sections = new List<SongFolder>();
		int offset = 0;
		foreach (string folder in songFolders)
		{
			if (string.IsNullOrEmpty(folder))
			{
				continue;
			}
			SongFolder section = new SongFolder(Path.TrimEndingDirectorySeparator(folder));
			foreach (SongEntry song in new SongEntryEnumerator(songs, false))
			{
				if (song.sourceFolder == folder)
				{
					section.Songs.Add(song);
				}
			}
			if (section.Songs.Count == 0)
			{
				continue;
			}
			section.TrimToFileName();
			section.BaseOffset = offset;
			offset = section.TotalCount + 1;
			sections.Add(section);
		}
		return sections;
	}
}
