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
public class SongSelectTests : DataFolderTests
{
	private SongSelect songSelect;

	// Reaches the hidden song select as a scene reference would.
	public class Probe : MonoBehaviour
	{
		public SongSelect songSelect;

		public SectionBrowser sectionBrowser;
	}

	public SongSelectTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "persistent"));
		GameStart.DefineScenes();
		StandIn.Engine.DefineRoot("Main Menu", "Probe", typeof(Probe));
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		// The main menu's first scan finishes before the tests make their library.
		StartTests.WaitForScan();
	}

	public override void Dispose()
	{
		base.Dispose();
		SongLibrary.SetSongs(new List<SongEntry>(), new List<string>());
		SongLibrary.ApplyFilter(null);
		SongLibrary.ActiveEntries.UnionWith(SongLibrary.BaseMenuItems.GetRange(2, SongLibrary.BaseMenuItems.Count - 2));
		SongLibrary.ActiveEntries.Remove("Favorites");
		SongLibrary.SortOrder = "Name";
	}

	// A song of the folder with a guitar chart (and a drums chart) and a silent backing track.
	private SongEntry MakeSong(string folder, string name, string artist, bool drums = false)
	{
		string path = Path.Combine(dataFolder, folder, name);
		GameplayTests.WriteSong(path, "  Name = \"" + name + "\"\n  Artist = \"" + artist + "\"\n", "[ExpertSingle]\n{\n  192 = N 0 0\n}\n" + (drums ? "[ExpertDrums]\n{\n  192 = N 0 0\n}\n" : ""), 5f);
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
		// As the main menu's Quickplay opens it, hiding the main menu.
		GameObject.Find("Main Menu").SetActive(false);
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
		// Red goes back to the list, on the song.
		MenuTests.Press("Backspace");
		Assert.Equal("Gamma - Abe", songSelect.selectedEntry);
		// Only the difficulties that the drums chart has.
		MenuTests.Press("Return", "DownArrow", "Return");
		Assert.Equal(new[] { "Expert" }, songSelect.menuStrings);
		MenuTests.Press("Return");
		StandIn.Engine.Advance(0.2f);
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		Assert.Equal(Chart.InstrumentType.Drums, seat.Peer.instrument);
		Assert.Equal(Chart.Difficulty2.Expert, seat.Peer.difficulty);
		Assert.Equal("Gamma", GlobalVariables.Instance.CurrentSong.Name.RawText);
		Assert.NotNull(GameObject.Find("Game Manager"));
	}

	// The folder list scrolled past its first folder jumps to the folder it shows.
	[Fact]
	public void FolderJumpAfterScrollingGoesToTheShownFolder()
	{
		OpenSongSelect(MakeSong("f1", "S1", "A"), MakeSong("f2", "S2", "A"), MakeSong("f3", "S3", "A"));
		SectionBrowser browser = GameObject.Find("Probe").GetComponent<Probe>().sectionBrowser;
		browser.textObjects = new[] { new GameObject("row 1").AddComponent<TextMeshProUGUI>(), new GameObject("row 2").AddComponent<TextMeshProUGUI>() };
		browser.backgroundObjects = new[] { new GameObject("back 1").AddComponent<Image>(), new GameObject("back 2").AddComponent<Image>() };
		MenuTests.Press("Alpha5", "DownArrow", "DownArrow");
		Assert.Equal("F3", browser.textObjects[1].text);
		MenuTests.Press("Return");
		Assert.False(browser.menuOpened);
		Assert.Equal("S3 - A", songSelect.selectedEntry);
	}

	// The scene's list panels are song select's rows: the header and the entry, each through its own scroller, and a
	// played song's best as its badge; the scroll bar's handle goes down as the selection does.
	[Fact]
	public void PanelTextsBadgeAndScrollBarFollowTheSelection()
	{
		SongEntry alpha = MakeSong("songs", "Alpha", "Yan");
		// A best played since the scan.
		GlobalVariables.Instance.scores.Submit(alpha.checksum, new InstrumentChart(StrikeCore.Instrument.Guitar, Difficulty.Expert, 87, false, 5, 0, 1000, 0));
		OpenSongSelect(alpha);
		Transform panels = GameObject.Find("Song List").GetComponent<SongListAdder>().PanelContainer.transform;
		Assert.Equal("songs", panels.GetChild(0).Find("Panel Header").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("", panels.GetChild(1).Find("Panel Header").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("Alpha - Yan", panels.GetChild(1).Find("Song Select 2").GetComponent<TextMeshProUGUI>().text);
		Transform badge = panels.GetChild(1).GetComponentInChildren<SongSelectPanel>().transform;
		Assert.Equal("5", badge.Find("starCount").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("87%", badge.Find("percentText").GetComponent<TextMeshProUGUI>().text);

		RectTransform bar = songSelect.transform.Find("scrollBar").GetComponent<RectTransform>();
		float top = bar.anchoredPosition.y;
		songSelect.SetSubMenu(1);
		Assert.True(bar.anchoredPosition.y < top);
	}
}
