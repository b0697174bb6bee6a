using System.Collections.Generic;

namespace StrikeCore
{
    public static class EnumerableRanges
    {
        /// <summary>
        /// Yields list[start..endInclusive], the end clamped to the last element; nothing when
        /// start is past the end.
        /// </summary>
        public static IEnumerable<T> EnumerateRange<T>(IList<T> list, int start, int endInclusive)
        {
            if (endInclusive > list.Count - 1)
            {
                endInclusive = list.Count - 1;
            }
            for (int i = start; i <= endInclusive; i++)
            {
                yield return list[i];
            }
        }
    }
}
