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
        int low = 0;
        int high = list.Count;
        while (low < high)
        {
            int middle = (low + high) / 2;
            if (key(list[middle]) <= tick)
            {
                low = middle + 1;
            }
            else
            {
                high = middle;
            }
        }
        return low > 0 ? list[low - 1] : default(T);
    }
}
