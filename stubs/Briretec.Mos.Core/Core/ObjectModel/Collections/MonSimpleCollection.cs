// Stand-in for the maker's core library: plain id-keyed collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Briretec.Mos.Core.ObjectModel.Collections
{
    /// <summary>
    /// Untracked ordered collection of items unique by id (a working list a view model keeps, not
    /// part of the object tree). A duplicate id is refused.
    /// </summary>
    public class MonSimpleCollection<TId, T> : IEnumerable<T>
        where TId : MonIdBase
        where T : IMonUniqueObject<TId>
    {
        private readonly List<T> _items = new();

        public int Count => _items.Count;

        public bool ContainsId(TId id) => _items.Any(x => x.ID == id);

        public T GetItemById(TId id) => _items.FirstOrDefault(x => x.ID == id);

        public void AddItem(T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (ContainsId(item.ID)) throw new ArgumentException($"An item with id '{item.ID}' already exists.");
            _items.Add(item);
        }

        public bool RemoveItem(T item) => _items.Remove(item);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
