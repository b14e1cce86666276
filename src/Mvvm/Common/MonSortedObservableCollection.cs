/*
 * Keeps items sorted by a key that _extractor takes from each item and _comparer orders. Items
 * enter through AddItems, Add or the constructor, which sort the batch and insert each item at its
 * binary-search position. _insertAllowed is raised only there and while an item is being moved, so
 * the base Insert and InsertItems throw NotSupportedException otherwise. Items that can signal a
 * key change are subscribed when initialized and unsubscribed when disposed, and OnEvaluateSorting
 * moves them to their new slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonSortedObservableCollection<T, TComparable> :
      MonObservableCollectionBase<T> where T : IMonIndexInfoProvider
   {
      private bool _insertAllowed;
      private readonly IComparer<TComparable> _comparer;
      private readonly Func<T, TComparable> _extractor;
      private readonly MonSimpleIndexCollection<T> _internal;

      #region Constructors

      public MonSortedObservableCollection(
         IComparer<TComparable> comparer,
         Func<T, TComparable> extractor,
         ICollection<T> items = null)
      {
         if (comparer == null) throw new ArgumentNullException(nameof(comparer));
         if (extractor == null) throw new ArgumentNullException(nameof(extractor));
         _comparer = comparer;
         _extractor = extractor;
         _internal = new MonSimpleIndexCollection<T>(this);

         // A null items argument leaves the collection empty.
         AddItemsUtils(items);
      }

      #endregion

      #region Overrides

      protected override void InsertItemsCore(int index, IEnumerable<T> items)
      {
         if (!_insertAllowed) throw new NotSupportedException();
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

      protected override void InitializeItemHandler(T item)
      {
         base.InitializeItemHandler(item);

         // Items that can report key changes are wired to OnEvaluateSorting here; the dispose hook
         // below unhooks them after the base hook has disposed the item.
         if (item is IMonSortEvaluatorViewModel<TComparable> evaluatable)
            evaluatable.EvaluateSorting += OnEvaluateSorting;
      }

      protected override void DisposeItemHandler(T item)
      {
         base.DisposeItemHandler(item);

         if (item is IMonSortEvaluatorViewModel<TComparable> evaluatable)
            evaluatable.EvaluateSorting -= OnEvaluateSorting;
      }

      protected override int GetIndexCore(T item)
      {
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
         AddItemsUtils(items);
      }

      public override int Count => _internal.Count;

      #endregion

      #region Methods

      private void AddItemsUtils(IEnumerable<T> items)
      {
         if (items != null)
         {
            try
            {
               _insertAllowed = true;

               // Сортируем сами, т.к. items может быть неупорядоченным -> вставляем парой, которая его мёржит
               var itemsArray = items.OrderBy(x => _extractor(x), _comparer).ToArray();
               if (itemsArray.Length > 0)
               {
                  foreach (var itemToInsert in itemsArray)
                  {
                     var itemToSearch = _extractor(itemToInsert);
                     // Each item goes in at the slot found for its key. A negative result is
                     // the complement of the insertion point; for example, -3 means index 2.
                     var insertedIndex = _internal.BinarySearchIndexOf(itemToSearch, _extractor, _comparer);
                     if (insertedIndex < 0)
                        insertedIndex = ~insertedIndex;
                     // Each item is inserted alone, so a batch never reaches Threshold and raises
                     // Add events item by item; a caller that adds many items can wrap the call in
                     // Edit to get one Reset.
                     InsertItems(insertedIndex, itemToInsert.ToEnumerable());
                  }
               }
            }
            finally
            {
               // The flag is cleared even when the comparer or extractor throws, so outside
               // inserts stay blocked.
               _insertAllowed = false;
            }
         }
      }

      /// <summary>
      /// Handles two calls with the same args. The first finds the item (by its own index, else by
      /// its old key while the list is still sorted) and stores that index in PreviousIndex. The
      /// second moves the item to the slot for its new key.
      /// </summary>
      private void OnEvaluateSorting(object sender, MonEvaluateSortingEventArgs<TComparable> e)
      {
         if (e.IsFirstStage)
         {
            var itemIndex = sender is T senderItem
               ? GetIndexCore(senderItem)
               : _internal.BinarySearchIndexOf(e.PreviousSubject, _extractor, _comparer);
            e.PreviousIndex = itemIndex;
         }
         else
         {
            try
            {
               // SkipItemProcessing keeps RemoveAt from disposing and unhooking the item, and
               // keeps Insert from hooking it again, so the move leaves the item intact.
               SkipItemProcessing = true;
               _insertAllowed = true;

               // The item is fetched before removal, and the search then runs on the list without
               // it, which is still sorted.
               var item = _internal.GetItemByIndex(e.PreviousIndex);
               RemoveAt(e.PreviousIndex);

               // Example: keys A, C, E where C becomes F. The first stage stored index 1, and
               // removal leaves A, E. The search misses with -3, which becomes index 2, giving A,
               // E, F with a Remove event at 1 and an Add event at 2.
               var itemIndex = _internal.BinarySearchIndexOf(e.NextSubject, _extractor, _comparer);

               if (itemIndex < 0)
                  itemIndex = ~itemIndex;
               Insert(itemIndex, item);
            }
            finally
            {
               // Both flags are reset to false rather than restored to their earlier values.
               SkipItemProcessing = false;
               _insertAllowed = false;
            }
         }
      }

      public int FindIndex(TComparable value)
      {
         // Returns -1 when no item has the key; with duplicate keys the index is whichever match
         // the binary search lands on.
         if (value == null) throw new ArgumentNullException(nameof(value));

         var result = _internal.BinarySearchIndexOf(value, _extractor, _comparer);
         if (result < 0)
            return -1;

         return result;
      }

      #endregion
   }
}
