/// <summary>
/// A chart event that changes how ticks are timed (the tempo event, TimedOperation).
/// </summary>
public abstract class Operation : Packet
{
    protected Operation(uint tick) : base(tick)
    {
    }
}
