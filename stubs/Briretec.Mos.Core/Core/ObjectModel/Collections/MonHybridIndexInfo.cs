// Stand-in for the maker's core library: index bookkeeping of ordered collections.
using System.Collections.Generic;

namespace Briretec.Mos.Core.ObjectModel.Collections
{
    /// <summary>
    /// <see cref="IMonIndexInfo"/> that keeps the first few collections in a small array (the
    /// usual case: an item sits in one collection) and any further ones in a dictionary.
    /// </summary>
    public class MonHybridIndexInfo : IMonIndexInfo
    {
        private readonly object[] _collections;
        private readonly int[] _indexes;
        private Dictionary<object, int> _more;

        /// <param name="inlineCapacity">How many collections are kept without a dictionary.</param>
        public MonHybridIndexInfo(int inlineCapacity)
        {
            _collections = new object[inlineCapacity];
            _indexes = new int[inlineCapacity];
        }

        public int Get(object collection)
        {
            for (var i = 0; i < _collections.Length; i++)
                if (ReferenceEquals(_collections[i], collection)) return _indexes[i];
            return _more != null && _more.TryGetValue(collection, out var index) ? index : -1;
        }

        public void Set(object collection, int index)
        {
            var free = -1;
            for (var i = 0; i < _collections.Length; i++)
            {
                if (ReferenceEquals(_collections[i], collection))
                {
                    _indexes[i] = index;
                    return;
                }

                if (free < 0 && _collections[i] == null) free = i;
            }

            if (_more != null && _more.ContainsKey(collection) || free < 0)
            {
                (_more ??= new Dictionary<object, int>(ReferenceEqualityComparer.Instance))[collection] = index;
                return;
            }

            _collections[free] = collection;
            _indexes[free] = index;
        }

        public void Remove(object collection)
        {
            for (var i = 0; i < _collections.Length; i++)
                if (ReferenceEquals(_collections[i], collection)) _collections[i] = null;
            _more?.Remove(collection);
        }
    }
}
