/// <summary>
/// A track event at a tick that carries a text label.
/// </summary>
public class TextEvent : TrackEvent
{
    public string Label;

    public TextEvent(uint tick, string label) : base(tick)
    {
        this.Label = label;
    }
}
