using System;
using System.Collections.Generic;

public static class SearchUtils
{
    /// <summary>
    /// Binary search of a list sorted by key: the last element whose key is at or before the
    /// tick, or the default when every key is later.
    /// </summary>
    public static T FindLastAtOrBefore<T, TList>(TList list, uint tick, Func<T, uint> key) where TList : IList<T>
    {
        int count = CountWhile<T>(list, element => key(element) <= tick);
        return count > 0 ? list[count - 1] : default(T);
    }

    /// <summary>
    /// Binary search of a list whose elements first meet the condition and then do not: how many
    /// meet it.
    /// </summary>
    public static int CountWhile<T>(IList<T> list, Func<T, bool> condition)
    {
        int low = 0;
        int high = list.Count;
        while (low < high)
        {
            int middle = (low + high) / 2;
            if (condition(list[middle]))
            {
                low = middle + 1;
            }
            else
            {
                high = middle;
            }
        }
        return low;
    }
}
