/*
 * Parses one brace-delimited track block of a text chart into this object's lists of notes,
 * phrases, text events and mix events. Each line has the form tick, " = ", a one-letter kind and
 * its values. ParseTrack runs the loop: it builds one ParseState and passes each line to
 * ParseLine, which checks tick order and dispatches on the letter to ParseNote, ParseSpecial or
 * ParseEvent. All of these share the state by ref, so every read advances one cursor. Note numbers
 * that map to no note kind are queued as pending flags and applied only after the closing brace,
 * so they affect notes at their tick wherever those notes appear in the block.
 */
#define SAFE_PARSING

using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using StrikeCore;
using UnityEngine;

public class TrackParser
{
    /// <summary>
    /// The owning chart; every Add overload copies it onto the item as ParentChart before storing
    /// it.
    /// </summary>
    private readonly Chart chart;
    private List<TrackNote> notes;
    private List<StarPowerPhrase> events;
    private List<TextEvent> textEvents;
    private List<DrumFillPhrase> sections;
    public List<Vector2> Points;
    public Chart.InstrumentType Instrument;
    public Chart.Difficulty2 Difficulty;
    /// <summary>
    /// Set by the drum flag pass in ParseTrack when a tom is turned into a cymbal, and exposed
    /// through HasCymbalNotes.
    /// </summary>
    private bool hasCymbalNotes;
    private bool usesFiveLane;
    /// <summary>
    /// Marker letters that ParseLine reads three characters after the end of the tick number.
    /// </summary>
    private const char NoteMarker = 'N';
    private const char SpecialMarker = 'S';
    private const char EventMarker = 'E';

    /// <summary>
    /// Appends in parse order without sorting, so the list stays in non-decreasing tick order only
    /// because ParseLine rejects ticks that go backwards.
    /// </summary>
    public void Add(StarPowerPhrase item)
    {
        item.ParentChart = chart;
        item.ParentTrack = this;
        Events.Add(item);
    }

    /// <summary>
    /// Type 2 adds a StarPowerPhrase, 64 adds a DrumFillPhrase, and 65 and 66 add a DrumRollPhrase with the
    /// flag false and true. Any other type is read and then ignored.
    /// </summary>
    private void ParseSpecial(uint tick, ref ParseState a)
    {
        (uint type, uint length) = ReadPair(ref a);
        // The type and length are both consumed before this switch, so for an unlisted type the
        // cursor still ends after the second number and the line is silently dropped.
        switch (type)
        {
            case 2:
                Add
                (
                    new StarPowerPhrase
                    (
                        tick,
                        length
                    )
                );
                break;
            case 64:
                Add
                (
                    new DrumFillPhrase
                    (
                        tick,
                        length
                    )
                );
                break;
            case 65:
                Add
                (
                    new DrumRollPhrase
                    (
                        tick,
                        length,
                        false
                    )
                );
                break;
            case 66:
                Add
                (
                    new DrumRollPhrase
                    (
                        tick,
                        length,
                        true
                    )
                );
                break;
        }
    }

    /// <summary>
    /// Holds the DrumFillPhrase items that Add(DrumFillPhrase) stores, which come from type 64
    /// specials.
    /// </summary>
    public List<DrumFillPhrase> Sections
    {
        get
        {
            return sections;
        }
        private set
        {
            sections = value;
        }
    }

    /// <summary>
    /// Trace for "768 = N 2 0": ReadNumber returns 768 and leaves position on the space,
    /// ExpectEquals checks " = ", and the +5 skips " = N " so position lands on '2' with the marker
    /// 'N' at position - 2.
    /// </summary>
    private void ParseLine(ref ParseState a)
    {
        uint tick = ReadNumber(ref a);
        // Equal ticks are allowed; only a tick smaller than the previous line's tick is rejected,
        // which keeps Notes sorted for the FindRange lookups in ParseTrack.
        if (tick < a.lastOffset)
        {
            Chart.ThrowParseError(
                chart,
                a.fullChart,
                a.position,
                string.Format("A track event occuring at offset {0} is out of order. It comes after the track event at {1} which is illegal.", tick, a.lastOffset));
        }
        a.lastOffset = tick;
        // Without SAFE_PARSING this call disappears, and the fixed five-character skip below
        // relies on the separator layout without any check.
        ExpectEquals(a.fullChart, a.position);
        a.position += 5;
        switch (a.fullChart[a.position - 2])
        {
            case NoteMarker:
                ParseNote(tick, ref a);
                break;
            case SpecialMarker:
                ParseSpecial(tick, ref a);
                break;
            case EventMarker:
                ParseEvent(tick, ref a);
                break;
            // An unknown marker letter is reported as a lex error, and the return skips the
            // trailing whitespace step.
            default:
                Chart.ThrowTrackLexError(chart, a.fullChart, a.position, null);
                return;
        }
        // Moves past the line break and any indentation, so the ParseTrack loop next sees either a
        // tick digit or the closing brace.
        SkipWhitespace(ref a);
    }

    /// <summary>
    /// Expects whitespace between the two numbers, so " 2 0" yields (2, 0); a missing digit run
    /// reads as 0 because ReadNumber returns 0 without moving.
    /// </summary>
    private (uint type, uint length) ReadPair(ref ParseState a)
    {
        uint type = ReadNumber(ref a);
        SkipWhitespace(ref a);
        uint length = ReadNumber(ref a);
        return (type, length);
    }

    /// <summary>
    /// Scans every note instead of taking the last one, because an earlier long note can end later:
    /// notes at 0 with length 960 and at 480 with length 0 give 960. A null or empty list gives 0.
    /// </summary>
    public uint GetLastNoteEnd()
    {
        if (Notes == null || Notes.Count == 0)
        {
            return 0;
        }
        uint result = 0;
        foreach (TrackNote i in Notes)
        {
            uint end = i.tick + i.Length;
            if (end > result)
            {
                result = end;
            }
        }
        return result;
    }

    public void Add(TextEvent item)
    {
        item.ParentChart = chart;
        item.ParentTrack = this;
        TextEvents.Add(item);
    }

    /// <summary>
    /// Builds a doubly linked chain in list order; the first note gets no Previous from this
    /// method, and each new note becomes the old last note's Next.
    /// </summary>
    public void Add(TrackNote item)
    {
        item.ParentChart = chart;
        item.ParentTrack = this;
        TrackNote previous = Notes.Count > 0 ? Notes[Notes.Count - 1] : null;
        if (previous != null)
        {
            previous.Next = item;
            item.Previous = previous;
        }
        Notes.Add(item);
    }

    public bool UsesFiveLane
    {
        get
        {
            return usesFiveLane;
        }
        internal set
        {
            usesFiveLane = value;
        }
    }

    /// <summary>
    /// Numbers 5, 6 and any number not listed map to NONE, which sends them to the pending-flag
    /// queue in ParseNote.
    /// </summary>
    private static TrackNote.NoteKind GetGhlNoteKind(uint noteNumber)
    {
        switch (noteNumber)
        {
            case 0:
                return TrackNote.NoteKind.W1;
            case 1:
                return TrackNote.NoteKind.W2;
            case 2:
                return TrackNote.NoteKind.W3;
            case 3:
                return TrackNote.NoteKind.B1;
            case 4:
                return TrackNote.NoteKind.B2;
            case 7:
                return TrackNote.NoteKind.OPEN;
            case 8:
                return TrackNote.NoteKind.B3;
            default:
                return TrackNote.NoteKind.NONE;
        }
    }

    /// <summary>
    /// The Conditional attribute removes every call to this method, arguments included, unless
    /// SAFE_PARSING is defined; the #define at the top of the file keeps the calls. The check
    /// requires the three characters at position to be space, '=', space.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Conditional("SAFE_PARSING")]
    private void ExpectEquals(string fullChart, int position)
    {
        if (fullChart[position] != ' ' || fullChart[position + 1] != '=' || fullChart[position + 2] != ' ')
        {
            Chart.ThrowTrackLexError(chart, fullChart, position, null);
        }
    }

    /// <summary>
    /// Takes the rest of the line up to the first '\r' or '\n' as raw text, leaving position on
    /// that line break for SkipWhitespace.
    /// </summary>
    private void ParseEvent(uint tick, ref ParseState a)
    {
        int start = a.position;
        while (a.fullChart[a.position] != '\n' && a.fullChart[a.position] != '\r')
        {
            a.position++;
        }
        int length = a.position - start;
        var text = a.fullChart.Substring(start, length);
        // Trace: "[mix_3_drums0]" starts with "[mix" and contains "drums". It splits on '_' into
        // "[mix", "3" and "drums0]", which gives difficulty 3 and, after the ']' is removed, mix
        // value "drums0".
        if (text.StartsWith("mix") || text.StartsWith("[mix"))
        {
            if (text.Contains("drums"))
            {
                string[] parts = text.Split('_');
                // Text with any other number of underscore-separated parts, such as "mix 3 drums0"
                // with spaces, returns here and is stored as nothing at all.
                if (parts.Length != 3)
                {
                    return;
                }
                // int.Parse throws FormatException if the middle part is not an integer.
                var difficulty = int.Parse(parts[1]);
                EnumConverter.Convert(difficulty);
                var mixValue = parts[2];
                if (mixValue.EndsWith("]"))
                {
                    mixValue = mixValue.Substring(0, mixValue.Length - 1);
                }
                Add
                (
                    new MixEvent
                    (
                        difficulty,
                        mixValue,
                        tick
                    )
                );
                return;
            }
        }
        // Any text that is not a drums mix event, including mix text without "drums", is kept as a
        // plain text event with surrounding whitespace trimmed.
        Add
        (
            new TextEvent
            (
                tick,
                text.Trim()
            )
        );
    }

    /// <summary>
    /// Stops at the first character that is not a line break, space or tab; there is no
    /// end-of-string check, so this relies on the block ending in a non-whitespace '}'.
    /// </summary>
    private void SkipWhitespace(ref ParseState a)
    {
        while (true)
        {
            switch (a.fullChart[a.position])
            {
                case '\n':
                case '\r':
                case ' ':
                case '\t':
                    a.position++;
                    break;
                default:
                    return;
            }
        }
    }

    public void Add(DrumFillPhrase item)
    {
        item.ParentChart = chart;
        item.ParentTrack = this;
        Sections.Add(item);
    }

    /// <summary>
    /// DrumRollPhrase items from type 65 and 66 specials go here; the boolean passed by
    /// ParseSpecial is the only difference between those two types.
    /// </summary>
    public void Add(DrumRollPhrase item)
    {
        item.ParentChart = chart;
        item.ParentTrack = this;
        SpecialPhrases.Add(item);
    }

    public List<DrumRollPhrase> SpecialPhrases
    {
        get
        {
            return specialPhrases;
        }
    }

    /// <summary>
    /// Accumulates decimal digits left to right: for "768" the result goes 7, 76, 768. It stops at
    /// the first non-digit without consuming it, so a line with no digit there gives 0 and leaves
    /// position unchanged.
    /// </summary>
    private uint ReadNumber(ref ParseState a)
    {
        uint result = 0;
        while (true)
        {
            var digit = a.fullChart[a.position];
            if (digit < '0' || digit > '9')
            {
                return result;
            }
            result *= 10;
            result += (uint)(digit - '0');
            a.position++;
        }
    }

    /// <summary>
    /// Unlike the other Add overloads, this one sets only ParentChart.
    /// </summary>
    public void Add(MixEvent item)
    {
        item.ParentChart = chart;
        MixEvents.Add(item);
    }

    /// <summary>
    /// These three lists are created at declaration, while the constructor creates the other four,
    /// so every list is non-null once construction ends.
    /// </summary>
    private List<PhraseMarker> phraseMarkers = new List<PhraseMarker>();
    private List<DrumRollPhrase> specialPhrases = new List<DrumRollPhrase>();
    private List<MixEvent> mixEvents = new List<MixEvent>();

    /// <summary>
    /// Instrument and Difficulty are stored for callers; ParseTrack uses its own instrument
    /// argument instead of the Instrument field.
    /// </summary>
    public TrackParser(
        Chart chart,
        Chart.InstrumentType instrument,
        Chart.Difficulty2 difficulty)
    {
        this.chart = chart;
        Notes = new List<TrackNote>();
        Events = new List<StarPowerPhrase>();
        TextEvents = new List<TextEvent>();
        Sections = new List<DrumFillPhrase>();
        this.Instrument = instrument;
        this.Difficulty = difficulty;
    }

    private static TrackNote.NoteKind GetDrumNoteKind(uint noteNumber)
    {
        switch (noteNumber)
        {
            case 0:
                return TrackNote.NoteKind.KICK_ORANGE;
            case 1:
                return TrackNote.NoteKind.TOM_RED;
            case 2:
                return TrackNote.NoteKind.TOM_YELLOW;
            case 3:
                return TrackNote.NoteKind.TOM_BLUE;
            case 4:
                return TrackNote.NoteKind.TOM_GREEN;
            case 5:
                return TrackNote.NoteKind.FIVELANE_DRUM_GREEN;
            case 32:
                return TrackNote.NoteKind.DOUBLEKICK_ORANGE;
            default:
                return TrackNote.NoteKind.NONE;
        }
    }

    public List<PhraseMarker> PhraseMarkers
    {
        get
        {
            return phraseMarkers;
        }
    }

    /// <summary>
    /// position is expected to point inside the block body; the return value is the index just past
    /// the closing '}', so the caller can continue from there.
    /// </summary>
    internal int ParseTrack(string fullChart, int position, Chart.InstrumentType instrument)
    {
        ParseState a;
        a.fullChart = fullChart;
        a.position = position;
        a.track = this;
        a.instrument = instrument;
        a.lastOffset = 0;
        // Flags are collected fresh for each call and applied only after the loop, when every note
        // in the block exists.
        a.flags = new List<PendingFlag>();

        while (true)
        {
            char current = a.fullChart[a.position];
            if (current == '\t' || current == '\n' || current == '\r' || current == ' ')
            {
                a.position += 1;
                continue;
            }
            if (current == '}')
            {
                a.position += 1;
                break;
            }
            ParseLine(ref a);
        }

        // Drum flags are matched against the note kinds at their tick. Ghost and accent flags also
        // accept the cymbal kinds, so they apply whether the cymbal flag for that note was queued
        // before or after them.
        if (a.instrument == Chart.InstrumentType.Drums || a.instrument == Chart.InstrumentType.ProDrums)
        {
            foreach (PendingFlag flag in a.flags)
            {
                // FindRange returns the span of Notes at flag.Tick, which relies on the sorted
                // order ParseLine enforces.
                var range = TickEvent
                    .FindRange<TrackNote>(flag.Tick, Notes);
                foreach (var note
                    in StrikeCore.EnumerableRanges.EnumerateRange(Notes, range.Item1, range.Item2))
                {
                    switch (flag.Type)
                    {
                        case 34:
                            if (note.Kind == TrackNote.NoteKind.TOM_RED)
                            {
                                note.Flags |= TrackNote.NoteFlags.ACCENT;
                            }
                            break;
                        case 35:
                            if (note.Kind == TrackNote.NoteKind.TOM_YELLOW ||
                                note.Kind == TrackNote.NoteKind.CYM_YELLOW)
                            {
                                note.Flags |= TrackNote.NoteFlags.ACCENT;
                            }
                            break;
                        case 36:
                            if (note.Kind == TrackNote.NoteKind.TOM_BLUE ||
                                note.Kind == TrackNote.NoteKind.CYM_BLUE)
                            {
                                note.Flags |= TrackNote.NoteFlags.ACCENT;
                            }
                            break;
                        case 37:
                            if (note.Kind == TrackNote.NoteKind.TOM_GREEN ||
                                note.Kind == TrackNote.NoteKind.CYM_GREEN)
                            {
                                note.Flags |= TrackNote.NoteFlags.ACCENT;
                            }
                            break;
                        case 38:
                            if (note.Kind == TrackNote.NoteKind.FIVELANE_DRUM_GREEN)
                            {
                                note.Flags |= TrackNote.NoteFlags.ACCENT;
                            }
                            break;
                        case 40:
                            if (note.Kind == TrackNote.NoteKind.TOM_RED)
                            {
                                note.Flags |= TrackNote.NoteFlags.GHOST;
                            }
                            break;
                        case 41:
                            if (note.Kind == TrackNote.NoteKind.TOM_YELLOW ||
                                note.Kind == TrackNote.NoteKind.CYM_YELLOW)
                            {
                                note.Flags |= TrackNote.NoteFlags.GHOST;
                            }
                            break;
                        case 42:
                            if (note.Kind == TrackNote.NoteKind.TOM_BLUE ||
                                note.Kind == TrackNote.NoteKind.CYM_BLUE)
                            {
                                note.Flags |= TrackNote.NoteFlags.GHOST;
                            }
                            break;
                        case 43:
                            if (note.Kind == TrackNote.NoteKind.TOM_GREEN ||
                                note.Kind == TrackNote.NoteKind.CYM_GREEN)
                            {
                                note.Flags |= TrackNote.NoteFlags.GHOST;
                            }
                            break;
                        case 44:
                            if (note.Kind == TrackNote.NoteKind.FIVELANE_DRUM_GREEN)
                            {
                                note.Flags |= TrackNote.NoteFlags.GHOST;
                            }
                            break;
                        // ParseNote gave every non-kick drum note the TOM flag, so the XOR clears
                        // it here. A repeated 66 at the same tick finds CYM_YELLOW instead of
                        // TOM_YELLOW and does nothing, so TOM is never toggled back on.
                        case 66:
                            if (note.Kind == TrackNote.NoteKind.TOM_YELLOW)
                            {
                                note.Kind = TrackNote.NoteKind.CYM_YELLOW;
                                note.Flags ^= TrackNote.NoteFlags.TOM;
                                note.Flags |= TrackNote.NoteFlags.CYMBAL;
                                HasCymbalNotes = true;
                            }
                            break;
                        case 67:
                            if (note.Kind == TrackNote.NoteKind.TOM_BLUE)
                            {
                                note.Kind = TrackNote.NoteKind.CYM_BLUE;
                                note.Flags ^= TrackNote.NoteFlags.TOM;
                                note.Flags |= TrackNote.NoteFlags.CYMBAL;
                                HasCymbalNotes = true;
                            }
                            break;
                        case 68:
                            if (note.Kind == TrackNote.NoteKind.TOM_GREEN)
                            {
                                note.Kind = TrackNote.NoteKind.CYM_GREEN;
                                note.Flags ^= TrackNote.NoteFlags.TOM;
                                note.Flags |= TrackNote.NoteFlags.CYMBAL;
                                HasCymbalNotes = true;
                            }
                            break;
                        // Type 39 is consumed with no effect, as is any type not listed in this
                        // switch.
                        case 39:
                            break;
                        // Flam is set on every note at the tick whatever its kind, kicks included.
                        case 109:
                            note.Flags |= TrackNote.NoteFlags.FLAM;
                            break;
                    }
                }
            }
        }
        else
        {
            // For non-drum instruments only types 5 and 6 have an effect; ApplyFlag receives the
            // whole span of notes at the flag's tick.
            foreach (PendingFlag flag in a.flags)
            {
                (int rangeStart, int rangeEnd) = TickEvent.FindRange<TrackNote>
                    (
                        flag.Tick,
                        Notes
                    );
                switch (flag.Type)
                {
                    case /*force*/ 5:
                        TrackNote.ApplyFlag
                        (
                            Notes,
                            (rangeStart, rangeEnd),
                            TrackNote.NoteFlags.FORCED
                        );
                        break;
                    case /*tap*/ 6:
                        TrackNote.ApplyFlag
                        (
                            Notes,
                            (rangeStart, rangeEnd),
                            TrackNote.NoteFlags.TAP
                        );
                        break;
                }
            }
        }
        return a.position;
    }

    public List<StarPowerPhrase> Events
    {
        get
        {
            return events;
        }
        private set
        {
            events = value;
        }
    }

    /// <summary>
    /// Numbers 5 and 6 map to NONE, so they become pending flags that the non-drum branch of
    /// ParseTrack turns into FORCED and TAP.
    /// </summary>
    private static TrackNote.NoteKind GetGuitarNoteKind(uint noteNumber)
    {
        switch (noteNumber)
        {
            case 0:
                return TrackNote.NoteKind.GREEN;
            case 1:
                return TrackNote.NoteKind.RED;
            case 2:
                return TrackNote.NoteKind.YELLOW;
            case 3:
                return TrackNote.NoteKind.BLUE;
            case 4:
                return TrackNote.NoteKind.ORANGE;
            case 7:
                return TrackNote.NoteKind.OPEN;
            default:
                return TrackNote.NoteKind.NONE;
        }
    }

    public List<TrackNote> Notes
    {
        get
        {
            return notes;
        }
        private set
        {
            notes = value;
        }
    }

    public Chart OwnerChart
    {
        get
        {
            return chart;
        }
    }

    public List<TextEvent> TextEvents
    {
        get
        {
            return textEvents;
        }
        private set
        {
            textEvents = value;
        }
    }

    /// <summary>
    /// Only ever set to true by this class, during the drum flag pass; nothing here resets it.
    /// </summary>
    public bool HasCymbalNotes
    {
        get
        {
            return hasCymbalNotes;
        }
        internal set
        {
            hasCymbalNotes = value;
        }
    }

    public List<MixEvent> MixEvents
    {
        get
        {
            return mixEvents;
        }
    }

    /// <summary>
    /// Drum traces: "N 1 0" becomes TOM_RED with the TOM flag, while "N 66 0" maps to NONE and is
    /// queued as pending flag type 66.
    /// </summary>
    private void ParseNote(uint tick, ref ParseState a)
    {
        (uint noteNumber, uint length) = ReadPair(ref a);
        TrackNote.NoteKind kind = TrackNote.NoteKind.NONE;
        TrackNote.NoteFlags noteFlags = TrackNote.NoteFlags.NONE;
        switch (a.instrument)
        {
            case Chart.InstrumentType.GHLGuitar:
            case Chart.InstrumentType.GHLBass:
            case Chart.InstrumentType.GHLRhythm:
            case Chart.InstrumentType.GHLGuitarCoop:
                kind = GetGhlNoteKind(noteNumber);
                break;
            case Chart.InstrumentType.Drums:
            case Chart.InstrumentType.ProDrums:
                kind = GetDrumNoteKind(noteNumber);
                // Kick and double kick notes are the only drum notes created without the TOM flag.
                if (kind != TrackNote.NoteKind.KICK_ORANGE &&
                    kind != TrackNote.NoteKind.DOUBLEKICK_ORANGE)
                {
                    noteFlags |= TrackNote.NoteFlags.TOM;
                }
                // A single five-lane green note is enough to mark the whole track as five-lane.
                if (kind == TrackNote.NoteKind.FIVELANE_DRUM_GREEN)
                {
                    UsesFiveLane = true;
                }
                break;
            default:
                kind = GetGuitarNoteKind(noteNumber);
                break;
        }
        // Only recognised kinds become notes; every other number, whether it is a known flag or
        // not, is queued with its tick and length.
        if (kind != TrackNote.NoteKind.NONE)
        {
            TrackNote i = new TrackNote(tick, kind, length, noteFlags);
            Add(i);
            return;
        }
        a.flags.Add(new PendingFlag
        {
            Tick = tick,
            Type = noteNumber,
            Length = length,
        });
    }

    /// <summary>
    /// Passed by ref through every helper so that all of them advance one shared position;
    /// LayoutKind.Auto lets the runtime choose the field layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct ParseState
    {
        public string fullChart;
        public int position;
        public uint lastOffset;
        public TrackParser track;
        public Chart.InstrumentType instrument;
        public List<PendingFlag> flags;
    }

    /// <summary>
    /// Type holds the raw note number that mapped to no note kind, which the flag passes in
    /// ParseTrack switch on.
    /// </summary>
    private struct PendingFlag
    {
        public uint Tick;
        public uint Type;
        public uint Length;
    }
}
