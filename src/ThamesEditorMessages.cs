public abstract class MessageBase : TickEvent
{
    /// <summary>
    /// Not set by any constructor here; stays null until assigned elsewhere.
    /// </summary>
    public TrackParser messagePartner;

    public MessageBase(uint ofType) : base(ofType)
    {
    }

}

public class ValueMessage : MessageBase
{
    public int Value;
    public string Text;

    public ValueMessage(int value, string text, uint editType) : base(editType)
    {
        this.Value = value;
        this.Text = text;
    }
}

public class StatusMessage : MessageBase
{
    public uint Code;
    public bool IsReady;
    public ushort Channel;

    /// <summary>
    /// Channel is not set here and keeps its default of 0.
    /// </summary>
    public StatusMessage(uint editType, uint code, bool isReady = false) : base(editType)
    {
        this.Code = code;
        this.IsReady = isReady;
    }
}

/// <summary>
/// Derives from TickEvent directly, so it has no messagePartner field.
/// </summary>
public class TextMessage : TickEvent
{
    public string Content;

    public TextMessage(string content, uint editType) : base(editType)
    {
        this.Content = content;
    }
}

public class KeyedMessage : MessageBase
{
    public uint Key;

    public KeyedMessage(uint editType, uint key) : base(editType)
    {
        this.Key = key;
    }
}

/// <summary>
/// Derives from TickEvent directly, so it has no messagePartner field.
/// </summary>
public class LyricPhrase : TickEvent
{
    public string Lyric;
    public LyricPhrase.PhraseKind Kind;

    public LyricPhrase(LyricPhrase.PhraseKind kind, uint editType, string lyric) : base(editType)
    {
        this.Lyric = lyric;
        this.Kind = kind;
    }

    /// <summary>
    /// Explicit values; keep them stable if they are stored or sent as numbers.
    /// </summary>
    public enum PhraseKind
    {
        PhraseStart = 0,
        PhraseEnd = 1,
        LyricText = 2,
    }
}
