// Stand-in for the maker's core library: index bookkeeping of ordered collections.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Briretec.Mos.Core.ObjectModel.Collections
{
    /// <summary>
    /// Ordered storage that writes each item's position into the item's <see cref="IMonIndexInfo"/>
    /// under the owner's key, so <c>item.Index.Get(owner)</c> answers in constant time.
    /// </summary>
    public class MonSimpleIndexCollection<T> : IEnumerable<T> where T : IMonIndexInfoProvider
    {
        private readonly List<T> _items = new();
        private readonly object _owner;

        /// <param name="owner">The key under which the items' indexes are stored.</param>
        public MonSimpleIndexCollection(object owner)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public int Count => _items.Count;

        public T GetItemByIndex(int index) => _items[index];

        public void InsertSpan(int index, IEnumerable<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            _items.InsertRange(index, items);
            Renumber(index);
        }

        public void RemoveSpan(int index, int count)
        {
            for (var i = index; i < index + count; i++) _items[i].Index.Remove(_owner);
            _items.RemoveRange(index, count);
            Renumber(index);
        }

        public void Clear()
        {
            foreach (var item in _items) item.Index.Remove(_owner);
            _items.Clear();
        }

        /// <summary>
        /// Binary search over items sorted by <paramref name="extractor"/>: the index of an item
        /// whose key equals <paramref name="value"/>, else the complement of the insertion point.
        /// </summary>
        public int BinarySearchIndexOf<TComparable>(TComparable value, Func<T, TComparable> extractor,
            IComparer<TComparable> comparer)
        {
            int lo = 0, hi = _items.Count - 1;
            while (lo <= hi)
            {
                var mid = lo + (hi - lo) / 2;
                var c = comparer.Compare(extractor(_items[mid]), value);
                if (c == 0) return mid;
                if (c < 0) lo = mid + 1;
                else hi = mid - 1;
            }

            return ~lo;
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Renumber(int from)
        {
            for (var i = from; i < _items.Count; i++) _items[i].Index.Set(_owner, i);
        }
    }
}
