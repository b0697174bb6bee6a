using System;
using System.IO;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job: browse the library in song select and pick a song; then the branches the list's slips touch.
/// </summary>
public class SongSelectTests : IDisposable
{
	private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "songselect-tests-" + Guid.NewGuid().ToString("N"));

	private SongSelect songSelect;

	// Reaches the hidden song select as a scene reference would.
	public class Probe : MonoBehaviour
	{
		public SongSelect songSelect;
	}

	public SongSelectTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "persistent"));
		StandIn.Engine.Reset();
		GameStart.DefineScenes();
		StandIn.Engine.DefineRoot("Main Menu", "Probe", typeof(Probe));
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
	}

	public void Dispose()
	{
		StandIn.Engine.Reset();
		SongLibrary.SetSongs(new List<SongEntry>(), new List<string>());
		SongLibrary.ApplyFilter(null);
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		Directory.Delete(dataFolder, true);
	}

	// A song of the folder with a guitar chart (and a drums chart) and a silent backing track.
	private SongEntry MakeSong(string folder, string name, string artist, bool drums = false)
	{
		string path = Path.Combine(dataFolder, folder, name);
		Directory.CreateDirectory(path);
		File.WriteAllText(Path.Combine(path, "notes.chart"), "[Song]\n{\n  Name = \"" + name + "\"\n  Artist = \"" + artist + "\"\n  Resolution = 192\n}\n"
			+ "[SyncTrack]\n{\n  0 = TS 4\n  0 = B 120000\n}\n[ExpertSingle]\n{\n  192 = N 0 0\n}\n" + (drums ? "[ExpertDrums]\n{\n  192 = N 0 0\n}\n" : ""));
		GameplayTests.WriteSilence(Path.Combine(path, "song.wav"), 5f);
		return SongEntry.FromFolder(path, Path.Combine(dataFolder, folder));
	}

	private void OpenSongSelect(params SongEntry[] songs)
	{
		List<string> folders = new List<string>();
		foreach (SongEntry song in songs)
		{
			if (!folders.Contains(song.sourceFolder))
			{
				folders.Add(song.sourceFolder);
			}
		}
		SongLibrary.SetSongs(new List<SongEntry>(songs), folders);
		songSelect = GameObject.Find("Probe").GetComponent<Probe>().songSelect;
		songSelect.gameObject.SetActive(true);
		StandIn.Engine.Advance(0.05f);
	}

	[Fact]
	public void KeysBrowseSortFilterSearchPreviewAndPickASongIntoGameplay()
	{
		SongEntry beta = MakeSong("songs", "Beta", "Zed");
		SongEntry alpha = MakeSong("songs", "Alpha", "Yan");
		MakeSong("songs", "Gamma", "Abe", true);
		OpenSongSelect(beta, alpha, SongEntry.FromFolder(Path.Combine(dataFolder, "songs", "Gamma"), Path.Combine(dataFolder, "songs")));
		Assert.Equal(new[] { "songs", "Alpha - Yan", "Beta - Zed", "Gamma - Abe" }, songSelect.menuStrings);

		MenuTests.Press("DownArrow", "DownArrow");
		Assert.Equal("Beta - Zed", songSelect.selectedEntry);
		Assert.Same(beta, BassAudioManager.Instance.CurrentSong);
		Assert.True(BassAudioManager.Instance.IsPlaying);

		// Yellow, Sort Options, Artist.
		MenuTests.Press("Alpha3", "Return", "DownArrow", "Return");
		Assert.Equal(new[] { "songs", "Gamma - Abe", "Alpha - Yan", "Beta - Zed" }, songSelect.menuStrings);

		MenuTests.Press("a", "l", "p");
		Assert.Equal(new[] { "songs", "Alpha - Yan" }, songSelect.menuStrings);
		MenuTests.Press("Backspace", "Backspace", "Backspace");
		Assert.Equal(4, songSelect.menuStrings.Length);
		Assert.True(songSelect.menuOpened);

		// Yellow, Filter Options, Clear All, then Drums alone; red closes the list.
		MenuTests.Press("Alpha3", "DownArrow", "Return", "DownArrow", "Return");
		Assert.Empty(songSelect.menuStrings);
		MenuTests.Press("DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return", "Backspace");
		Assert.Equal(new[] { "songs", "Gamma - Abe" }, songSelect.menuStrings);
		StandIn.Engine.Advance(0.05f);

		// Gamma, then the seat's instrument and difficulty.
		Assert.Equal("Gamma - Abe", songSelect.selectedEntry);
		MenuTests.Press("Return");
		Assert.Equal(new[] { "Guitar", "Drums" }, songSelect.menuStrings);
		MenuTests.Press("DownArrow", "Return", "DownArrow", "Return");
		StandIn.Engine.Advance(0.2f);
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		Assert.Equal(Chart.InstrumentType.Drums, seat.Peer.instrument);
		Assert.Equal(Chart.Difficulty2.Hard, seat.Peer.difficulty);
		Assert.Equal("Gamma", GlobalVariables.Instance.CurrentSong.Name.RawText);
		Assert.NotNull(GameObject.Find("Game Manager"));
	}
}
