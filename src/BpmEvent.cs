public class BpmEvent : TimingEvent
{
    public uint MilliBpm;
    public float Weight;

    /// <summary>
    /// MilliBpm is the tempo in thousandths of a beat a minute: the default 120000 is 120 bpm.
    /// </summary>
    public BpmEvent(uint tick = 0, uint milliBpm = 120000) : base(tick)
    {
        this.MilliBpm = milliBpm;
    }
}
