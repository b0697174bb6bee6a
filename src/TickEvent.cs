using System.Collections.Generic;

/// <summary>
/// Base of every event of a chart that sits at a tick: text, lyric, tempo, time signature,
/// section, star-power phrase and note. The lists it searches are kept in tick order.
/// </summary>
public abstract class TickEvent
{
    public uint tick;
    public Chart ParentChart;
    public TrackParser ParentTrack;

    protected TickEvent(uint tick)
    {
        this.tick = tick;
    }

    /// <summary>
    /// Index of the event whose tick is nearest to the given one (the earlier on a tie), or -1
    /// for an empty list.
    /// </summary>
    public static int FindClosestIndex<T>(uint tick, List<T> events) where T : TickEvent
    {
        if (events.Count == 0)
        {
            return -1;
        }
        int index = LowerBound(tick, events);
        if (index == events.Count)
        {
            return index - 1;
        }
        if (index > 0 && tick - events[index - 1].tick <= events[index].tick - tick)
        {
            return index - 1;
        }
        return index;
    }

    /// <summary>
    /// First and last index (inclusive) of the events at exactly this tick. With none, the start
    /// is past the end, so the range is empty.
    /// </summary>
    public static (int, int) FindRange<T>(uint tick, List<T> list) where T : TickEvent
    {
        int start = LowerBound(tick, list);
        int end = start - 1;
        while (end + 1 < list.Count && list[end + 1].tick == tick)
        {
            end++;
        }
        return (start, end);
    }

    /// <summary>First index whose tick is not below the given one.</summary>
    private static int LowerBound<T>(uint tick, List<T> list) where T : TickEvent
    {
        return SearchUtils.CountWhile(list, element => element.tick < tick);
    }
}
