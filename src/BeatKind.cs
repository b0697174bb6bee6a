/// <summary>Kind of a line of the beat grid: a bar start, a beat, or the half-way point of a beat.</summary>
public enum BeatKind
{
    MEASURE,
    BEAT_STRONG,
    BEAT_WEAK
}
