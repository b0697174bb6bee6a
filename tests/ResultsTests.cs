using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using StandIn;
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The results screen at the end of a song, its three ways on, the best scores it keeps,
/// and the screenshot with the score record hidden in its pixels.
/// </summary>
public class ResultsTests : DataFolderTests
{
	private readonly StringWriter log = new StringWriter();

	private readonly TextWriter console = Console.Out;

	public ResultsTests()
	{
		Console.SetOut(log);
		StartGame();
	}

	public override void Dispose()
	{
		SongScan.Abort();
		base.Dispose();
		Console.SetOut(console);
		GameSettings.ScoreScreenshots.RestoreDefault();
		SongLibrary.ClearSetlist();
	}

	private static void StartGame()
	{
		StartRun();
		// The main menu's first scan runs on its own thread: done before the test makes its songs.
		StartTests.WaitForScan();
	}

	// A song in the default song folder: one green note at 1 s and 2 s of silent audio.
	private SongEntry MakeSong(string name)
	{
		string folder = Path.Combine(dataFolder, "Songs", name);
		GameplayTests.WriteSong(folder, "  Name = \"" + name + "\"\n  Artist = \"The Band\"\n  Charter = \"Someone\"\n", "[ExpertSingle]\n{\n  384 = N 0 0\n}\n", 2f);
		return SongEntry.FromFolder(folder, Path.Combine(dataFolder, "Songs"));
	}

	private static GameManager Game => GameObject.Find("Game Manager").GetComponent<GameManager>();

	private static void Play(SongEntry song, bool hit)
	{
		GlobalVariables.Instance.CurrentSong = song;
		SceneManager.LoadScene("Gameplay");
		PlayToEnd(hit);
	}

	// Green is strummed at the note's time or not at all; frames go on until the results show.
	private static void PlayToEnd(bool hit)
	{
		Engine.Step(1f / 60f);
		GameManager game = Game;
		for (int frames = 0; game.CurrentTime < 1.0 - 1.0 / 60.0; frames++)
		{
			Assert.True(frames < 600, "the song does not play");
			Engine.Step(1f / 60f);
		}
		if (hit)
		{
			Engine.Feed("Alpha1+UpArrow");
		}
		for (int frames = 0; !game.IsSongEnded || !Results.enabled; frames++)
		{
			Assert.True(frames < 600, "the song does not end");
			Engine.Step(1f / 60f);
		}
	}

	private static EndOfSong Results => UnityEngine.Object.FindObjectOfType<EndOfSong>();

	// The box made for the player (the first one found is its prefab).
	private static PlayerStatsBox Box => Results.GetComponentsInChildren<PlayerStatsBox>()[1];

	private static string Text(string name)
	{
		return Box.transform.Find(name).GetComponent<TextMeshProUGUI>().text;
	}

	private static void Press(string key)
	{
		Engine.Feed(key);
		Engine.Advance(0.1f);
	}

	[Fact]
	public void TheResultsShowThePlayersStatsAndLeadToRestartNextSongAndTheMenu()
	{
		SongEntry first = MakeSong("First");
		SongEntry second = MakeSong("Second");
		Play(first, true);
		Assert.Equal("50", Text("scoreText"));
		Assert.Equal("100%", Text("accuracyText"));
		Assert.Equal("Notes Hit: 1  Notes Missed: 0", Text("notesText"));
		Assert.Equal("Best Streak: 1", Text("streakText"));
		// One note, hit at multiplier 1: the third threshold, the note's worth, is reached.
		Assert.Equal("Stars: 3", Text("starsText"));

		// Green: the same song again.
		Press("Return");
		Assert.Same(first, GlobalVariables.Instance.CurrentSong);
		PlayToEnd(false);
		Assert.Equal("Notes Hit: 0  Notes Missed: 1", Text("notesText"));

		// Start: the setlist's next song; after the last one, the menu.
		SongLibrary.Setlist.AddRange(new[] { first, second });
		GlobalVariables.Instance.IsPlayingSetlist = true;
		Press("Escape");
		Assert.Same(second, GlobalVariables.Instance.CurrentSong);
		PlayToEnd(false);
		Press("Escape");
		Assert.Null(GameObject.Find("Game Manager"));
		Assert.Empty(SongLibrary.Setlist);

		// Red: back to the menu.
		Play(first, false);
		Press("Backspace");
		Assert.Null(GameObject.Find("Game Manager"));
		Assert.NotNull(GlobalVariables.Instance);
	}

	[Fact]
	public void ABetterScoreIsKeptAsTheNewBestAndOutlivesARestart()
	{
		SongEntry song = MakeSong("Song");
		Play(song, true);
		Assert.Equal("New Personal Best!", Text("personalBestText"));
		Press("Return");
		PlayToEnd(false);
		Assert.Equal("Personal Best: 50", Text("personalBestText"));

		// The game starts again: the song list's record of the song holds the best score.
		StartGame();
		SongScan.Begin(false);
		StartTests.WaitForScan();
		InstrumentChart best = SongLibrary.AllSongs[0].chartData.GetChart(Instrument.Guitar);
		Assert.Equal(50, best.Score);
		Assert.Equal(100, best.Intensity);
		Assert.True(best.HasSolo);
	}

	// During the song the HUD's score follows the hits, and passing the kept best (10 here) starts
	// the high score display's flash; the results show the same score.
	[Fact]
	public void TheHudScoreFollowsTheHitsAndFlashesPastTheKeptBest()
	{
		SongEntry song = MakeSong("Song");
		GlobalVariables.Instance.scores.Submit(song.checksum, new InstrumentChart(Instrument.Guitar, Difficulty.Expert, 0, false, 0, 0, 10, 0));
		GlobalVariables.Instance.CurrentSong = song;
		SceneManager.LoadScene("Gameplay");
		Engine.Advance(0.5f);
		GameObject flash = Game.transform.Find("highScoreDisplay/objects").gameObject;
		Assert.False(flash.activeSelf);
		PlayToEnd(true);
		Assert.True(flash.activeSelf);
		SpriteFont hud = Game.GetComponent<ScoreManager>().scoreLabel;
		Assert.Same(hud.DigitSprites[0], hud.DigitRenderers[0].sprite);
		Assert.Same(hud.DigitSprites[5], hud.DigitRenderers[1].sprite);
		Assert.Equal("50", Text("scoreText"));
	}

	// A chart with no notes for the player's instrument is worth no points: the star meter passes
	// its stages without fault and the results give no stars.
	[Fact]
	public void AChartWorthNoPointsGivesNoStars()
	{
		string folder = Path.Combine(dataFolder, "Songs", "Drums Only");
		GameplayTests.WriteSong(folder, "", "[ExpertDrums]\n{\n  384 = N 0 0\n}\n", 2f);
		Play(SongEntry.FromFolder(folder, Path.Combine(dataFolder, "Songs")), false);
		Assert.Equal("Stars: 0", Text("starsText"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The screenshot is a 1920x1080 PNG whose pixels' low bits hold the packed record: the hashed
	// blob of the record that ScoreRecord writes (format 6, the song, the score, then each player).
	[Fact]
	public void TheScreenshotHoldsTheScoreRecordInItsPixels()
	{
		GameSettings.ScoreScreenshots.CurrentValue = true;
		SongEntry song = MakeSong("Shot Song");
		Play(song, true);
		string[] files = Directory.GetFiles(Path.Combine(dataFolder, "Screenshots"), "*.png");
		Assert.Single(files);
		Assert.Matches("-Shot-Song-[0-9]{14}\\.png$", files[0]);
		Texture2D image = new Texture2D(2, 2);
		Assert.True(image.LoadImage(File.ReadAllBytes(files[0])));
		Assert.Equal(1920, image.width);
		Assert.Equal(1080, image.height);

		Color32[] pixels = image.GetPixels32();
		byte[] packed = new byte[pixels.Length * 3 / 8];
		for (int bit = 0; bit < packed.Length * 8; bit++)
		{
			Color32 pixel = pixels[bit / 3];
			int value = (bit % 3 == 0 ? pixel.r : bit % 3 == 1 ? pixel.g : pixel.b) & 1;
			packed[bit / 8] |= (byte)(value << (bit % 8));
		}
		BinaryReader blob = new BinaryReader(new DeflateStream(new MemoryStream(packed), CompressionMode.Decompress));
		blob.ReadInt64();
		byte[] hash = blob.ReadBytes(blob.ReadInt32());
		byte[] data = blob.ReadBytes(blob.ReadInt32());
		Assert.Equal(SHA1.HashData(data), hash);

		BinaryReader record = new BinaryReader(new MemoryStream(data));
		Assert.Equal(6, record.ReadInt32());
		Assert.Equal(GlobalVariables.Instance.GameVersion, record.ReadString());
		Assert.Equal(song.GetChecksumString(), record.ReadString());
		Assert.Equal("Shot Song", record.ReadString());
		Assert.Equal("The Band", record.ReadString());
		Assert.Equal("Someone", record.ReadString());
		Assert.Equal(50, record.ReadInt32());
		Assert.Equal((int)Difficulty.Expert, record.ReadInt32());
		Assert.InRange(DateTime.FromBinary(record.ReadInt64()), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow);
		Assert.Equal(3, record.ReadInt32());
		Assert.Equal(100, record.ReadInt32());
		Assert.Equal(1, record.ReadInt32());
		Assert.Equal(0, record.ReadInt32());
		Assert.Equal("Player", record.ReadString());
		Assert.Equal((int)Chart.InstrumentType.Guitar, record.ReadInt32());
		Assert.Equal((int)Chart.Difficulty2.Expert, record.ReadInt32());
		Assert.Equal(50, record.ReadInt32());
	}

	// A screenshots folder that cannot be made costs the screenshot, not the results; a damaged
	// score file is reported, and the next best score writes it anew.
	[Fact]
	public void AnUnwritableScreenshotFolderOrADamagedScoreFileLeavesTheResults()
	{
		File.WriteAllText(Path.Combine(dataFolder, "Screenshots"), "a file in the folder's place");
		File.WriteAllBytes(Path.Combine(dataFolder, ScoreStore.FileName), new byte[] { 5, 0, 0, 0, 1, 2, 3 });
		StartGame();
		Assert.Contains("is damaged", log.ToString());
		GameSettings.ScoreScreenshots.CurrentValue = true;
		SongEntry song = MakeSong("Song");
		Play(song, true);
		Assert.Contains("The screenshot could not be saved", log.ToString());
		Assert.Equal("New Personal Best!", Text("personalBestText"));
		Assert.Equal(50, ScoreStore.Load(Path.Combine(dataFolder, ScoreStore.FileName)).GetScore((song.checksum, Instrument.Guitar, Difficulty.Expert)).score);
	}
}
