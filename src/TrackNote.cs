using System;
using System.Collections.Generic;

/// <summary>
/// A note as TrackParser reads it from a track: its tick, kind, sustain length in ticks and the
/// flags of its line and of the flag lines on its tick. Next and Previous chain the notes of a
/// track in the order they were read.
/// </summary>
public class TrackNote : TickEvent
{
    public uint Length;
    public TrackNote Next;
    public TrackNote Previous;

    public NoteKind Kind { get; set; }

    public NoteFlags Flags { get; set; }

    public TrackNote(uint tick, NoteKind kind, uint length, NoteFlags flags) : base(tick)
    {
        Kind = kind;
        Length = length;
        Flags = flags;
    }

    /// <summary>Sets the flag on notes[start..end] (inclusive); nothing for an empty range.</summary>
    public static void ApplyFlag(List<TrackNote> notes, (int start, int end) range, NoteFlags flag)
    {
        for (int i = range.start; i <= range.end; i++)
        {
            notes[i].Flags |= flag;
        }
    }

    public enum NoteKind
    {
        NONE,
        GREEN,
        RED,
        YELLOW,
        BLUE,
        ORANGE,
        OPEN,
        W1,
        W2,
        W3,
        B1,
        B2,
        B3,
        KICK_ORANGE,
        DOUBLEKICK_ORANGE,
        TOM_RED,
        TOM_YELLOW,
        TOM_BLUE,
        TOM_GREEN,
        FIVELANE_DRUM_GREEN,
        CYM_YELLOW,
        CYM_BLUE,
        CYM_GREEN
    }

    [Flags]
    public enum NoteFlags
    {
        NONE = 0,
        ACCENT = 1,
        GHOST = 2,
        TOM = 4,
        CYMBAL = 8,
        FORCED = 16,
        TAP = 32,
        FLAM = 64
    }

    /// <summary>How a guitar note is played: strummed, hammered on/pulled off, or tapped.</summary>
    public enum PlayMode
    {
        Strum,
        Hopo,
        Tap
    }
}
