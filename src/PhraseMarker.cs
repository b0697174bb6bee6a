/*
 * Stores a chart phrase's position both as a tick with a tick length and as a float time with a
 * length, plus an index and a note count. EndTime, GetEndTime and ComputeEndTime all give start
 * plus length, read from the same backing fields.
 */
using CHNet.Shared.Serializable;
using System;

public class PhraseMarker : ChartElement
{
    
    public int Index;

    private float time;

    private float length;

    private uint tick;

    public uint TickLength;
    /// <summary>
    /// Always 0, because a phrase marker carries no button data.
    /// </summary>
    public ushort Buttons
    {
        get
        {
            return 0;
        }
    }

    
    public uint Tick
    {
        get
        {
            return this.tick;
        }
        set
        {
            this.tick = value;
        }
    }

    private int noteCount;

    
    public float GetLength()
    {
        return this.length;
    }

    
    public float GetEndTime()
    {
        return this.GetTime() + this.GetLength();
    }

    
    public float Time
    {
        get
        {
            return this.time;
        }
        set
        {
            this.time = value;
        }
    }

    
    /// <summary>
    /// Computed on each read rather than stored, so changing Time or Length moves it: Time 2 and
    /// Length 1.5 give 3.5.
    /// </summary>
    public float EndTime
    {
        get
        {
            return this.Time + this.Length;
        }
    }

    
    public float GetTime()
    {
        return this.time;
    }

    
    public float ComputeEndTime()
    {
        return this.Time + this.Length;
    }

    public int NoteCount
    {
        get
        {
            return this.noteCount;
        }
        set
        {
            this.noteCount = value;
        }
    }
    
    public float Length
    {
        get
        {
            return this.length;
        }
        set
        {
            this.length = value;
        }
    }
}
