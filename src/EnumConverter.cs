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
