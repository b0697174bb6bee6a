/*
 * Joins option values into a parenthesised, pipe-separated group, optionally prefixed with ?<name>
 * as in .NET regex named groups. The char and string overloads wrap their value in a one-element
 * array, and every overload ends in AppendTo.
 */
using System.Collections.Generic;
using System.Text;

public static class ChartFormat
{
    public static string BuildGroup(char option, string groupName = null)
    {
        return BuildGroup(new string[1] { option.ToString() }, groupName);
    }

    public static string BuildGroup(string option, string groupName = null)
    {
        return BuildGroup(new string[1] { option }, groupName);
    }

    public static string BuildGroup(IEnumerable<object> options, string groupName = null)
    {
        return AppendTo(new StringBuilder(), options, groupName).ToString();
    }

    public static StringBuilder AppendTo(this StringBuilder builder, IEnumerable<object> options, string groupName = null)
    {
        // A null builder is swapped for a new one, so callers must use the returned builder.
        builder = builder ?? new StringBuilder();
        IEnumerator<object> enumerator = options.GetEnumerator();
        builder.Append('(');
        if (groupName != null)
        {
            builder.Append("?<").Append(groupName).Append('>');
        }

        // Writing the first option before the loop puts pipes only between items: options a and b
        // with name x give (?<x>a|b), and no options give ().
        if (enumerator.MoveNext())
        {
            builder.Append(enumerator.Current.ToString());
        }

        while (enumerator.MoveNext())
        {
            builder.Append('|');
            builder.Append(enumerator.Current.ToString());
        }

        builder.Append(')');
        return builder;
    }
}
