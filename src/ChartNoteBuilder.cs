using System.Collections.Generic;

/// <summary>
/// Turns a parsed track (TrackNote, ticks) into the notes that players and renderers read
/// (ChartNote, seconds): lane buttons, play mode, chord links and the flags of the track's
/// phrases.
/// </summary>
public static class ChartNoteBuilder
{
    /// <summary>Lane bits of each TrackNote.NoteKind, in the order of the enum; the double kick is
    /// played on the kick.</summary>
    private static readonly ushort[] KindButtons =
    {
        0, 1, 2, 4, 8, 16, 64, 8, 16, 32, 1, 2, 4, 128, 128, 1, 2, 4, 8, 512, 16, 32, 64
    };

    /// <summary>
    /// Guitar notes at one tick with one length become a single note holding every fret; with
    /// different lengths (a disjoint chord) each note stays its own, chained from the first by
    /// ChildNote, the others marked SLAVE. On drums each note is its own and is judged on its own,
    /// chained the same way but not SLAVE; a pro drums player plays the drums track with its
    /// cymbals, any other player has the cymbals on the toms of their colour, and in a disco flip
    /// section (a "drums…d" mix event) the pro player's snare and yellow cymbal swap. A single note that is not the fret of the
    /// note before and comes within the song's HOPO frequency in ticks of it (else half a beat with
    /// eighth-note HOPOs, else 65/192 of a beat) is a HOPO; a forced flag flips that, a tap flag
    /// makes it a tap.
    /// </summary>
    public static List<ChartNote> Build(Chart chart, SongOptions options, Chart.InstrumentType instrument, Chart.Difficulty2 difficulty)
    {
        bool drums = instrument == Chart.InstrumentType.Drums || instrument == Chart.InstrumentType.ProDrums;
        bool proDrums = instrument == Chart.InstrumentType.ProDrums;
        TrackParser track = chart.GetTrack(drums ? Chart.InstrumentType.Drums : instrument, difficulty);
        List<(uint start, uint end)> disco = DiscoSections(track, difficulty);
        uint hopoThreshold = options.HopoFrequency != 0 ? (uint)options.HopoFrequency
            : (uint)(chart.resolutionRaw * (options.EighthNoteHopo ? 0.5f : 65f / 192f));
        List<TrackNote> source = track.Notes;
        var notes = new List<ChartNote>();
        var endTicks = new List<uint>();
        ushort previousButtons = 0;
        uint previousTick = 0;
        for (int start = 0, end; start < source.Count; start = end + 1)
        {
            uint tick = source[start].tick;
            ushort buttons = 0;
            bool disjoint = false;
            TrackNote.NoteFlags groupFlags = TrackNote.NoteFlags.NONE;
            for (end = start; end < source.Count && source[end].tick == tick; end++)
            {
                buttons |= KindButtons[(int)source[end].Kind];
                groupFlags |= source[end].Flags;
                disjoint |= source[end].Length != source[start].Length;
            }
            end--;

            var mode = TrackNote.PlayMode.Strum;
            if (!drums)
            {
                bool hopo = start > 0 && (buttons & (buttons - 1)) == 0 && buttons != previousButtons
                            && tick - previousTick <= hopoThreshold;
                if ((groupFlags & TrackNote.NoteFlags.FORCED) != 0)
                {
                    hopo = !hopo;
                }
                mode = (groupFlags & TrackNote.NoteFlags.TAP) != 0 ? TrackNote.PlayMode.Tap
                    : hopo ? TrackNote.PlayMode.Hopo : TrackNote.PlayMode.Strum;
            }
            previousButtons = buttons;
            previousTick = tick;

            ChartNote.NoteFlags chord = (buttons & (buttons - 1)) != 0 ? ChartNote.NoteFlags.CHORD : ChartNote.NoteFlags.NONE;
            if (drums || disjoint)
            {
                ChartNote root = null;
                for (int i = start; i <= end; i++)
                {
                    ChartNote note = Add(chart, notes, endTicks, source, i, KindButtons[(int)source[i].Kind], mode,
                        chord | (disjoint ? ChartNote.NoteFlags.DISJOINT : ChartNote.NoteFlags.NONE) | DrumFlags(source[i]));
                    if (drums)
                    {
                        SetDrumPiece(note, proDrums, disco.Exists(d => tick >= d.start && tick < d.end));
                    }
                    if (root == null)
                    {
                        root = note;
                        continue;
                    }
                    note.Flags |= drums ? ChartNote.NoteFlags.NONE : ChartNote.NoteFlags.SLAVE;
                    notes[notes.Count - 2].ChildNote = note;
                }
            }
            else
            {
                Add(chart, notes, endTicks, source, start, buttons, mode, chord);
            }
        }

        // A sustain that goes on past the start of a later note.
        for (int i = 0; i < notes.Count && !drums; i++)
        {
            int next = i + 1;
            while (next < notes.Count && notes[next].Tick == notes[i].Tick)
            {
                next++;
            }
            if (next < notes.Count && endTicks[i] > notes[next].Tick)
            {
                notes[i].Flags |= ChartNote.NoteFlags.EXTENDED_SUSTAIN;
            }
        }

        foreach (StarPowerPhrase starPower in track.Events)
        {
            Mark(notes, starPower.tick, starPower.tick + starPower.Length, ChartNote.NoteFlags.STAR_POWER,
                ChartNote.NoteFlags.NONE, ChartNote.NoteFlags.STAR_POWER_END);
        }
        // A drum fill ends on the note that activates star power (one, so that turning the fill off
        // turns it off).
        foreach (DrumFillPhrase fill in track.Sections)
        {
            int end = notes.FindLastIndex(n => n.Tick >= fill.tick && n.Tick <= fill.tick + fill.Length);
            if (end != -1)
            {
                notes[end].Flags |= ChartNote.NoteFlags.DRUM_ACTIVATION;
            }
        }
        // Drum rolls: 65 one lane, 66 two lanes (IsDouble).
        foreach (DrumRollPhrase roll in track.SpecialPhrases)
        {
            Mark(notes, roll.tick, roll.tick + roll.Length,
                roll.IsDouble ? ChartNote.NoteFlags.DRUMS_LANE_DOUBLE : ChartNote.NoteFlags.DRUMS_LANE,
                ChartNote.NoteFlags.NONE, ChartNote.NoteFlags.DRUMS_LANE_END);
        }
        uint soloStart = 0;
        foreach (TextEvent text in track.TextEvents)
        {
            if (text.Label == "solo")
            {
                soloStart = text.tick;
            }
            else if (text.Label == "soloend")
            {
                Mark(notes, soloStart, text.tick + 1, ChartNote.NoteFlags.NONE,
                    ChartNote.NoteFlags.SOLO_BEGIN, ChartNote.NoteFlags.SOLO_END);
            }
        }
        return notes;
    }

    private static ChartNote Add(Chart chart, List<ChartNote> notes, List<uint> endTicks, List<TrackNote> source,
        int index, ushort buttons, TrackNote.PlayMode mode, ChartNote.NoteFlags flags)
    {
        uint tick = source[index].tick;
        uint endTick = tick + source[index].Length;
        var note = new ChartNote(chart.GetTimeAtTick(tick), chart.GetDurationBetween(tick, endTick),
            buttons, mode, flags, tick, notes.Count);
        note.SourceIndex = index;
        notes.Add(note);
        endTicks.Add(endTick);
        return note;
    }

    private static ChartNote.NoteFlags DrumFlags(TrackNote note)
    {
        var flags = ChartNote.NoteFlags.NONE;
        if ((note.Flags & TrackNote.NoteFlags.TOM) != 0)
        {
            // The red pad is the snare.
            flags |= note.Kind == TrackNote.NoteKind.TOM_RED ? ChartNote.NoteFlags.DRUMS_SNARE : ChartNote.NoteFlags.DRUMS_TOM;
        }
        if ((note.Flags & TrackNote.NoteFlags.CYMBAL) != 0)
        {
            flags |= ChartNote.NoteFlags.DRUMS_CYMBAL;
        }
        if ((note.Flags & TrackNote.NoteFlags.ACCENT) != 0)
        {
            flags |= ChartNote.NoteFlags.DRUMS_ACCENT;
        }
        if ((note.Flags & TrackNote.NoteFlags.GHOST) != 0)
        {
            flags |= ChartNote.NoteFlags.DRUMS_GHOST;
        }
        if ((note.Flags & TrackNote.NoteFlags.FLAM) != 0)
        {
            flags |= ChartNote.NoteFlags.DRUMS_FLAM;
        }
        return flags;
    }

    /// <summary>
    /// The drum a note is played on: off pro drums a cymbal is the tom of its colour; in a disco
    /// flip the snare is the yellow cymbal and the yellow cymbal the snare.
    /// </summary>
    private static void SetDrumPiece(ChartNote note, bool proDrums, bool disco)
    {
        if (disco)
        {
            note.Flags |= ChartNote.NoteFlags.DRUMS_DISCO;
        }
        if (!proDrums && note.IsDrumCymbal)
        {
            note.Buttons >>= 3;
            note.Flags = note.Flags & ~ChartNote.NoteFlags.DRUMS_CYMBAL | ChartNote.NoteFlags.DRUMS_TOM;
        }
        else if (proDrums && disco && note.Buttons == (ushort)ChartNote.DrumPiece.TomRed)
        {
            note.Buttons = (ushort)ChartNote.DrumPiece.CymbalYellow;
            note.Flags = note.Flags & ~ChartNote.NoteFlags.DRUMS_SNARE | ChartNote.NoteFlags.DRUMS_CYMBAL;
        }
        else if (proDrums && disco && note.Buttons == (ushort)ChartNote.DrumPiece.CymbalYellow)
        {
            note.Buttons = (ushort)ChartNote.DrumPiece.TomRed;
            note.Flags = note.Flags & ~ChartNote.NoteFlags.DRUMS_CYMBAL | ChartNote.NoteFlags.DRUMS_SNARE;
        }
    }

    /// <summary>
    /// The disco flip sections of a difficulty: from a mix event "drums&lt;n&gt;d" to its next mix
    /// event.
    /// </summary>
    private static List<(uint start, uint end)> DiscoSections(TrackParser track, Chart.Difficulty2 difficulty)
    {
        var sections = new List<(uint start, uint end)>();
        foreach (MixEvent mix in track.MixEvents)
        {
            if (EnumConverter.Convert(mix.Value) != difficulty)
            {
                continue;
            }
            if (sections.Count > 0 && sections[sections.Count - 1].end == uint.MaxValue)
            {
                sections[sections.Count - 1] = (sections[sections.Count - 1].start, mix.tick);
            }
            if (mix.Text.EndsWith("d"))
            {
                sections.Add((mix.tick, uint.MaxValue));
            }
        }
        return sections;
    }

    /// <summary>
    /// The drum rolls of a chart's notes (Build's): each over its pad's lane, a double roll over the
    /// lanes of its first two pads.
    /// </summary>
    public static List<DualNote> BuildLanes(Chart chart, Chart.Difficulty2 difficulty, List<ChartNote> notes)
    {
        var lanes = new List<DualNote>();
        foreach (DrumRollPhrase roll in chart.GetTrack(Chart.InstrumentType.Drums, difficulty).SpecialPhrases)
        {
            List<ChartNote> rolled = notes.FindAll(n => n.Tick >= roll.tick && n.Tick < roll.tick + roll.Length);
            if (rolled.Count == 0)
            {
                continue;
            }
            ChartNote secondary = roll.IsDouble ? rolled.Find(n => n.Buttons != rolled[0].Buttons) : null;
            float start = chart.GetTimeAtTick(roll.tick);
            lanes.Add(new DualNote
            {
                Time = start, Length = chart.GetTimeAtTick(roll.tick + roll.Length) - start, Tick = roll.tick, Order = lanes.Count,
                Primary = rolled[0], Secondary = secondary, HasSecondary = secondary != null
            });
        }
        return lanes;
    }

    /// <summary>
    /// The drum fills of a chart's notes (Build's): each from its start to the note that ends it,
    /// which activates star power.
    /// </summary>
    public static List<DrumFill> BuildFills(Chart chart, Chart.Difficulty2 difficulty, List<ChartNote> notes)
    {
        var fills = new List<DrumFill>();
        foreach (DrumFillPhrase fill in chart.GetTrack(Chart.InstrumentType.Drums, difficulty).Sections)
        {
            ChartNote end = notes.FindLast(n => n.Tick >= fill.tick && n.Tick <= fill.tick + fill.Length && n.IsDrumActivation);
            if (end != null)
            {
                float start = chart.GetTimeAtTick(fill.tick);
                fills.Add(new DrumFill { Time = start, Length = end.Time - start, ActivationNote = end, IsActive = true, Index = fills.Count });
            }
        }
        return fills;
    }

    /// <summary>
    /// Gives flag to the notes whose tick is in [start, end), firstFlag to those at the first such
    /// tick and lastFlag to those at the last.
    /// </summary>
    private static void Mark(List<ChartNote> notes, uint start, uint end, ChartNote.NoteFlags flag,
        ChartNote.NoteFlags firstFlag, ChartNote.NoteFlags lastFlag)
    {
        int first = -1;
        int last = -1;
        for (int i = 0; i < notes.Count; i++)
        {
            if (notes[i].Tick >= start && notes[i].Tick < end)
            {
                notes[i].Flags |= flag;
                first = first == -1 ? i : first;
                last = i;
            }
        }
        for (int i = first; i != -1 && i <= last; i++)
        {
            notes[i].Flags |= notes[i].Tick == notes[first].Tick ? firstFlag : ChartNote.NoteFlags.NONE;
            notes[i].Flags |= notes[i].Tick == notes[last].Tick ? lastFlag : ChartNote.NoteFlags.NONE;
        }
    }
}
