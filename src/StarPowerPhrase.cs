/// <summary>
/// A phrase of a track that lasts a number of ticks: the star-power phrase ("S 2").
/// </summary>
public class StarPowerPhrase : TickEvent
{
    public uint Length;

    public StarPowerPhrase(uint tick, uint length) : base(tick)
    {
        Length = length;
    }
}
