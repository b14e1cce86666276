/*
 * Keeps items in the order they were inserted, storing them in a MonSimpleIndexCollection that is
 * given this collection as its owner. Storage operations forward to that internal list, while
 * position lookup asks the item itself through its index info for this owner. Add and AddItems
 * append at Count through the base InsertItems, so the usual per-item or Reset notifications
 * apply.
 */
using System.Collections;
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel.Collections;
using System.Linq;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonOrderedObservableCollection<T> :
      MonObservableCollectionBase<T> where T : IMonIndexInfoProvider
   {
      private readonly MonSimpleIndexCollection<T> _internal;

      #region Constructors

      public MonOrderedObservableCollection()
      {
         _internal = new MonSimpleIndexCollection<T>(this);
      }

      public MonOrderedObservableCollection(IEnumerable<T> items)
      {
         _internal = new MonSimpleIndexCollection<T>(this);
         // Items go through InsertItems, so their initialize hooks run even here; no listener can
         // be attached yet.
         InsertItems(0, items);
      }

      #endregion

      #region Overrides

      protected override void InsertItemsCore(int index, IEnumerable<T> items)
      {
         _internal.InsertSpan(index, items);
      }

      protected override void RemoveSpanCore(int index, int count)
      {
         _internal.RemoveSpan(index, count);
      }

      protected override void ClearCore()
      {
         _internal.Clear();
      }

      protected override int GetIndexCore(T item)
      {
         // The item reports its own position for this owner, which is why T must implement
         // IMonIndexInfoProvider.
         return item.Index.Get(this);
      }

      protected override T GetItemCore(int index)
      {
         return _internal.GetItemByIndex(index);
      }

      protected override IEnumerable<T> GetItemsView(int index, int count)
      {
         return _internal.Skip(index).Take(count);
      }

      #endregion

      #region Add/Get/etc...

      public override IEnumerator<T> GetEnumerator()
      {
         return _internal.GetEnumerator();
      }

      public override void Add(T item)
      {
         AddItems(item.ToEnumerable());
      }

      public override void AddItems(IEnumerable<T> items)
      {
         InsertItems(Count, items);
      }

      public override int Count => _internal.Count;

      #endregion
   }
}
