// Stand-in for the maker's core library: tracked child collections of object model nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.Transactions;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Ordered children of one kind of a node, unique by id. Adding, removing and moving items sets
    /// their parent, records an undoable step in the context's change tracker and raises the
    /// node's ChildItemsChanged (also on undo/redo). Items must derive from <see cref="MonTrackingObject"/>.
    /// JSON fills it through <see cref="Add"/> (untracked while the node is detached).
    /// </summary>
    /// <example>
    /// <code>
    /// public class MonTagGroup : MonTextIdObject, IMonHierarchicalNodeInternal&lt;MonTextId, MonTag&gt;
    /// {
    ///     public MonTagGroup(MonTextId id) : base(id) =&gt; Tags = new(this, e =&gt; ChildItemsChanged?.Invoke(this, e));
    ///     public override MonObjectType ObjectType =&gt; MonObjectType.TagGroup;
    ///     public MonChildCollection&lt;MonTextId, MonTag&gt; Tags { get; }
    ///     public event EventHandler&lt;IMonCollectionChangedArgs&lt;MonTag&gt;&gt; ChildItemsChanged;
    ///     MonChildCollection&lt;MonTextId, MonTag&gt; IMonHierarchicalNodeInternal&lt;MonTextId, MonTag&gt;.Collection =&gt; Tags;
    /// }
    /// </code>
    /// </example>
    public class MonChildCollection<TId, T> : ICollection<T>, IReadOnlyList<T>, IMonIdLookup
        where TId : MonIdBase
        where T : IMonUniqueObject<TId>
    {
        private readonly List<T> _items = new();
        private readonly MonTrackingObject _owner;
        private readonly Action<IMonCollectionChangedArgs<T>> _raiseChanged;

        /// <param name="owner">The node that holds the items (their parent).</param>
        /// <param name="raiseChildItemsChanged">Raises the owner's ChildItemsChanged event (optional).</param>
        public MonChildCollection(MonTrackingObject owner, Action<IMonCollectionChangedArgs<T>> raiseChildItemsChanged = null)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _raiseChanged = raiseChildItemsChanged;
            owner.RegisterChildCollection(this);
        }

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public bool IsReadOnly => false;

        public int IndexOf(T item) => _items.IndexOf(item);

        public bool Contains(T item) => _items.Contains(item);

        public bool ContainsId(TId id) => _items.Any(x => x.ID == id);

        bool IMonIdLookup.ContainsId(MonIdBase id) => _items.Any(x => x.ID == id);

        /// <summary>
        /// The item with that id, or default when there is none.
        /// </summary>
        public T GetItemById(TId id) => _items.FirstOrDefault(x => x.ID == id);

        /// <summary>
        /// A copy of <paramref name="count"/> items from <paramref name="index"/>.
        /// </summary>
        public IList<T> GetSpan(int index, int count) => _items.GetRange(index, count);

        /// <summary>
        /// Appends detached copies of the objects at <paramref name="paths"/> (found in the owner's context),
        /// named by <paramref name="newIds"/> in the same order, as one undo step; returns them.
        /// </summary>
        public IList<T> AddCopies(IList<TId> newIds, IList<MonStrongPath> paths) =>
            AddCopies(newIds, paths.Select(path => MonPathUtils.FindIdenticalObject(path, _owner.Context) is T item
                ? item
                : throw new InvalidOperationException($"The object '{path}' no longer exists.")).ToList());

        /// <summary>
        /// Appends detached copies of <paramref name="sources"/>, named by <paramref name="newIds"/> in the
        /// same order and each given to <paramref name="prepare"/> (optional), as one undo step; returns them.
        /// </summary>
        public IList<T> AddCopies(IList<TId> newIds, IList<T> sources, Action<T> prepare = null)
        {
            if (newIds.Count < sources.Count)
            {
                throw new ArgumentException("One new id is needed per copied item.", nameof(newIds));
            }

            var copies = sources.Select((source, i) =>
            {
                var copy = (T)(object)((MonTrackingObject)(object)source).CloneObject();
                copy.ID = newIds[i];
                prepare?.Invoke(copy);
                return copy;
            }).ToArray();
            InsertRange(_items.Count, copies);
            return copies;
        }

        public void Add(T item) => InsertRange(_items.Count, new[] { item });

        public void Insert(int index, T item) => InsertRange(index, new[] { item });

        /// <summary>
        /// Inserts detached items at <paramref name="index"/> as one undo step.
        /// </summary>
        public void InsertRange(int index, IList<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (index < 0 || index > _items.Count) throw new ArgumentOutOfRangeException(nameof(index));
            if (items.Count == 0) return;
            foreach (var item in items)
            {
                if (item?.ID == null) throw new ArgumentException("An item without id cannot be added.");
                if (ContainsId(item.ID) || items.Count(x => x.ID == item.ID) > 1)
                    throw new ArgumentException($"An item with id '{item.ID}' already exists.");
            }

            var array = items.ToArray();
            var tracker = ActiveTracker;
            InsertCore(index, array, tracker != null ? MonObjectState.Created : MonObjectState.Loaded);
            tracker?.Record(array.Length == 1 ? $"Add '{array[0].ID}'" : $"Add {array.Length} items",
                () => RemoveCore(index, array.Length),
                () => InsertCore(index, array, MonObjectState.Created));
        }

        public bool Remove(T item)
        {
            if (!_items.Contains(item)) return false;
            RemoveItems(new[] { item });
            return true;
        }

        /// <summary>
        /// Removes the given items (those not held here are ignored) as one undo step.
        /// </summary>
        public void RemoveItems(IList<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            var present = items.Where(_items.Contains).Distinct().ToArray();
            if (present.Length == 0) return;
            using (BeginTransaction(present.Length == 1 ? $"Delete '{present[0].ID}'" : $"Delete {present.Length} items"))
            {
                // Removed from the end so the recorded indexes stay valid when undone in reverse.
                foreach (var item in present.OrderByDescending(_items.IndexOf))
                    RemoveSpan(_items.IndexOf(item), 1);
            }
        }

        /// <summary>
        /// Removes <paramref name="count"/> items from <paramref name="index"/> as one undo step.
        /// </summary>
        public void RemoveSpan(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > _items.Count) throw new ArgumentOutOfRangeException(nameof(index));
            if (count == 0) return;
            var removed = _items.GetRange(index, count).ToArray();
            RemoveCore(index, count);
            ActiveTracker?.Record(count == 1 ? $"Delete '{removed[0].ID}'" : $"Delete {count} items",
                () => InsertCore(index, removed, MonObjectState.Created),
                () => RemoveCore(index, count));
        }

        public void RemoveAt(int index) => RemoveSpan(index, 1);

        public void Clear() => RemoveSpan(0, _items.Count);

        /// <summary>
        /// Moves items from their current collections (of the same kind) to the end of this one, as
        /// one undo step; an item this collection holds already stays where it is. Throws if an id is
        /// taken here by another item.
        /// </summary>
        public void MoveItems(IList<T> items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            items = items.Where(x => !_items.Any(y => ReferenceEquals(y, x))).ToList();
            if (items.Count == 0) return;
            // Checked before anything is removed, so a refused move loses no item.
            var taken = items.FirstOrDefault(x => ContainsId(x.ID));
            if (taken != null) throw new ArgumentException($"An item with id '{taken.ID}' already exists.");
            using (BeginTransaction(items.Count == 1 ? $"Move '{items[0].ID}'" : $"Move {items.Count} items"))
            {
                foreach (var item in items)
                {
                    if (((MonTrackingObject)(object)item).OwnerCollection is MonChildCollection<TId, T> source)
                        source.Remove(item);
                }

                InsertRange(_items.Count, items);
            }
        }

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private MonChangeTracker ActiveTracker => _owner.Context?.ChangeTracker is { IsRecording: true } t ? t : null;

        private IDisposable BeginTransaction(string text) =>
            ActiveTracker?.BeginTransaction(text) ?? new NoScope();

        private void InsertCore(int index, T[] items, MonObjectState state)
        {
            foreach (var item in items) ((MonTrackingObject)(object)item).Attach(_owner, this);
            _items.InsertRange(index, items);
            foreach (var item in items) ((MonTrackingObject)(object)item).State.ChangeTo(state);
            _raiseChanged?.Invoke(new MonCollectionChangedArgs<T>(MonCollectionChangedMode.ItemAdded, items, index));
        }

        private void RemoveCore(int index, int count)
        {
            var items = _items.GetRange(index, count).ToArray();
            foreach (var item in items) ((MonTrackingObject)(object)item).State.ChangeTo(MonObjectState.Deleting);
            _items.RemoveRange(index, count);
            foreach (var item in items) ((MonTrackingObject)(object)item).Detach();
            foreach (var item in items) ((MonTrackingObject)(object)item).State.ChangeTo(MonObjectState.Deleted);
            _raiseChanged?.Invoke(new MonCollectionChangedArgs<T>(MonCollectionChangedMode.ItemRemoved, items, index));
        }

        private sealed class NoScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
