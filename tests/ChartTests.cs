/*
 * Checks how Chart reads the .chart text format and how ChartNoteBuilder turns one instrument's
 * track at one difficulty into notes. A chart comes either from a test data folder or, through
 * Load, from text written in the test. The fixture test checks metadata, tick-to-time conversion,
 * sections, lyrics and beat lines, then the built notes' buttons, times and flags. The smaller
 * charts check the drum conversions, that a bad line or an out-of-order tick makes a chart
 * invalid, and that an unknown track is skipped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class ChartTests : DataFolderTests
{
    public ChartTests()
    {
        // A chart copies its offset into the song options of the game-wide state.
        new GameObject("Global Variables").AddComponent<GlobalVariables>();
    }

    /// <summary>
    /// Uses the constructor that takes the file's bytes, so a test can give its chart as a string
    /// without writing a file.
    /// </summary>
    private static Chart Load(string text)
    {
        return new Chart(Encoding.UTF8.GetBytes(text));
    }

    [Fact]
    public void LoadsNotesFlagsTimesAndSections()
    {
        var chart = new Chart(Path.Combine(AppContext.BaseDirectory, "data", "chart"));

        Assert.True(chart.isValid);
        Assert.Equal("Two Tempos", chart.chartName);
        Assert.Equal(192f, chart.resolution);
        Assert.Equal(1.5f, chart.previewStart);
        Assert.Equal(4f, chart.previewEnd);
        Assert.Equal(3, chart.difficultyLevel);

        // 768 ticks at 120 bpm are 2 s; from there a beat of 192 ticks takes 0.25 s at 240 bpm.
        Assert.Equal(2f, chart.GetTimeAtTick(768), 4);
        Assert.Equal(2.25f, chart.GetTimeAtTick(960), 4);
        Assert.Equal(3u, chart.GetTimeSignatureAt(900).Numerator);
        Assert.Equal(8u, chart.GetTimeSignatureAt(900).Denominator);

        Assert.Equal(new[] { "Intro", "Verse 1" }, chart.Sections.Select(s => s.name));
        Assert.Equal(new[] { 0f, 2f }, chart.Sections.Select(s => s.songTime));
        var lyric = chart.ChartEvents.Single(e => e.Kind == LyricPhrase.PhraseKind.LyricText);
        Assert.Equal("Hel-", lyric.Lyric);
        Assert.Equal(1f, chart.GetTimeAtTick(lyric.tick), 4);
        // The 3/8 bar starts a measure line at 2 s.
        Assert.Equal(BeatKind.MEASURE, chart.BeatTimeline.BeatKinds[Array.IndexOf(chart.BeatTimeline.BeatTimes, 2.0)]);

        var guitar = ChartNoteBuilder.Build(chart, new SongOptions(), Chart.InstrumentType.Guitar, Chart.Difficulty2.Expert);
        // The buttons are bit values: 3 at 1 s is 1 and 2 together, which is the chord checked
        // below.
        Assert.Equal(new ushort[] { 1, 2, 4, 4, 8, 3, 64, 16, 2, 4 }, guitar.Select(n => n.Buttons));
        // The note at 0.375 s comes 0.125 s after the one at 0.25 s: 48 ticks, at 192 ticks and
        // 0.5 s a beat.
        Assert.Equal(new[] { 0f, 0.25f, 0.375f, 0.5f, 0.625f, 1f, 1.5f, 1.75f, 2.25f, 2.5f }, guitar.Select(n => n.Time));
        // 48 ticks after another fret is a HOPO; the same fret, or a forced flag on a HOPO, strums.
        Assert.Equal(new[] { false, false, true, false, false, false, false, false, false, false }, guitar.Select(n => n.IsHopo));
        Assert.True(guitar[7].IsTap);
        Assert.True(guitar[5].IsChord);
        Assert.Equal(0.25f, guitar[5].Length, 4);
        Assert.Equal(new[] { 5, 6, 7 }, Enumerable.Range(0, 10).Where(i => guitar[i].HasStarPower));
        Assert.True(guitar[7].IsStarPowerEnd);
        Assert.True(guitar[8].IsSoloBegin && guitar[9].IsSoloEnd);

        var drums = ChartNoteBuilder.Build(chart, new SongOptions(), Chart.InstrumentType.ProDrums, Chart.Difficulty2.Expert);
        Assert.Equal(new ushort[] { 128, 16, 1, 8 }, drums.Select(n => n.Buttons));
        Assert.True(drums[1].IsDrumCymbal && drums[1].IsDrumAccent && !drums[1].IsDrumTom);
        // 144 is 128 plus 16, so the first note's chord holds its kick and the cymbal of the
        // second note.
        Assert.Equal(144, drums[0].ChordButtons);
        Assert.True(drums[2].IsDrumSnare && drums[2].IsDrumGhost);
        Assert.True(drums[3].IsDrumTom && !drums[3].IsDrumCymbal);
    }

    // In a disco flip section (expert's mix event ending in "d") pro drums swap the snare and the
    // yellow cymbal, and other drums keep them with the cymbal on its tom; a flam marker flags its
    // note; the double kick is a kick.
    [Fact]
    public void DrumsConverterFlipsDiscoSectionsAndFlagsFlams()
    {
        // The event at tick 192 has no trailing "d" and ends the flip, so only the two notes at
        // tick 0 carry the disco flag. Marker 109 flags the snare at 192 as a flam, and 32 is the
        // double kick at 384.
        var chart = Load("[ExpertDrums]\n{\n  0 = E mix_3_drums0d\n  0 = N 1 0\n  0 = N 2 0\n  0 = N 66 0\n  192 = E mix_3_drums0\n"
            + "  192 = N 1 0\n  192 = N 109 0\n  384 = N 32 0\n}\n");
        var pro = ChartNoteBuilder.Build(chart, new SongOptions(), Chart.InstrumentType.ProDrums, Chart.Difficulty2.Expert);
        // In the flip the two notes at tick 0 come out as the cymbal (16) and the snare (1).
        Assert.Equal(new ushort[] { 16, 1, 1, 128 }, pro.Select(n => n.Buttons));
        Assert.True(pro[0].IsDrumCymbal && pro[1].IsDrumSnare && !pro[1].IsDrumCymbal);
        Assert.Equal(new[] { true, true, false, false }, pro.Select(n => (n.Flags & ChartNote.NoteFlags.DRUMS_DISCO) != 0));
        Assert.Equal(new[] { false, false, true, false }, pro.Select(n => (n.Flags & ChartNote.NoteFlags.DRUMS_FLAM) != 0));
        var drums = ChartNoteBuilder.Build(chart, new SongOptions(), Chart.InstrumentType.Drums, Chart.Difficulty2.Expert);
        Assert.Equal(new ushort[] { 1, 2, 1, 128 }, drums.Select(n => n.Buttons));
        Assert.True(drums[1].IsDrumTom && !drums[1].IsDrumCymbal);
    }

    [Fact]
    public void MalformedTrackLineMarksChartInvalidAndKeepsEarlierSections()
    {
        // The second track line has "-" where "=" belongs; the Intro section read before it stays.
        var chart = Load("[Events]\n{\n  0 = E \"section Intro\"\n}\n[ExpertSingle]\n{\n  0 = N 0 0\n  96 - N 1 0\n}\n");

        Assert.False(chart.isValid);
        Assert.Equal("Intro", chart.Sections.Single().name);
    }

    [Fact]
    public void OutOfOrderTrackEventMarksChartInvalid()
    {
        // Tick 96 follows tick 192 within the same track.
        var chart = Load("[ExpertSingle]\n{\n  192 = N 0 0\n  96 = N 1 0\n}\n");

        Assert.False(chart.isValid);
    }

    [Fact]
    public void UnknownTrackIsSkipped()
    {
        // Only the [ExpertSingle] note, fret 1 with button value 2, is built for guitar.
        var chart = Load("[ExpertFlute]\n{\n  0 = N 0 0\n}\n[ExpertSingle]\n{\n  0 = N 1 0\n}\n");

        Assert.True(chart.isValid);
        Assert.Equal(2, ChartNoteBuilder.Build(chart, new SongOptions(), Chart.InstrumentType.Guitar, Chart.Difficulty2.Expert).Single().Buttons);
    }
}
