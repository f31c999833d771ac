/*
 * Wraps any sequence in a BetterList by copying its elements.
 */
using System.Collections.Generic;

    public static class BetterListHelper {
        public static BetterList<T> ToBetterList<T>(this IEnumerable<T> theList)
        {
            return new BetterList<T>(theList);
        }
    }
