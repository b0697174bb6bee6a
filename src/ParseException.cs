using System;

/// <summary>
/// A chart whose parts are readable but do not make sense together (e.g. events out of order).
/// </summary>
public class ParseException : Exception
{
    public ParseException(string message) : base(message)
    {
    }
}
