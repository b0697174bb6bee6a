using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : DataFolderTests
{
	public override void Dispose()
	{
		base.Dispose();
		SongLibrary.SetSongs(new List<SongEntry>(), new List<string>());
	}

	// The start's first scene brings up the shared state with the saved settings, and it outlives
	// the next scene.
	[Fact]
	public void FirstSceneStartsTheGlobalStateThatOutlivesSceneChanges()
	{
		StartRun();
		GlobalVariables first = GlobalVariables.Instance;
		Assert.NotNull(first);
		Assert.True(File.Exists(Path.Combine(dataFolder, "settings.ini")));

		SceneManager.LoadScene("Credits");
		StandIn.Engine.Advance(0.1f);
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		Assert.Same(first, GlobalVariables.Instance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GlobalVariables>());
	}

	// A song in the default song folder, from the test data.
	private void AddSong(string name = "One")
	{
		string folder = Path.Combine(dataFolder, "Songs", name);
		Directory.CreateDirectory(folder);
		string data = Path.Combine(AppContext.BaseDirectory, "data");
		File.Copy(Path.Combine(data, "chart", "notes.chart"), Path.Combine(folder, "notes.chart"));
		File.Copy(Path.Combine(data, "audio", "song", "song.wav"), Path.Combine(folder, "song.wav"));
	}

	internal static void WaitForScan()
	{
		for (int i = 0; i < 500 && (SongScan.IsRunning || !GlobalVariables.Instance.songScanDoneOnce); i++)
		{
			Thread.Sleep(10);
			StandIn.Engine.Advance(0.02f);
		}
		StandIn.Engine.Advance(0.05f);
	}

	// The start as the game runs it, the first scan done and the first start's popup closed with "Continue".
	private static MainMenu StartMainMenu()
	{
		StartRun();
		WaitForScan();
		MenuTests.Press("DownArrow", "Return");
		return UnityEngine.Object.FindObjectOfType<MainMenu>();
	}

	// Only a start whose audio fails to open asks to quit: after the first start (Quit and "Yes" end
	// it), a healthy start shows no such prompt, one with an audio device that the machine lacks shows
	// it with Quit alone.
	[Fact]
	public void OnlyAStartWhoseAudioFailsAsksToQuit()
	{
		StartMainMenu();
		MenuTests.Press("UpArrow", "Return", "Return");
		StartRun();
		Assert.True(GameObject.Find("Prompt") == null);

		StandIn.Engine.Reset();
		File.WriteAllText(Path.Combine(dataFolder, "settings.ini"), "[audio]\naudio_device = 5\n");
		StartRun();
		Assert.Equal(new[] { "Quit" }, GameObject.Find("Prompt").GetComponent<ConfirmationMenu>().menuStrings);
	}

	private static void Choose(MainMenu menu, string entry)
	{
		for (int i = 0; i < 7 && menu.selectedEntry != entry; i++)
		{
			MenuTests.Press("DownArrow");
		}
		MenuTests.Press("Return");
	}

	// The first start shows the entries and a tip, scans the song folder, and Quit asks, stays on "No"
	// and quits on "Yes".
	[Fact]
	public void MainMenuShowsEntriesAndATipScansFirstAndQuitsOnYes()
	{
		AddSong();
		MainMenu menu = StartMainMenu();
		Assert.Equal("Quickplay", menu.textObjects[0].text);
		Assert.Equal("Quit", menu.textObjects[6].text);
		Assert.Single(SongLibrary.AllSongs);
		// A tip every 15 s, each pass showing all of its list: the essential tips, then all the tips.
		List<string> tips = new List<string>();
		StandIn.Engine.Advance(7.5f);
		for (int i = 0; i < 8; i++)
		{
			tips.Add(GameObject.Find("Main Menu/buildTag").GetComponent<TextMeshProUGUI>().text);
			StandIn.Engine.Advance(15f);
		}
		string[] essential = GlobalVariables.Instance.essentialTips;
		IEnumerable<string> all = essential.Concat(GlobalVariables.Instance.extraTips).Select(tip => string.Format(tip, Environment.UserName));
		Assert.Equal(essential.OrderBy(tip => tip), tips.Take(3).OrderBy(tip => tip));
		Assert.Equal(all.OrderBy(tip => tip), tips.Skip(3).OrderBy(tip => tip));

		MenuTests.Press("UpArrow", "Return");
		ConfirmationMenu prompt = GameObject.Find("Prompt").GetComponent<ConfirmationMenu>();
		Assert.Equal(new[] { "Yes", "No" }, prompt.menuStrings);
		// "No" closes the prompt, and its press does not reach the main menu.
		MenuTests.Press("DownArrow", "Return");
		Assert.False(prompt.gameObject.activeSelf);
		MenuTests.Press("Return", "Return");
		Assert.True(menu == null);
	}

	// Quickplay pressed while the first scan runs waits for it, then opens song select with every song.
	[Fact]
	public void QuickplayDuringTheFirstScanWaitsForItsSongs()
	{
		for (int i = 0; i < 300; i++)
		{
			AddSong("Song " + i);
		}
		StartRun();
		// The popup's "Continue", then Quickplay.
		MenuTests.Press("DownArrow", "Return", "Return");
		WaitForScan();
		Assert.Equal(300, SongLibrary.AllSongs.Count);
		Assert.True(GameObject.Find("Song Select") != null);
	}

	// Quickplay with an empty library offers a scan, which finds the new song; then each entry
	// opens its screen, song select and the server list going back to the main menu.
	[Fact]
	public void EmptyLibraryOffersAScanAndEachEntryOpensItsScreen()
	{
		MainMenu menu = StartMainMenu();
		Assert.Empty(SongLibrary.AllSongs);
		MenuTests.Press("Return");
		ConfirmationMenu prompt = GameObject.Find("Prompt").GetComponent<ConfirmationMenu>();
		Assert.Equal(new[] { "Scan Songs", "Don't Scan Songs" }, prompt.menuStrings);
		AddSong();
		MenuTests.Press("Return");
		WaitForScan();
		Assert.Single(SongLibrary.AllSongs);

		foreach (string[] entry in new[] { new[] { "Quickplay", "Song Select" }, new[] { "Practice", "Song Select" }, new[] { "Versus", "Song Select" }, new[] { "Online", "Server List" }, new[] { "Settings", "Settings" }, new[] { "News", "News/frame" } })
		{
			Choose(menu, entry[0]);
			GameObject screen = GameObject.Find(entry[1]);
			Assert.True(screen != null, entry[0]);
			if (entry[0] == "Practice")
			{
				Assert.True(GlobalVariables.Instance.isPracticeMode);
			}
			if (entry[1] == "Song Select" || entry[1] == "Server List")
			{
				// Red leaves song select and the server list for the main menu.
				MenuTests.Press("Backspace");
				Assert.False(screen.activeSelf);
				Assert.True(menu.gameObject.activeSelf, entry[0]);
				continue;
			}
			screen.SetActive(false);
			menu.gameObject.SetActive(true);
		}
	}
}
