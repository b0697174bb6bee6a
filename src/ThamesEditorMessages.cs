/// <summary>
/// Defines tick-stamped event records for a track. TrackEvent adds a reference to a TrackParser
/// partner, and the mix, drum roll and drum fill events extend it. Chart text and lyric phrases
/// build on TickEvent alone. Each constructor passes its tick to TickEvent and stores its own
/// fields.
/// </summary>
public abstract class TrackEvent : TickEvent
{
    /// <summary>
    /// No constructor here sets this, so it stays null until it is assigned from outside.
    /// </summary>
    public TrackParser messagePartner;

    public TrackEvent(uint tick) : base(tick)
    {
    }

}

public class MixEvent : TrackEvent
{
    public int Value;
    public string Text;

    public MixEvent(int value, string text, uint tick) : base(tick)
    {
        this.Value = value;
        this.Text = text;
    }
}

public class DrumRollPhrase : TrackEvent
{
    public uint Length;
    public bool IsDouble;
    /// <summary>
    /// The constructor does not set this, so it stays 0 unless it is assigned afterwards.
    /// </summary>
    public ushort Channel;

    public DrumRollPhrase(uint tick, uint length, bool isDouble = false) : base(tick)
    {
        this.Length = length;
        this.IsDouble = isDouble;
    }
}

/// <summary>
/// Derives from TickEvent directly, so it has no messagePartner field.
/// </summary>
public class ChartTextEvent : TickEvent
{
    public string Content;

    public ChartTextEvent(string content, uint tick) : base(tick)
    {
        this.Content = content;
    }
}

public class DrumFillPhrase : TrackEvent
{
    public uint Length;

    public DrumFillPhrase(uint tick, uint length) : base(tick)
    {
        this.Length = length;
    }
}

/// <summary>
/// Derives from TickEvent directly, so it has no messagePartner field.
/// </summary>
public class LyricPhrase : TickEvent
{
    public string Lyric;
    public LyricPhrase.PhraseKind Kind;

    public LyricPhrase(LyricPhrase.PhraseKind kind, uint tick, string lyric) : base(tick)
    {
        this.Lyric = lyric;
        this.Kind = kind;
    }

    public enum PhraseKind
    {
        PhraseStart = 0,
        PhraseEnd = 1,
        LyricText = 2,
    }
}
