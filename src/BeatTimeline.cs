using System.Collections.Generic;

/// <summary>
/// The beat grid of a chart, from its time signatures and tempo map: a MEASURE line at each bar
/// start, a BEAT_STRONG line at each other beat and a BEAT_WEAK line half-way through each beat,
/// up to one beat past the last note end.
/// </summary>
public class BeatTimeline
{
    public double[] BeatTimes = new double[0];
    public BeatKind[] BeatKinds = new BeatKind[0];

    public int BeatCount
    {
        get
        {
            return BeatTimes.Length;
        }
    }

    public void Initialize(Chart chart)
    {
        var times = new List<double>();
        var kinds = new List<BeatKind>();
        uint lastTick = chart.ComputeLastTick();
        var signatures = chart.TimeSignatures;
        for (int i = 0; i < signatures.Count; i++)
        {
            var signature = signatures[i];
            // A signature lasts until the next one; the last one lasts to the end of the chart.
            uint stop = i + 1 < signatures.Count ? signatures[i + 1].tick : lastTick + 1;
            // One beat is a 1/denominator note, with a quarter note taking resolution ticks.
            float beatTicks = chart.resolution * 4f / signature.Denominator;
            for (int beat = 0; ; beat++)
            {
                float tick = signature.tick + beat * beatTicks;
                if (tick >= stop || tick > lastTick)
                {
                    break;
                }
                Add(chart, times, kinds, tick, beat % System.Math.Max(1u, signature.Numerator) == 0 ? BeatKind.MEASURE : BeatKind.BEAT_STRONG);
                float half = tick + beatTicks / 2f;
                if (half < stop && half <= lastTick)
                {
                    Add(chart, times, kinds, half, BeatKind.BEAT_WEAK);
                }
            }
        }
        BeatTimes = times.ToArray();
        BeatKinds = kinds.ToArray();
    }

    private static void Add(Chart chart, List<double> times, List<BeatKind> kinds, float tick, BeatKind kind)
    {
        times.Add(chart.GetTimeAtTick((uint)tick));
        kinds.Add(kind);
    }
}
