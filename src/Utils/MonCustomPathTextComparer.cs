/*
 * Base comparer that orders elements by a string each subclass extracts, using ordinal comparison.
 * Null strings compare equal to each other and sort before any non-null string.
 */
using System.Collections;
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Utils
{
    public abstract class MonCustomPathTextComparer<T> : IComparer<T>, IComparer
    {
        protected abstract string ExtractComparable(T element);

        public int Compare(T x, T y)
        {
            string cx = ExtractComparable(x);
            string cy = ExtractComparable(y);

            if (cx == null && cy == null)
                return 0;
            if (cx == null)
                return -1;
            if (cy == null)
                return 1;

            return string.Compare(cx,
                                  cy,
                                  System.StringComparison.Ordinal);
        }

        public int Compare(object x, object y)
        {
            // Both arguments are cast to T, so objects of another type throw InvalidCastException.
            return Compare((T)x, (T)y);
        }
    }
}
