/*
 * Each test builds song folders with MakeSong under the data folder and either sets
 * GameSettings.SongPaths or picks folders through the folder picker, whose answer comes from
 * PROGRAM_FOLDER_PICKER. It then scans them, and WaitForScan steps engine frames until
 * SongScan.IsRunning turns false. Console output is captured in log so the asserts can read the
 * scan's skip and summary lines. The song cache lives under the data subfolder named by
 * PROGRAM_PERSISTENT_DATA, and Dispose aborts any scan still running before restoring the console.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using StandIn;
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Choosing song folders, scanning them into the library, and the song settings, which save
/// a song's metadata. Each test makes its own song tree and data folder.
/// </summary>
public class SongLibraryTests : DataFolderTests
{
	private readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Saved before the constructor redirects Console, and restored in Dispose.
	/// </summary>
	private readonly TextWriter console = Console.Out;

	public SongLibraryTests()
	{
		Directory.CreateDirectory(dataFolder);
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "data"));
		// Cleared so that no picker answer set by an earlier test is left over.
		Environment.SetEnvironmentVariable("PROGRAM_FOLDER_PICKER", null);
		Console.SetOut(log);
		new GameObject("Global Variables").AddComponent<GlobalVariables>();
	}

	public override void Dispose()
	{
		SongScan.Abort();
		Console.SetOut(console);
		base.Dispose();
		Environment.SetEnvironmentVariable("PROGRAM_FOLDER_PICKER", null);
	}

	/// <summary>
	/// Resolution 192 with notes 192 ticks apart on ExpertSingle only, so a scanned song holds just
	/// a guitar chart, as the metadata test asserts.
	/// </summary>
	private static string ChartText(string name, string artist)
	{
		return "[Song]\n{\n  Name = \"" + name + "\"\n  Artist = \"" + artist + "\"\n  Charter = \"Chart Charter\"\n  Resolution = 192\n}\n"
			+ "[SyncTrack]\n{\n  0 = TS 4\n  0 = B 120000\n}\n[Events]\n{\n}\n"
			+ "[ExpertSingle]\n{\n  0 = N 0 0\n  192 = N 1 0\n  384 = N 2 0\n}\n";
	}

	/// <summary>
	/// Returns the song folder; song.ini is written only when ini is not null.
	/// </summary>
	private string MakeSong(string folder, string chart, string ini)
	{
		string path = Path.Combine(dataFolder, folder);
		Directory.CreateDirectory(path);
		File.WriteAllText(Path.Combine(path, "notes.chart"), chart);
		if (ini != null)
		{
			File.WriteAllText(Path.Combine(path, "song.ini"), ini);
		}
		return path;
	}

	/// <summary>
	/// Fails after 30 s and sleeps 5 ms between frames; one more frame runs once IsRunning is
	/// false, before the test reads the library.
	/// </summary>
	private static void WaitForScan()
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (SongScan.IsRunning)
		{
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "the song scan did not finish");
			Engine.Step(1f / 60f);
			Thread.Sleep(5);
		}
		Engine.Step(1f / 60f);
	}

	private static SongScan MakeScanner()
	{
		return new GameObject("Main Menu").AddComponent<SongScan>();
	}

	/// <summary>
	/// The paths panel with a row template carrying a label and a delete button.
	/// </summary>
	private static SongPathsManager MakePathsPanel()
	{
		SongPathsManager manager = new GameObject("Song Paths").AddComponent<SongPathsManager>();
		GameObject template = new GameObject("Path Row", typeof(TextMeshProUGUI));
		new GameObject("Delete", typeof(Button)).transform.SetParent(template.transform);
		template.transform.SetParent(manager.transform);
		manager.SongItemTemplate = template;
		return manager;
	}

	private static GameObject[] Rows(SongPathsManager manager)
	{
		return Enumerable.Range(0, manager.ListContainer.childCount).Select(i => manager.ListContainer.GetChild(i).gameObject).ToArray();
	}

	private void Pick(SongPathsManager manager, string folder)
	{
		// The picker answers with this folder, and null acts as a cancelled picker.
		Environment.SetEnvironmentVariable("PROGRAM_FOLDER_PICKER", folder);
		manager.AddPathButton.onClick.Invoke();
		WaitForScan();
	}

	// From the start: Settings, General, Song Paths opens the panel, whose buttons the input lines
	// click: two folders are added through the picker, a cancelled picker adds none, one is removed.
	[Fact]
	public void ChooseSongFolders_AddTwoThroughThePickerAndRemoveOne()
	{
		// Each song lies one folder down, so the picked folders are first and second, and the scan
		// must find songs inside their subfolders.
		string first = Path.GetDirectoryName(MakeSong(Path.Combine("first", "one"), ChartText("First Song", "A"), null));
		string second = Path.GetDirectoryName(MakeSong(Path.Combine("second", "two"), ChartText("Second Song", "B"), null));
		DataFolderTests.StartRun();
		StartTests.WaitForScan();
		MenuTests.Press("DownArrow", "Return", "UpArrow", "UpArrow", "UpArrow", "Return", "Return", "UpArrow", "Return");
		Assert.True(SongPathsManager.IsPanelOpen());
		foreach (string folder in new[] { first, second, null })
		{
			Environment.SetEnvironmentVariable("PROGRAM_FOLDER_PICKER", folder);
			MenuTests.Press("click AddPathButton");
			WaitForScan();
		}

		// The first pick fills the blank default slot, so two picks give two entries, with second
		// saved as song_path1.
		Assert.Equal(new[] { first, second }, GameSettings.SongPaths.CurrentValue);
		Assert.Equal(new[] { "First Song", "Second Song" }, SongLibrary.AllSongs.Select(s => s.Name.RawText));
		Assert.Contains("song_path1 = " + second, File.ReadAllText(GameSettings.FilePath));

		// Rows: the default folder (no delete button), then each saved path.
		SongPathsManager manager = UnityEngine.Object.FindObjectOfType<SongPathsManager>();
		Assert.Equal(first, Rows(manager)[1].GetComponentInChildren<TextMeshProUGUI>().text);
		MenuTests.Press("click Delete 1");
		WaitForScan();
		MenuTests.Press("click CloseButton");
		Assert.False(SongPathsManager.IsPanelOpen());

		// The first slot is blanked rather than removed (SongPathsManager.RemovePath).
		Assert.Equal(new[] { null, second }, GameSettings.SongPaths.CurrentValue);
		// After the deletion, the rescan keeps only the song under second.
		Assert.Equal(new[] { "Second Song" }, SongLibrary.AllSongs.Select(s => s.Name.RawText));
	}

	[Fact]
	public void RemoveView_RowRemovesItsOwnPath_AndPanelStateIsReported()
	{
		string first = Path.Combine(dataFolder, "first");
		string second = Path.Combine(dataFolder, "second");
		Directory.CreateDirectory(first);
		Directory.CreateDirectory(second);
		GameSettings.SongPaths.CurrentValue = new[] { first, second };
		// The paths are set directly rather than through the picker, then applied with
		// RefreshSavedPaths before the panel is made.
		GlobalVariables.Instance.RefreshSavedPaths(false);
		SongPathsManager manager = MakePathsPanel();

		SongPathsManager.OpenPathsPanel();
		Assert.True(SongPathsManager.IsPanelOpen());
		manager.CloseButton.onClick.Invoke();
		Assert.False(SongPathsManager.IsPanelOpen());

		// The remove view lists the saved paths only, without the default folder.
		SongPathsManager.OpenRemoveView();
		// The rows are read only after a frame has run.
		Engine.Step(1f / 60f);
		GameObject[] rows = Rows(manager);
		Assert.Equal(2, rows.Length);
		Assert.Equal(first, rows[0].GetComponentInChildren<TextMeshProUGUI>().text);
		rows[0].GetComponentInChildren<Button>().onClick.Invoke();
		WaitForScan();

		// OtherCharts holds one entry ahead of the saved paths, which is skipped here; the first
		// path is gone once its row's button was clicked.
		Assert.Equal(new[] { second }, GlobalVariables.Instance.OtherCharts.Skip(1));
	}

	[Fact]
	public void ChooseSongFolders_CancelledPickerChangesNothing()
	{
		SongPathsManager manager = MakePathsPanel();
		SongPathsManager.OpenPathsPanel();

		Pick(manager, null);
		// A folder that does not exist is refused like a cancelled pick, leaving the default blank
		// entry.
		Pick(manager, Path.Combine(dataFolder, "missing"));

		Assert.Equal(new[] { "" }, GameSettings.SongPaths.CurrentValue);
	}

	[Fact]
	public void ScanSongFolders_AcceptedSongsSortedWithMetadata_SecondScanFromCache()
	{
		string songs = Path.Combine(dataFolder, "songs");
		// song.ini overrides the chart: this folder sorts first, but the song becomes Beta Song,
		// and its artist, album, genre, year, charter, length and preview time come from the ini.
		MakeSong(Path.Combine("songs", "a-ini"), ChartText("Zebra", "Chart Artist"),
			"[song]\nname = Beta Song\nartist = Ini Artist\nalbum = Ini Album\ngenre = metal\nyear = 2001\ncharter = Ini Charter\n"
			+ "song_length = 123000\npreview_start_time = 15000\n");
		string bare = MakeSong(Path.Combine("songs", "b-bare"), ChartText("Alpha Song", "Chart Artist"), null);
		// This is not a chart, so it is skipped and logged while the scan goes on.
		string broken = MakeSong(Path.Combine("songs", "c-broken"), "this is not a chart", "[song]\nname = Broken\n");
		GameSettings.SongPaths.CurrentValue = new[] { songs };
		SongScan scanner = MakeScanner();

		scanner.StartSongscan(false);
		Assert.True(scanner.songScanMenuOpen);
		WaitForScan();

		Assert.True(GlobalVariables.Instance.songScanDoneOnce);
		Assert.False(scanner.songScanMenuOpen);
		// Sorted by display name, not by folder: Alpha Song from b-bare comes before Beta Song
		// from a-ini.
		Assert.Equal(new[] { "Alpha Song", "Beta Song" }, SongLibrary.AllSongs.Select(s => s.GetDisplayName().GetCleanText()));
		SongEntry beta = SongLibrary.AllSongs[1];
		Assert.Equal(new[] { "Ini Artist", "Ini Album", "metal", "2001", "Ini Charter" }, new[] { beta.Artist.RawText, beta.Album.RawText, beta.Genre.RawText, beta.year, beta.Charter.RawText });
		Assert.Equal(new[] { 123000, 15000 }, new[] { beta.songLength, (int)beta.previewStart });
		Assert.Equal(Instrument.Guitar, beta.chartData.Charts.Keys.Single());
		Assert.Equal(32, beta.GetChecksumString().Length);
		Assert.Contains("Skipped song " + broken, log.ToString());
		Assert.Single(SongLibrary.Sections);
		Assert.Equal("songs", SongLibrary.Sections[0].Path);

		// The chart changes but keeps its write time: the cached record is used.
		DateTime written = File.GetLastWriteTimeUtc(Path.Combine(bare, "notes.chart"));
		File.WriteAllText(Path.Combine(bare, "notes.chart"), ChartText("Changed", "Chart Artist"));
		File.SetLastWriteTimeUtc(Path.Combine(bare, "notes.chart"), written);
		scanner.StartSongscan(false);
		WaitForScan();
		Assert.Contains("Song scan done: 2 songs (2 from the cache), 1 skipped", log.ToString());
		Assert.Equal("Alpha Song", SongLibrary.AllSongs[0].Name.RawText);
		Assert.Equal(beta.checksum, SongLibrary.AllSongs[1].checksum);

		// A forced scan reads every song again.
		scanner.StartSongscan(true);
		WaitForScan();
		// A forced scan reads the new name Changed, which sorts after Beta Song.
		Assert.Equal(new[] { "Beta Song", "Changed" }, SongLibrary.AllSongs.Select(s => s.Name.RawText));
	}

	[Fact]
	public void ScanSongFolders_EncryptedPackageIsRefusedAndTheScanGoesOn()
	{
		string songs = Path.Combine(dataFolder, "songs");
		MakeSong(Path.Combine("songs", "plain"), ChartText("Plain Song", "A"), null);
		// Key 0 and a header length of 32 bytes, stored as the package stores it.
		const ulong length = 32;
		ulong n = length + 1;
		// For 33, only bit 0 lies in the mask, so these two lines swap bit 0 with bit 7 and n
		// becomes 160.
		ulong t = (n ^ (n >> 7)) & 0x550055;
		n = n ^ t ^ (t << 7);
		// The loop computes the inverse of 50912195 modulo 2^64 by the Newton step x(2 - ax) in
		// wrapping ulong arithmetic. An odd number is its own inverse modulo 8, and each round
		// doubles the correct low bits (3, 6, 12, 24, 48, 96), so six rounds cover all 64.
		ulong inverse = 50912195;
		for (int i = 0; i < 6; i++)
		{
			inverse *= 2 - 50912195 * inverse;
		}
		byte[] package = new byte[16 + 64];
		// The product, kept to its low 37 bits, goes at offset 8 in the machine's byte order, and
		// every other byte stays zero.
		BitConverter.GetBytes((n * inverse) & 0x1FFFFFFFFF).CopyTo(package, 8);
		string packagePath = Path.Combine(songs, "locked.sng");
		File.WriteAllBytes(packagePath, package);
		GameSettings.SongPaths.CurrentValue = new[] { songs };

		MakeScanner().StartSongscan(false);
		WaitForScan();

		Assert.Contains("Skipped song package " + packagePath + ": the song package is encrypted and this build has no decoder for it", log.ToString());
		Assert.Equal(new[] { "Plain Song" }, SongLibrary.AllSongs.Select(s => s.Name.RawText));
	}

	[Fact]
	public void ScanSongFolders_DamagedCacheIsReportedAndEverySongReadAgain()
	{
		string songs = Path.Combine(dataFolder, "songs");
		MakeSong(Path.Combine("songs", "one"), ChartText("One", "A"), null);
		GameSettings.SongPaths.CurrentValue = new[] { songs };
		Directory.CreateDirectory(Path.Combine(dataFolder, "data"));
		// This is a cache file the scan must reject as damaged.
		File.WriteAllBytes(Path.Combine(dataFolder, "data", SongCache.FileName), new byte[] { 0x53, 0x43, 0x47, 0x53, 1, 0, 0, 0, 9 });

		MakeScanner().StartSongscan(false);
		WaitForScan();

		Assert.Contains("is damaged", log.ToString());
		// A rejected cache leaves every song to be read from its folder, so 0 come from the cache.
		Assert.Contains("Song scan done: 1 songs (0 from the cache), 0 skipped", log.ToString());
	}

	[Fact]
	public void SaveSongMetadata_ChangedOptionIsWrittenAndReadBackByTheNextScan()
	{
		string songs = Path.Combine(dataFolder, "songs");
		// delay 10 is read back as Delay; loading_phrase is a key this test never sets, checked to
		// survive the save.
		string folder = MakeSong(Path.Combine("songs", "one"), ChartText("One", "A"), "[song]\nname = One\ndelay = 10\nloading_phrase = kept\n");
		GameSettings.SongPaths.CurrentValue = new[] { songs };
		SongScan scanner = MakeScanner();
		scanner.StartSongscan(false);
		WaitForScan();
		GlobalVariables globals = GlobalVariables.Instance;
		globals.CurrentSong = SongLibrary.AllSongs[0];
		globals.CurrentSongOptions.LoadFromIni(globals.CurrentSong);
		Assert.Equal(10, globals.CurrentSongOptions.Delay);

		globals.CurrentSongOptions.Delay = 250;
		globals.CurrentSongOptions.EndEvents = false;
		// Writes song.ini, and the normal rescan then picks up the new values, which a fresh
		// SongOptions reads back.
		globals.CurrentSong.SaveMetadata(true);
		scanner.StartSongscan(false);
		WaitForScan();

		SongOptions options = new SongOptions();
		options.LoadFromIni(SongLibrary.AllSongs[0]);
		Assert.Equal(250, options.Delay);
		Assert.False(options.EndEvents);
		Assert.Contains("loading_phrase = kept", File.ReadAllText(Path.Combine(folder, "song.ini")));
	}
}
