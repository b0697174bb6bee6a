/// <summary>
/// Text of a chart that cannot be split into its parts. It is a kind of ParseException, so a
/// track name that cannot be read is caught where parse errors of a track name are.
/// </summary>
public class LexException : ParseException
{
    public LexException() : base(null)
    {
    }

    public LexException(string message) : base(message)
    {
    }
}
