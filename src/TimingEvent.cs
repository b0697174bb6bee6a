/// <summary>
/// A chart event that changes how ticks are timed (the tempo event, BpmEvent).
/// </summary>
public abstract class TimingEvent : TickEvent
{
    protected TimingEvent(uint tick) : base(tick)
    {
    }
}
