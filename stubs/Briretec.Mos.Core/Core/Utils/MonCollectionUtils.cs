// Stand-in for the maker's core library: collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Collection helpers (extension methods).
    /// </summary>
    public static class MonCollectionUtils
    {
        /// <summary>
        /// Inserts <paramref name="item"/> before the first element that sorts after it, so a sorted list stays
        /// sorted and equal elements keep their order of insertion; the scan is linear, so it is safe on a list that
        /// is not sorted. A null comparer appends the item.
        /// </summary>
        public static void AddSortedSafety<T>(IList<T> list, T item, IComparer<T> comparer)
        {
            int index = list.Count;
            if (comparer != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (comparer.Compare(list[i], item) > 0)
                    {
                        index = i;
                        break;
                    }
                }
            }
            list.Insert(index, item);
        }

        /// <summary>
        /// Sorts <paramref name="list"/> in place by <paramref name="comparer"/> (stable: equal elements keep their
        /// order), writing back only the places that change.
        /// </summary>
        public static void Sort<T>(IList<T> list, IComparer<T> comparer)
        {
            var sorted = list.OrderBy(x => x, comparer).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(list[i], sorted[i]))
                    list[i] = sorted[i];
            }
        }

        /// <summary>
        /// True when the sequence has no element.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

        /// <summary>
        /// The element at <paramref name="index"/>, or null when the index is outside the list.
        /// </summary>
        public static T GetOrNull<T>(this IList<T> list, int index) where T : class =>
            list != null && index >= 0 && index < list.Count ? list[index] : null;

        /// <summary>
        /// All elements but the last <paramref name="count"/> ones.
        /// </summary>
        public static IEnumerable<T> SkipLastN<T>(this IEnumerable<T> source, int count) => Enumerable.SkipLast(source, count);

        /// <summary>
        /// A sequence of the one item.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// Removes each of <paramref name="items"/> once (the first equal element); items not in the collection are ignored.
        /// </summary>
        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                collection.Remove(item);
        }

        /// <summary>
        /// True when the indexes of the items (from <paramref name="getIndex"/>, in any order) are distinct and make
        /// one unbroken run, e.g. 3..9; <paramref name="range"/> is then that run (StartIndex 3, Count 7).
        /// </summary>
        public static bool IsConsecutiveIndexes<T>(this IEnumerable<T> items, Func<T, int> getIndex, out (int StartIndex, int Count) range)
        {
            var indexes = items.Select(getIndex).OrderBy(x => x).ToArray();
            range = default;
            if (indexes.Length == 0)
                return false;
            for (int i = 1; i < indexes.Length; i++)
            {
                if (indexes[i] != indexes[i - 1] + 1)
                    return false;
            }
            range = (indexes[0], indexes.Length);
            return true;
        }
    }
}
