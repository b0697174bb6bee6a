/// <summary>
/// Holds shared constants: a default size of 192 and a CRLF line break.
/// </summary>
public static class MiscConstants
{
    public static readonly float DefaultSize = 192.0f;
    public static readonly string LineBreak = "\r\n";
}
