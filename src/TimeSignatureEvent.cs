/// <summary>
/// A time signature from its tick on: Numerator beats a measure, each a 1/Denominator note.
/// Weight is its start time in seconds, as with BpmEvent.
/// </summary>
public class TimeSignatureEvent : TickEvent
{
    public uint Numerator;
    public uint Denominator;
    public float Weight;

    public TimeSignatureEvent(uint tick, uint numerator, uint denominator) : base(tick)
    {
        Numerator = numerator;
        Denominator = denominator;
    }
}
