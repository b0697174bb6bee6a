/// <summary>
/// Returns one plus the number of '\n' among text's first length characters, so length 0 yields 1.
/// </summary>
public static class LineCounter
{
    internal static int CountLines(string text, int length)
    {
        int num = 1;
        for (int i = 0; i < length; i++)
        {
            if (text[i] == '\n')
            {
                num++;
            }
        }
        return num;
    }
}
