using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

/// <summary>
/// Scans the song folders (GlobalVariables.OtherCharts: the default folder and the player's
/// GameSettings.SongPaths) into the SongLibrary. The scan runs on a worker thread while the frame
/// loop goes on; songs whose files have not changed since the last scan are taken from the song
/// cache. Only one scan runs at a time, for the whole game. A song that cannot be read is reported
/// in the log and skipped.
/// </summary>
public class SongScan : MonoBehaviour
{
	/// <summary>
	/// File extension of an encrypted song package.
	/// </summary>
	public const string PackageExtension = ".sng";

	[SerializeField]
	private GameObject scanPanel;

	[SerializeField]
	private TextMeshProUGUI progressText;

	/// <summary>
	/// True while the scan popup started from this menu is shown; the menu takes no input then.
	/// </summary>
	public bool songScanMenuOpen;

	private static Task worker;

	private static volatile bool abortRequested;

	private static int foldersFound;

	private static int foldersScanned;

	public bool songScanRunning
	{
		get
		{
			return IsRunning;
		}
	}

	public static bool IsRunning
	{
		get
		{
			return worker != null && !worker.IsCompleted;
		}
	}

	/// <summary>
	/// With force, the cache is not used and every song is read again.
	/// </summary>
	public void StartSongscan(bool force)
	{
		if (!Begin(force))
		{
			return;
		}
		songScanMenuOpen = true;
		if (scanPanel != null)
		{
			scanPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Stops a running scan when the library already holds a finished scan's songs; the first scan
	/// is left to finish, since an aborted scan would leave the library empty.
	/// </summary>
	public void AbortSongScanIfNeeded()
	{
		if (GlobalVariables.Instance.songScanDoneOnce)
		{
			Abort();
		}
	}

	/// <summary>
	/// A scan still running when its menu goes away (a scene change or the game's end) is stopped.
	/// </summary>
	private void OnDestroy()
	{
		Abort();
	}

	private void Update()
	{
		if (!songScanMenuOpen)
		{
			return;
		}
		string text = IsRunning ? string.Format("Scanning songs... {0}/{1}", Volatile.Read(ref foldersScanned), Volatile.Read(ref foldersFound)) : string.Format("{0} songs", SongLibrary.SongCount);
		if (progressText != null && progressText.text != text)
		{
			progressText.text = text;
		}
		if (!IsRunning)
		{
			songScanMenuOpen = false;
			if (scanPanel != null)
			{
				scanPanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Starts a scan unless one is running; returns whether it started.
	/// </summary>
	public static bool Begin(bool force)
	{
		if (IsRunning)
		{
			return false;
		}
		GlobalVariables globals = GlobalVariables.Instance;
		globals.RefreshSavedPaths(false);
		List<string> folders = new List<string>(globals.OtherCharts);
		string cachePath = Path.Combine(ChartLookup.WorkingDirectory(), SongCache.FileName);
		abortRequested = false;
		foldersFound = 0;
		foldersScanned = 0;
		worker = Task.Run(() => Scan(globals, folders, cachePath, force));
		return true;
	}

	/// <summary>
	/// Stops a running scan after the song it is reading and waits for it. An aborted scan leaves
	/// the library as it was.
	/// </summary>
	public static void Abort()
	{
		if (!IsRunning)
		{
			return;
		}
		abortRequested = true;
		worker.Wait();
	}

	private static void Scan(GlobalVariables globals, List<string> folders, string cachePath, bool force)
	{
		try
		{
			Dictionary<string, SongEntry> cache = force ? new Dictionary<string, SongEntry>() : SongCache.Load(cachePath);
			List<KeyValuePair<string, string>> songFolders = FindSongFolders(folders);
			foldersFound = songFolders.Count;
			List<SongEntry> songs = new List<SongEntry>();
			int fromCache = 0;
			int skipped = 0;
			foreach (KeyValuePair<string, string> folder in songFolders)
			{
				if (abortRequested)
				{
					Debug.Log("Song scan aborted");
					return;
				}
				bool package = folder.Key.EndsWith(PackageExtension, StringComparison.OrdinalIgnoreCase);
				SongEntry song = null;
				try
				{
					song = package ? SongEntry.FromPackage(folder.Key, folder.Value) : ReadFolder(folder.Key, folder.Value, cache, ref fromCache);
				}
				catch (Exception e)
				{
					Debug.LogWarning((package ? "Skipped song package " : "Skipped song ") + folder.Key + ": " + e.Message);
				}
				if (song != null)
				{
					songs.Add(song);
				}
				else
				{
					skipped++;
				}
				Interlocked.Increment(ref foldersScanned);
			}
			globals.scores.ApplyTo(songs);
			SongLibrary.SetSongs(songs, folders);
			try
			{
				SongCache.Save(cachePath, songs);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("Song cache " + cachePath + " could not be written: " + e.Message);
			}
			Debug.Log(string.Format("Song scan done: {0} songs ({1} from the cache), {2} skipped", songs.Count, fromCache, skipped));
		}
		catch (Exception e)
		{
			Debug.LogError("Song scan failed: " + e);
		}
		globals.songScanDoneOnce = true;
	}

	/// <summary>
	/// Every folder holding a notes.chart and every song package under the song folders, each
	/// with the song folder it was found under, visited once even when song folders overlap.
	/// </summary>
	private static List<KeyValuePair<string, string>> FindSongFolders(List<string> folders)
	{
		List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
		HashSet<string> seen = new HashSet<string>();
		EnumerationOptions options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
		foreach (string folder in folders)
		{
			if (string.IsNullOrEmpty(folder))
			{
				continue;
			}
			if (!Directory.Exists(folder))
			{
				Debug.LogWarning("Song folder " + folder + " does not exist");
				continue;
			}
			List<string> directories = new List<string> { folder };
			directories.AddRange(Directory.EnumerateDirectories(folder, "*", options));
			foreach (string directory in directories)
			{
				if (File.Exists(Path.Combine(directory, SongEntry.ChartFileName)) && seen.Add(Path.GetFullPath(directory)))
				{
					found.Add(new KeyValuePair<string, string>(directory, folder));
				}
				foreach (string package in Directory.EnumerateFiles(directory, "*" + PackageExtension))
				{
					if (seen.Add(Path.GetFullPath(package)))
					{
						found.Add(new KeyValuePair<string, string>(package, folder));
					}
				}
			}
		}
		return found;
	}

	private static SongEntry ReadFolder(string directory, string folder, Dictionary<string, SongEntry> cache, ref int fromCache)
	{
		string iniPath = Path.Combine(directory, SongEntry.IniFileName);
		long chartWriteTime = File.GetLastWriteTimeUtc(Path.Combine(directory, SongEntry.ChartFileName)).Ticks;
		long iniWriteTime = File.Exists(iniPath) ? File.GetLastWriteTimeUtc(iniPath).Ticks : 0L;
		SongEntry cached;
		cache.TryGetValue(directory, out cached);
		if (cached != null && cached.chartWriteTime == chartWriteTime && cached.iniWriteTime == iniWriteTime)
		{
			cached.sourceFolder = folder;
			fromCache++;
			return cached;
		}
		return SongEntry.FromFolder(directory, folder);
	}
}
