/// <summary>
/// A named part of the song ("section" event, or a generated 10% step) that practice can start
/// from.
/// </summary>
public class PracticeSection : TickEvent
{
    public string name;

    public PracticeSection(string name, uint tick) : base(tick)
    {
        this.name = name;
    }

    /// <summary>Start of the section in seconds, through the chart's tempo map.</summary>
    public float songTime
    {
        get
        {
            return ParentChart.GetTimeAtTick(tick);
        }
    }
}
