using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrumsTests : IDisposable
{
	private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "drums-tests-" + Guid.NewGuid().ToString("N"));

	private GameManager game;

	// The pads, struck through the input library: the MIDI kit's custom controller.
	private CustomController kit;

	// The pad a left-handed player strikes for a pad of the chart.
	private static readonly Dictionary<string, string> Mirror = new Dictionary<string, string>
	{
		["Snare"] = "Tom3", ["Tom3"] = "Snare", ["Tom1"] = "Tom2", ["Tom2"] = "Tom1",
		["Cymbal1"] = "Cymbal2", ["Cymbal2"] = "Cymbal1", ["Cymbal3"] = "Cymbal3", ["Kick"] = "Kick"
	};

	// A ghost snare with a kick and an accented blue tom, each a star power phrase; the yellow and
	// green cymbals; a roll on the green tom; a fill that ends on the green cymbal; a snare.
	private const string Chart = "  384 = N 1 0\n  384 = N 40 0\n  384 = N 0 0\n  384 = S 2 1\n"
		+ "  480 = N 3 0\n  480 = N 36 0\n  480 = S 2 1\n  576 = N 2 0\n  576 = N 66 0\n  672 = N 4 0\n  672 = N 68 0\n"
		+ "  768 = S 65 289\n  768 = N 4 0\n  864 = N 4 0\n  960 = N 4 0\n  1056 = N 4 0\n"
		+ "  1152 = S 64 192\n  1344 = N 4 0\n  1344 = N 68 0\n  1440 = N 1 0\n";

	public DrumsTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "persistent"));
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", Path.Combine(dataFolder, "streaming"));
		StandIn.Engine.Reset();
	}

	public void Dispose()
	{
		StandIn.Engine.Reset();
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", null);
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
	}

	// A song folder with the drums track and a silent backing track of the given length, played by
	// the first seat on the instrument.
	private void StartSong(string track, float seconds, Chart.InstrumentType instrument, bool lefty = false)
	{
		string folder = Path.Combine(dataFolder, "song");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "notes.chart"),
			"[Song]\n{\n  Resolution = 192\n}\n[SyncTrack]\n{\n  0 = TS 4\n  0 = B 120000\n}\n[ExpertDrums]\n{\n" + track + "}\n");
		int samples = (int)(seconds * 8000);
		using (var writer = new BinaryWriter(File.Create(Path.Combine(folder, "song.wav"))))
		{
			writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			writer.Write(36 + samples);
			writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)1);
			writer.Write(8000);
			writer.Write(8000);
			writer.Write((short)1);
			writer.Write((short)8);
			writer.Write(Encoding.ASCII.GetBytes("data"));
			writer.Write(samples);
			writer.Write(new byte[samples]);
		}
		GameStart.DefineScenes();
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		seat.Peer.instrument = instrument;
		seat.Peer.leftyFlip.CurrentValue = lefty;
		kit = ReInput.controllers.CreateCustomController(1);
		seat.RewiredPlayer.controllers.AddController(kit, false);
		GlobalVariables.Instance.CurrentSong = new SongEntry { folderPath = folder };
		SceneManager.LoadScene("Gameplay");
		StandIn.Engine.Step(1f / 60f);
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	private BasePlayer Player => game.Players[0];

	// Frames go on until the song clock reaches the time; the pads ("Snare", or "Snare:0.6" for a
	// softer hit than full) are then struck for a frame.
	private void Hit(double time, params string[] pads)
	{
		while (game.CurrentTime < time - 1.0 / 60.0)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		foreach (string pad in pads)
		{
			string[] parts = pad.Split(':');
			kit.SetAxisValue(parts[0], parts.Length > 1 ? float.Parse(parts[1]) : 1f);
		}
		StandIn.Engine.Step(1f / 60f);
		foreach (string pad in pads)
		{
			kit.SetAxisValue(pad.Split(':')[0], 0f);
		}
		StandIn.Engine.Step(1f / 60f);
	}

	private void RunToEnd()
	{
		for (int frames = 0; !game.IsSongEnded && frames < 1000; frames++)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.True(game.IsSongEnded);
	}

	// Each hit scores 50 a pad (65 a cymbal), twice that for a ghost hit softly or an accent hit
	// hard; the two phrases give half a meter, which the fill's last note activates, doubling the
	// multiplier. A stray hit is an overhit; in a roll, a missed note between hits and an extra
	// hit are forgiven. A left-handed player strikes the mirrored pads for the same result.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ScriptedPadsPlayTheDrumsChart(bool lefty)
	{
		StartSong(Chart, 4.5f, global::Chart.InstrumentType.ProDrums, lefty);
		Func<string, string> pad = name => lefty ? Mirror[name.Split(':')[0]] + name.Substring(name.Split(':')[0].Length) : name;
		Hit(1.0, pad("Snare:0.6"), pad("Kick"));
		Hit(1.25, pad("Tom2"));
		Assert.Equal(250, Player.score);
		Assert.Equal(0.5f, Player.starPowerAmount);
		Assert.Equal(1, Player.ghostHitCount);
		Assert.Equal(1, Player.accentHitCount);
		Hit(1.5, pad("Cymbal1"));
		Hit(1.75, pad("Cymbal3"));
		Assert.Equal(380, Player.score);
		Assert.Equal(5, Player.combo);

		Hit(1.9, pad("Snare"));
		Assert.Equal(0, Player.combo);
		Assert.Equal(1, Player.overhitCount);

		Hit(2.0, pad("Tom3"));
		Hit(2.5, pad("Tom3"));
		Hit(2.62, pad("Tom3"));
		Hit(3.5, pad("Cymbal3"));
		Assert.True(Player.isStarPowerActive);
		Hit(3.75, pad("Snare"));
		RunToEnd();

		Assert.Equal(810, Player.score);
		Assert.Equal(6, Player.combo);
		Assert.Equal(11, Player.Stats.notesHit);
		Assert.Equal(0, Player.Stats.notesMissed);
		Assert.Equal(1, Player.overhitCount);
		Assert.Equal(2, Player.Stats.starPowerPhrasesHit);
	}
}
