using System;
using System.IO;
using System.Text;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public partial class GameplayTests : DataFolderTests
{
	private GameManager game;

	// Frets held through the input library: the MIDI kit's custom controller, whose pads are bound
	// to the fret actions (Tom3 green, Snare red, Tom1 yellow, Tom2 blue, Kick orange).
	private CustomController frets;

	public GameplayTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "persistent"));
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", Path.Combine(dataFolder, "streaming"));
	}

	public override void Dispose()
	{
		base.Dispose();
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", null);
	}

	// A silent audio file of the given length.
	internal static void WriteSilence(string path, float seconds)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		int samples = (int)(seconds * 8000);
		using (var writer = new BinaryWriter(File.Create(path)))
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
	}

	// A song folder: a chart at 120 bpm with the song section's tags and the tracks, and a silent
	// backing track of the given length.
	internal static void WriteSong(string folder, string tags, string tracks, float seconds)
	{
		WriteSilence(Path.Combine(folder, "song.wav"), seconds);
		File.WriteAllText(Path.Combine(folder, "notes.chart"), "[Song]\n{\n" + tags + "  Resolution = 192\n}\n[SyncTrack]\n{\n  0 = TS 4\n  0 = B 120000\n}\n" + tracks);
	}

	// A song folder with the chart's track of the instrument and a silent backing track of the given length.
	private void StartSong(string track, float seconds, bool bot = false, Chart.InstrumentType instrument = Chart.InstrumentType.Guitar, bool practice = false, bool lefty = false, bool squareToms = false)
	{
		string folder = Path.Combine(dataFolder, "song");
		WriteSong(folder, "", "[Expert" + (instrument == Chart.InstrumentType.Guitar ? "Single" : instrument == Chart.InstrumentType.ProDrums ? "Drums" : instrument.ToString()) + "]\n{\n" + track + "}\n", seconds);
		StartRun();
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		seat.Peer.isBot.CurrentValue = bot;
		seat.Peer.instrument = instrument;
		seat.Peer.leftyFlip.CurrentValue = lefty;
		seat.Peer.squareTomNotes.CurrentValue = squareToms;
		GlobalVariables.Instance.isPracticeMode = practice;
		frets = ReInput.controllers.CreateCustomController(1);
		seat.RewiredPlayer.controllers.AddController(frets, false);
		GlobalVariables.Instance.CurrentSong = new SongEntry { folderPath = folder, iniPath = Path.Combine(folder, "song.ini") };
		SceneManager.LoadScene("Gameplay");
		StandIn.Engine.Step(1f / 60f);
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	private BasePlayer Player => game.Players[0];

	// Frames go on until the song clock reaches the time; the keys are then pressed for a frame.
	private void PlayAt(double time, string keys = null)
	{
		while (game.CurrentTime < time - 1.0 / 60.0)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		if (keys != null)
		{
			StandIn.Engine.Feed(keys);
		}
		StandIn.Engine.Step(1f / 60f);
	}

	// The kit's pad is struck just before the time, as hard as the value (0.5 softest, 1 hardest).
	private void Strike(double time, string pad, float value)
	{
		PlayAt(time - 0.03);
		frets.SetAxisValue(pad, value);
		PlayAt(time);
		frets.SetAxisValue(pad, 0f);
	}

	private void RunToEnd()
	{
		for (int frames = 0; !game.IsSongEnded && frames < 1000; frames++)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.True(game.IsSongEnded);
	}

	// A note, a HOPO and a chord in a star power phrase, a sustain, an overstrum, then a solo whose
	// second note is not played. Each hit scores 50 a fret at multiplier 1, the sustain 25 a
	// second; the phrase hit in full fills a quarter of the meter.
	[Fact]
	public void ScriptedInputPlaysTheSongAndItEndsWithItsAudio()
	{
		StartSong("  384 = N 0 0\n  384 = S 2 200\n  432 = N 1 0\n  576 = N 0 0\n  576 = N 1 0\n  768 = N 2 192\n"
			+ "  1152 = E solo\n  1152 = N 3 0\n  1248 = N 4 0\n  1250 = E soloend\n", 4.5f);
		PlayAt(1.0, "Alpha1+UpArrow");
		PlayAt(1.125, "Alpha2");
		PlayAt(1.5, "Alpha1+Alpha2+UpArrow");
		Assert.Equal(3, Player.combo);
		Assert.Equal(200, Player.score);
		Assert.Equal(0.25f, Player.starPowerAmount);

		frets.SetAxisValue("Tom1", 1f);
		PlayAt(2.0, "UpArrow");
		PlayAt(2.55);
		frets.SetAxisValue("Tom1", 0f);
		Assert.Equal(250, Player.score);
		Assert.Equal(12, Player.perfectBarScore);
		Assert.Equal(4, Player.combo);

		PlayAt(2.7, "UpArrow");
		Assert.Equal(0, Player.combo);
		Assert.Equal(1, Player.overhitCount);

		PlayAt(3.0, "Alpha4+UpArrow");
		Assert.Equal(1, Player.combo);
		RunToEnd();

		Assert.Equal(312, Player.Stats.score);
		Assert.Equal(0, Player.combo);
		Assert.Equal(1, Player.Multiplier);
		Assert.Equal(5, Player.Stats.notesHit);
		Assert.Equal(1, Player.Stats.notesMissed);
		Assert.Equal(4, Player.Stats.bestStreak);
		Assert.Equal(1, Player.Stats.starPowerPhrasesHit);
		Assert.Equal(new[] { 1 }, Player.Stats.soloNotesHit);
		Assert.Equal(new[] { 2 }, Player.Stats.soloNotesTotal);
		Assert.False(game.IsSongFailed);
		Assert.True(game.CurrentTime >= 4.4);
	}

	private static string Notes(int count, int firstTick, int spacing, string extra = "")
	{
		var track = new StringBuilder(extra);
		for (int i = 0; i < count; i++)
		{
			track.Append("  " + (firstTick + i * spacing) + " = N " + (i % 2) + " 0\n");
		}
		return track.ToString();
	}

	// With no input every note is missed, the rock meter falls by a miss's loss each time and the
	// song fails when it is empty; the bot hits every note, and the song ends in a full combo.
	[Fact]
	public void WithoutInputTheSongFailsAndWithEveryNoteHitItEndsInAFullCombo()
	{
		StartSong(Notes(12, 384, 192), 8f);
		PlayAt(1.5 + 0.1);
		Assert.Equal(0.5f - 2 * BasePlayer.RockMeterMissLoss, Player.rockMeterValue, 3);
		Assert.False(game.IsSongFailed);
		RunToEnd();
		Assert.True(game.IsSongFailed);
		Assert.Equal(10, Player.Stats.notesMissed);
		Assert.True(game.CurrentTime < 6.5);

		StandIn.Engine.Reset();
		StartSong(Notes(12, 384, 192, "  384 = N 2 300\n"), 8f, true);
		RunToEnd();
		Assert.False(game.IsSongFailed);
		Assert.True(Player.IsFullCombo);
		Assert.Equal(12, Player.Stats.notesHit);
		Assert.Equal(12, Player.Stats.bestStreak);
	}

	// Two phrases fill half the meter, which can then be activated: the multiplier doubles until it
	// has drained, half a meter lasting half of StarPowerSeconds.
	[Fact]
	public void StarPowerFromFullPhrasesDoublesTheMultiplierWhileItLasts()
	{
		StartSong("  384 = N 0 0\n  384 = S 2 1\n  576 = N 1 0\n  576 = S 2 1\n  768 = N 0 0\n  3840 = N 1 0\n", 10.5f);
		PlayAt(1.0, "Alpha1+UpArrow");
		PlayAt(1.5, "Alpha2+UpArrow");
		Assert.Equal(0.5f, Player.starPowerAmount);
		PlayAt(1.7, "Q");
		Assert.True(Player.isStarPowerActive);
		Assert.Equal(2, Player.Multiplier);
		PlayAt(2.0, "Alpha1+UpArrow");
		Assert.Equal(200, Player.score);

		PlayAt(1.7 + BasePlayer.StarPowerSeconds / 2f - 0.1);
		Assert.True(Player.isStarPowerActive);
		PlayAt(1.7 + BasePlayer.StarPowerSeconds / 2f + 0.1);
		Assert.False(Player.isStarPowerActive);
		PlayAt(10.0, "Alpha2+UpArrow");
		Assert.Equal(250, Player.score);
	}

	// The rules' branches: the hit window's edges, a chord strummed with a fret missing, a single
	// note anchored on a lower fret, a HOPO (by frets only while the combo runs, with a strum just
	// after it forgiven) and a sustain let go early.
	[Fact]
	public void HitWindowChordHopoAndSustainRules()
	{
		StartSong("  384 = N 0 0\n  768 = N 0 0\n  1152 = N 0 0\n  1152 = N 1 0\n  1344 = N 1 0\n  1536 = N 0 0\n  1584 = N 1 0\n"
			+ "  1920 = N 0 0\n  1968 = N 1 0\n  2304 = N 2 192\n", 7f);
		PlayAt(0.9, "Alpha1+UpArrow");
		Assert.Equal(1, Player.overhitCount);
		PlayAt(0.97, "Alpha1+UpArrow");
		Assert.Equal(1, Player.combo);
		PlayAt(2.1, "Alpha1+UpArrow");
		Assert.Equal(2, Player.overhitCount);
		Assert.Equal(1, Player.Stats.notesMissed);

		PlayAt(3.0, "Alpha1+UpArrow");
		Assert.Equal(3, Player.overhitCount);
		PlayAt(3.5, "Alpha1+Alpha2+UpArrow");
		Assert.Equal(2, Player.Stats.notesMissed);
		Assert.Equal(1, Player.combo);

		PlayAt(4.0, "Alpha1+UpArrow");
		PlayAt(4.125, "Alpha2");
		Assert.Equal(3, Player.combo);
		PlayAt(4.18, "UpArrow");
		Assert.Equal(3, Player.overhitCount);

		PlayAt(5.125, "Alpha2");
		Assert.Equal(0, Player.combo);
		PlayAt(5.16, "Alpha2+UpArrow");
		Assert.Equal(1, Player.combo);
		Assert.Equal(3, Player.Stats.notesMissed);

		int before = Player.Stats.score;
		frets.SetAxisValue("Tom1", 1f);
		PlayAt(6.0, "UpArrow");
		PlayAt(6.2);
		frets.SetAxisValue("Tom1", 0f);
		PlayAt(6.3);
		Assert.InRange(Player.Stats.score - before, 54, 56);
		Assert.True(Player.Notes[Player.Notes.Count - 1].ForcedStrum);
	}

	// Six frets: B1 (lower row), W2 (upper row), the barre chord B1+W1, an open note and a B3
	// sustain are hit (50 a fret, the sustain 25 a second); W3 played on the lower row, and B2 with
	// B1 held as five frets would anchor it, are overstrums and misses.
	[Fact]
	public void ScriptedInputPlaysASixFretSong()
	{
		StartSong("  384 = N 3 0\n  576 = N 1 0\n  768 = N 3 0\n  768 = N 0 0\n  960 = N 7 0\n  1152 = N 8 192\n"
			+ "  1536 = N 2 0\n  1728 = N 4 0\n", 5f, false, Chart.InstrumentType.GHLGuitar);
		PlayAt(1.0, "Alpha1+UpArrow");
		Assert.IsType<GHLPlayer>(Player);
		PlayAt(1.5, "Alpha5+UpArrow");
		PlayAt(2.0, "Alpha1+Alpha4+UpArrow");
		PlayAt(2.5, "UpArrow");
		Assert.Equal(250, Player.score);
		frets.SetAxisValue("Tom1", 1f);
		PlayAt(3.0, "UpArrow");
		PlayAt(3.55);
		frets.SetAxisValue("Tom1", 0f);
		Assert.Equal(312, Player.Stats.score);
		Assert.Equal(5, Player.combo);

		PlayAt(4.0, "Alpha3+UpArrow");
		Assert.Equal(0, Player.combo);
		PlayAt(4.5, "Alpha1+Alpha2+UpArrow");
		RunToEnd();
		Assert.Equal(312, Player.Stats.score);
		Assert.Equal(2, Player.overhitCount);
		Assert.Equal(5, Player.Stats.notesHit);
		Assert.Equal(2, Player.Stats.notesMissed);
		Assert.Equal(5, Player.Stats.bestStreak);
	}

	private const string ProDrumsSong = "  384 = N 1 0\n  384 = N 40 0\n  384 = N 0 0\n  384 = S 2 1\n  480 = N 3 0\n  480 = N 36 0\n"
		+ "  480 = S 2 1\n  576 = N 2 0\n  576 = N 66 0\n  672 = N 4 0\n  672 = N 68 0\n  768 = S 65 289\n  768 = N 4 0\n"
		+ "  864 = N 4 0\n  960 = N 4 0\n  1056 = N 4 0\n  1152 = S 64 192\n  1344 = N 4 0\n  1344 = N 68 0\n  1440 = N 1 0\n";

	// A ghost snare (struck softly on the kit) with a kick and an accented blue tom, each a star power
	// phrase; the yellow and green cymbals; a roll on the green tom; a fill that ends on the green
	// cymbal; a snare. Each hit scores 50 a pad (65 a cymbal), twice that for a ghost hit softly or
	// an accent hit hard; the two phrases give half a meter, which the fill's last note activates,
	// doubling the multiplier. A stray hit is an overhit; in a roll, a missed note between hits and
	// an extra hit are forgiven. A left-handed player strikes the mirrored pads for the same result.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ScriptedPadsPlayAProDrumsSong(bool lefty)
	{
		StartSong(ProDrumsSong, 4.5f, false, Chart.InstrumentType.ProDrums, lefty: lefty);
		// Keys: green, red, yellow, blue pads 1 to 4, kick 5, yellow, blue, green cymbals 7 to 9.
		string red = lefty ? "Alpha1" : "Alpha2", green = lefty ? "Alpha2" : "Alpha1";
		Strike(1.0, lefty ? "Tom3" : "Snare", 0.6f);
		PlayAt(1.0, "Alpha5");
		PlayAt(1.25, lefty ? "Alpha3" : "Alpha4");
		Assert.Equal(250, Player.score);
		Assert.Equal(0.5f, Player.starPowerAmount);
		Assert.Equal(1, Player.ghostHitCount);
		Assert.Equal(1, Player.accentHitCount);
		PlayAt(1.5, lefty ? "Alpha8" : "Alpha7");
		PlayAt(1.75, "Alpha9");
		Assert.Equal(380, Player.score);
		Assert.Equal(5, Player.combo);

		PlayAt(1.9, red);
		Assert.Equal(0, Player.combo);
		Assert.Equal(1, Player.overhitCount);

		PlayAt(2.0, green);
		PlayAt(2.5, green);
		PlayAt(2.62, green);
		PlayAt(3.5, "Alpha9");
		Assert.True(Player.isStarPowerActive);
		PlayAt(3.75, red);
		RunToEnd();

		Assert.Equal(810, Player.score);
		Assert.Equal(6, Player.combo);
		Assert.Equal(11, Player.Stats.notesHit);
		Assert.Equal(0, Player.Stats.notesMissed);
		Assert.Equal(1, Player.overhitCount);
		Assert.Equal(2, Player.Stats.starPowerPhrasesHit);
	}

	// The bot plays every note, the ghost and the accent at the velocities they want, with no
	// overhit; it does not take star power from a fill.
	[Fact]
	public void TheBotPlaysTheDrumsSong()
	{
		StartSong(ProDrumsSong, 4.5f, true, Chart.InstrumentType.ProDrums);
		RunToEnd();
		Assert.Equal(11, Player.Stats.notesHit);
		Assert.Equal(0, Player.Stats.notesMissed);
		Assert.Equal(0, Player.overhitCount);
		Assert.Equal(1, Player.ghostHitCount);
		Assert.Equal(1, Player.accentHitCount);
		Assert.False(Player.isStarPowerActive);
	}

	// A ghost hit hard and an accent hit softly score as plain notes; with dynamics required, a ghost
	// hit hard is not scored and is missed. The threshold's velocity (axis 0.75) is an accent.
	[Fact]
	public void DrumDynamicsFollowTheVelocityThreshold()
	{
		StartSong("  384 = N 1 0\n  384 = N 40 0\n  480 = N 3 0\n  480 = N 36 0\n  576 = N 1 0\n  576 = N 40 0\n"
			+ "  672 = N 3 0\n  672 = N 36 0\n", 2.5f, false, Chart.InstrumentType.Drums);
		Strike(1.0, "Snare", 1f);
		Strike(1.25, "Tom2", 0.6f);
		Assert.Equal(100, Player.score);
		Assert.Equal(0, Player.ghostHitCount + Player.accentHitCount);
		Player.requireDynamics = true;
		Strike(1.5, "Snare", 1f);
		Strike(1.75, "Tom2", 0.75f);
		RunToEnd();
		Assert.Equal(200, Player.score);
		Assert.Equal(1, Player.accentHitCount);
		Assert.Equal(1, Player.Stats.notesMissed);
		Assert.Equal(0, Player.overhitCount);
	}

	// Off pro drums a cymbal is played on the tom of its colour (50 points). A pad struck before the
	// first note gives its sound and is no overhit; a missed snare mutes the snare's stem of a song
	// with four drum stems (kick, snare, toms, cymbals) and leaves the kick's.
	[Fact]
	public void DrumsSoundPadsOutsideTheSongAndMuteTheStemOfAMiss()
	{
		WriteSilence(Path.Combine(ChannelRegistry.SoundDirectory, "FreestyleSnare.wav"), 0.5f);
		for (int stem = 1; stem <= 4; stem++)
		{
			WriteSilence(Path.Combine(dataFolder, "song", "drums_" + stem + ".wav"), 2.5f);
		}
		StartSong("  384 = N 2 0\n  384 = N 66 0\n  576 = N 1 0\n", 2.5f, false, Chart.InstrumentType.Drums);
		PlayAt(0.5, "Alpha2");
		int snare = ChannelRegistry.GetChannel(SoundEffect.FreestyleSnare, 0).Handle;
		Assert.Equal(PlaybackState.Playing, Bass.ChannelIsActive(Assert.Single(Bass.SampleGetChannels(snare))));
		PlayAt(1.0, "Alpha7");
		Assert.Equal(50, Player.score);
		PlayAt(1.6);
		Assert.Equal(0, Player.overhitCount);
		Assert.Equal(1, Player.Stats.notesMissed);
		Assert.Equal(GameSettings.MissVolume.GetFloatPercent, AudioTests.Volume(AudioTests.StemHandle(BassAudioManager.Instance, 8)));
		Assert.Equal(GameSettings.StemVolumes[7].GetFloatPercent, AudioTests.Volume(AudioTests.StemHandle(BassAudioManager.Instance, 7)));
	}

	// Star power comes ready (two phrases) a quarter second before a fill starts: that fill is off
	// and its last notes (a chord) only score; the next fill's last note activates star power.
	[Fact]
	public void AFillTooSoonAfterStarPowerIsReadyIsOff()
	{
		StartSong("  384 = N 1 0\n  384 = S 2 1\n  480 = N 1 0\n  480 = S 2 1\n  528 = S 64 48\n  576 = N 0 0\n  576 = N 4 0\n"
			+ "  960 = S 64 96\n  1056 = N 4 0\n", 3.5f, false, Chart.InstrumentType.Drums);
		PlayAt(1.0, "Alpha2");
		PlayAt(1.25, "Alpha2");
		PlayAt(1.5, "Alpha1+Alpha5");
		Assert.False(Player.isStarPowerActive);
		Assert.False(Player.drumFills[0].IsActive);
		PlayAt(2.75, "Alpha1");
		Assert.True(Player.isStarPowerActive);
		Assert.Equal(5, Player.combo);
	}

	// A MIDI drum kit through its profile's default notes: a soft snare ghost, a hard blue tom
	// accent, the yellow cymbal and the kick.
	[Fact]
	public void AMidiDrumKitPlaysTheSongThroughItsProfile()
	{
		StartSong("  384 = N 1 0\n  384 = N 40 0\n  480 = N 3 0\n  480 = N 36 0\n  576 = N 2 0\n  576 = N 66 0\n  672 = N 0 0\n",
			2.5f, false, Chart.InstrumentType.ProDrums);
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		seat.Peer.controllerType.CurrentValue = (int)StrikeCore.ControllerType.Drums;
		MIDIInputManager.Instance.AssignPlayerDevice(seat, 0);
		PlayAt(0.98, "midi 38 30");
		PlayAt(1.23, "midi 45 120");
		PlayAt(1.48, "midi 22 100");
		PlayAt(1.73, "midi 36 100");
		RunToEnd();
		Assert.Equal(315, Player.score);
		Assert.Equal(1, Player.ghostHitCount);
		Assert.Equal(1, Player.accentHitCount);
		Assert.Equal(4, Player.combo);
	}

	// Presses the keys for a frame, then lets a frame pass with them released.
	private void Press(string keys)
	{
		while (!game.IsSetupDone && !game.IsChoosingPractice)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		StandIn.Engine.Feed(keys);
		StandIn.Engine.Step(1f / 60f);
		StandIn.Engine.Step(1f / 60f);
	}

	// The value shown beside a label of the practice panel.
	private static string PracticeStat(string label)
	{
		TextMeshProUGUI[] texts = GameObject.Find("Practice UI").GetComponentsInChildren<TextMeshProUGUI>();
		return texts[Array.FindIndex(texts, text => text.text == label) + 1].text;
	}

	// The second of three sections at 75 %: only its three notes are played, the clock runs at
	// three quarters, two notes hit, a wrong fret pressed and one note missed show on the panel
	// (2 notes over 2 s at 75 % are 0.75 a second); at the section's end it
	// starts again with the counts cleared and the best run kept.
	[Fact]
	public void PractisingASectionPlaysOnlyItAtItsSpeedAndLoops()
	{
		StartSong("  384 = N 0 0\n  960 = N 0 0\n  1152 = N 0 0\n  1344 = N 0 0\n  1728 = N 0 0\n"
			+ "}\n[Events]\n{\n  0 = E \"section Intro\"\n  768 = E \"section Verse\"\n  1536 = E \"section Chorus\"\n", 6f, false, Chart.InstrumentType.Guitar, true);
		Press("DownArrow");
		for (int i = 0; i < 5; i++)
		{
			Press("LeftArrow");
		}
		Assert.Equal("Verse", GameObject.Find("Practice Section Display").GetComponentInChildren<TextMeshProUGUI>().text);
		Assert.Equal("<b>75</b>%", PracticeStat("Speed"));
		Press("Alpha1");
		StandIn.Engine.Step(1f / 60f);
		Assert.Equal(3, Player.Notes.Count);
		double start = game.CurrentTime;
		Assert.InRange(start, 2.0, 2.05);
		StandIn.Engine.Advance(0.2f);
		Assert.InRange(game.CurrentTime - start, 0.14, 0.16);

		PlayAt(2.5, "Alpha1+UpArrow");
		PlayAt(2.95, "Alpha2");
		PlayAt(3.0, "Alpha1+UpArrow");
		PlayAt(3.7);
		Assert.Equal("<b>2</b>/<b>3</b>", PracticeStat("Hit Notes"));
		Assert.Equal("<b>66</b>%", PracticeStat("Hit Percent"));
		Assert.Equal("<b>1</b>", PracticeStat("Fret Ghosts"));
		Assert.Equal("<b>0.75</b> nps", PracticeStat("Avg. NPS"));
		Assert.Equal(1, Player.Stats.notesMissed);

		while (game.CurrentTime > 3.5)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.InRange(game.CurrentTime, 2.0, 2.05);
		Assert.Equal(0, Player.Stats.notesHit + Player.Stats.notesMissed);
		Assert.Equal("<b>0</b>/<b>3</b>", PracticeStat("Hit Notes"));
		Assert.Equal("<b>66</b>%", PracticeStat("Best Hit"));
		PlayAt(2.5, "Alpha1+UpArrow");
		StandIn.Engine.Step(1f / 60f);
		Assert.Equal("<b>1</b>/<b>3</b>", PracticeStat("Hit Notes"));
	}

	// A chart with no sections is offered ten, each a tenth of it; the last, practised, starts
	// again when the song's audio ends, which with the song's delay is before the clock reaches it.
	[Fact]
	public void APractisedChartWithNoSectionsHasTenGeneratedOnes()
	{
		StartSong("  384 = N 0 0\n  1344 = N 0 0\n", 4f, false, Chart.InstrumentType.Guitar, true);
		File.WriteAllText(GlobalVariables.Instance.CurrentSong.iniPath, "[song]\ndelay = 100\n");
		Press("DownArrow");
		Assert.Equal(10, game.Chart.Sections.Count);
		Assert.Equal("10% - 20%", GameObject.Find("Practice Section Display").GetComponentInChildren<TextMeshProUGUI>().text);
		for (int i = 1; i < 9; i++)
		{
			Press("DownArrow");
		}
		Assert.Equal("90% - 100%", GameObject.Find("Practice Section Display").GetComponentInChildren<TextMeshProUGUI>().text);
		Press("Alpha1");
		PlayAt(3.85);
		for (int frames = 0; frames < 60 && game.CurrentTime > 3.7; frames++)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.InRange(game.CurrentTime, game.PlayTimeOffset, game.PlayTimeOffset + 0.05);
		Assert.False(game.IsSongEnded);
	}

	// Practice does not fail: a section of eleven notes played without input starts again at its
	// end, its rock meter full again, and the song neither fails nor ends.
	[Fact]
	public void APractisedSectionPlayedWithoutInputLoopsAndNeverFails()
	{
		StartSong(Notes(11, 384, 96) + "}\n[Events]\n{\n  0 = E \"section Intro\"\n", 4f, false, Chart.InstrumentType.Guitar, true);
		Press("Alpha1");
		PlayAt(3.0);
		for (int frames = 0; frames < 180 && game.CurrentTime > 1.0; frames++)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.Equal(BasePlayer.RockMeterStart, Player.rockMeterValue);
		Assert.False(game.IsSongFailed || game.IsSongEnded);
	}

	// Start pauses the clock and the audio; Resume goes on from the same time; Restart plays the
	// song again; Quit (up from the first entry) leaves for the main menu.
	[Fact]
	public void PauseResumeRestartAndQuitFromThePauseMenu()
	{
		StartSong("  768 = N 0 0\n  1536 = N 1 0\n", 4f, bot: true);
		PlayAt(1.0, "Escape");
		double pausedAt = game.CurrentTime;
		StandIn.Engine.Advance(0.5f);
		Assert.True(game.IsPaused);
		Assert.False(BassAudioManager.Instance.IsPlaying);
		Assert.Equal(pausedAt, game.CurrentTime);
		Assert.Equal("Resume", GameObject.Find("Pause Menu").GetComponent<PauseMenu>().textObjects[0].text);

		MenuTests.Press("Return");
		StandIn.Engine.Advance(0.1f);
		Assert.False(game.IsPaused);
		Assert.InRange(game.CurrentTime, pausedAt, pausedAt + 0.2);

		MenuTests.Press("Escape", "DownArrow", "Return");
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
		StandIn.Engine.Advance(0.1f);
		Assert.InRange(game.CurrentTime, -0.1, 0.2);

		MenuTests.Press("Escape", "UpArrow", "Return");
		Assert.Null(GameObject.Find("Game Manager"));
		Assert.NotNull(GlobalVariables.Instance);
	}

	// A song that has ended does not pause: start on the results leaves the pause menu shut.
	[Fact]
	public void AnEndedSongDoesNotPause()
	{
		StartSong("  384 = N 0 0\n", 2f, bot: true);
		RunToEnd();
		StandIn.Engine.Feed("Escape");
		StandIn.Engine.Step(1f / 60f);
		Assert.False(game.IsPaused);
	}

	// Pauses the song and opens the pause menu's song settings on the song offset, in edit.
	private void EditSongOffset()
	{
		Press("Escape");
		for (int i = 0; i < 3; i++)
		{
			Press("DownArrow");
		}
		Press("Alpha1");
		Press("DownArrow");
		Press("Alpha1");
	}

	// The song offset goes up 100 ms (blue), is kept (green), and leaving (red) writes it to
	// song.ini; resuming starts the song again with its note, at 1 s, 100 ms later: a strum when
	// the audio is at 1 s is too early, and the note is hit when it is at 1.1 s.
	[Fact]
	public void ASongOffsetSavedInTheSongSettingsMovesTheNotesInTheNextPlay()
	{
		StartSong("  384 = N 0 0\n", 3f);
		PlayAt(0.2);
		EditSongOffset();
		Press("Alpha4");
		Press("Alpha1");
		Press("Alpha2");
		Assert.Contains("delay = 100", File.ReadAllText(GlobalVariables.Instance.CurrentSong.iniPath));
		Assert.True(GameObject.Find("Pause Menu").activeSelf);
		Press("Escape");
		StandIn.Engine.Step(1f / 60f);
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
		for (int frames = 0; frames < 300 && BassAudioManager.Instance.GetPlaybackPosition() < 1.0; frames++)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		PlayAt(0.0, "Alpha1+UpArrow");
		Assert.Equal(1, Player.overhitCount);
		PlayAt(1.0, "Alpha1+UpArrow");
		Assert.Equal(1, Player.Stats.notesHit);
		Assert.InRange(BassAudioManager.Instance.GetPlaybackPosition(), 1.08, 1.12);
	}

	// A song.ini that cannot be written (a folder stands in its place): leaving the song settings
	// shows the error prompt, and the song offset is the one the song had.
	[Fact]
	public void AnUnwritableSongIniShowsTheErrorPrompt()
	{
		StartSong("  384 = N 0 0\n", 3f);
		Directory.CreateDirectory(GlobalVariables.Instance.CurrentSong.iniPath);
		PlayAt(0.2);
		EditSongOffset();
		Press("Alpha4");
		Press("Alpha1");
		Press("Alpha2");
		Assert.Equal("Error writing metadata", GameObject.Find("Prompt").transform.Find("messageTitleText").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal(0, GlobalVariables.Instance.CurrentSongOptions.Delay);
	}

	// An encrypted song's settings can't be changed: nothing is edited or written.
	[Fact]
	public void AnEncryptedSongsSettingsAreRefused()
	{
		StartSong("  384 = N 0 0\n", 3f);
		PlayAt(0.2);
		GlobalVariables.Instance.CurrentSong.isEnc = true;
		EditSongOffset();
		Press("Alpha4");
		Press("Alpha1");
		Press("Alpha2");
		Assert.Equal(0, GlobalVariables.Instance.CurrentSongOptions.Delay);
		Assert.False(File.Exists(GlobalVariables.Instance.CurrentSong.iniPath));
		Assert.True(GameObject.Find("Pause Menu").activeSelf);
	}
}
