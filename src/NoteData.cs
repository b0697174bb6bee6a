/*
 * Chart element with settable start time, length, flags and source index. Buttons is fixed rather
 * than stored.
 */
using CHNet.Shared.Serializable;

public class NoteData : ChartElement
{
    public const ushort NoteFlagBit = 32768;

    private float startTime;

    private float length;

    private uint flags;

    private int sourceIndex;

    public float Time
    {
        get => startTime;
        set => startTime = value;
    }

    public float Length
    {
        get => length;
        set => length = value;
    }

    public uint Flags
    {
        get => flags;
        set => flags = value;
    }

    /// <summary>
    /// Always returns 32768, the same value as NoteFlagBit and the top bit of a ushort.
    /// </summary>
    public ushort Buttons => 32768;

    public int SourceIndex
    {
        get => sourceIndex;
        set => sourceIndex = value;
    }
}
