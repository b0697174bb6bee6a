using System.Collections.Generic;

using System;
using StrikeCore;

public static class EnumConverter
{
    /// <summary>
    /// The difficulty number of a mix event (0 easy to 3 expert) as a chart difficulty.
    /// </summary>
    public static Chart.Difficulty2 Convert(int difficulty)
    {
        return (Chart.Difficulty2)(3 - difficulty);
    }

    /// <summary>
    /// The solos of a chart's track: each from its first note to its last, with its note count.
    /// </summary>
    public static List<PhraseMarker> GetSoloSections(Chart chart, SongEntry song, Chart.InstrumentType instrument, Chart.Difficulty2 difficulty)
    {
        var solos = new List<PhraseMarker>();
        PhraseMarker solo = null;
        foreach (ChartNote note in ChartNoteBuilder.Build(chart, GlobalVariables.Instance.CurrentSongOptions, instrument, difficulty))
        {
            if (note.IsSlave)
            {
                continue;
            }
            if (note.IsSoloBegin)
            {
                solo = new PhraseMarker { Index = solos.Count, Time = note.Time, Tick = note.Tick };
                solos.Add(solo);
            }
            if (solo != null)
            {
                solo.NoteCount++;
                if (note.IsSoloEnd)
                {
                    solo.Length = note.EndTime - solo.Time;
                    solo.TickLength = note.Tick - solo.Tick;
                    solo = null;
                }
            }
        }
        return solos;
    }

    public static Difficulty ToDifficulty(Chart.Difficulty2 difficulty)
    {
        return (Difficulty)difficulty;
    }

    /// <summary>
    /// The instrument of a chart's instrument type, which has the same name; Skip for a type with
    /// none (vocals, crowd).
    /// </summary>
    public static Instrument ToInstrument(Chart.InstrumentType type)
    {
        return Enum.TryParse(type.ToString(), out Instrument instrument) ? instrument : Instrument.Skip;
    }
}
