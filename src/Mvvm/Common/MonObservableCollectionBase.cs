/*
 * Implements list behavior and change notifications over storage that subclasses supply through
 * the abstract Core members. InsertItems and RemoveSpan wrap the storage calls and run the
 * per-item initialize or dispose hooks unless SkipItemProcessing is set. They then raise one Add
 * or Remove event per item, or a single Reset once the affected count reaches Threshold. Every
 * event passes through RaiseNotifications; Edit turns it off around a batch and ends with one
 * Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public abstract class MonObservableCollectionBase<T> :
      IList<T>, INotifyCollectionChanged, IList, INotifyPropertyChanged, IDisposable
   {
      public event PropertyChangedEventHandler PropertyChanged;
      public event NotifyCollectionChangedEventHandler CollectionChanged;

      #region Overrides -> IDisposable

      public void Dispose()
      {
         // Runs the dispose hook on each item but leaves the items in place and raises no events.
         this.ForEach(itm => DisposeItemHandler(itm));
      }

      #endregion

      #region Overrides -> IList<T> - IList

      public abstract IEnumerator<T> GetEnumerator();

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      public bool Contains(T item)
      {
         // GetIndexCore must return -1 for an item that is not in the collection; Contains,
         // IndexOf and Remove all rely on that.
         return GetIndexCore(item) != -1;
      }

      public int IndexOf(T item)
      {
         return GetIndexCore(item);
      }

      public void CopyTo(T[] array, int arrayIndex)
      {
         foreach (var v in this) array[arrayIndex++] = v;
      }

      public bool Remove(T item)
      {
         var index = GetIndexCore(item);
         if (index != -1)
         {
            RemoveAt(index);
            return true;
         }

         return false;
      }

      public bool IsReadOnly
      {
         get { return false; }
      }

      public void Insert(int index, T item)
      {
         InsertItems(index, item.ToEnumerable());
      }

      public T this[int index]
      {
         get { return GetItemCore(index); }
         // Items cannot be replaced in place, so the non-generic indexer setter also throws, after
         // its cast.
         set { throw new NotSupportedException(); }
      }

      void ICollection.CopyTo(Array array, int arrayIndex)
      {
         foreach (var v in this) array.SetValue(v, arrayIndex++);
      }

      int IList.Add(object value)
      {
         // The non-generic members cast to T, so a value of another type throws
         // InvalidCastException; only IndexOf answers -1 for it, as TreeView asks each level.
         Add((T) value);
         // The index is looked up after the add, so for a collection whose Add places items by
         // key, this reports where the item actually landed rather than the old Count.
         return IndexOf((T) value);
      }

      bool IList.Contains(object value)
      {
         return Contains((T) value);
      }

      int IList.IndexOf(object value)
      {
         return value is T item ? IndexOf(item) : -1;
      }

      void IList.Insert(int index, object value)
      {
         Insert(index, (T) value);
      }

      void IList.Remove(object value)
      {
         Remove((T) value);
      }

      object IList.this[int index]
      {
         get { return this[index]; }
         set { this[index] = (T) value; }
      }

      object ICollection.SyncRoot
      {
         get { return this; }
      }

      bool IList.IsFixedSize
      {
         get { return false; }
      }

      bool ICollection.IsSynchronized
      {
         get { return false; }
      }

      #endregion

      #region Methods -> OnNotify...

      /// <summary>
      /// While false, OnCollectionChanged and OnPropertyChanged drop their events; only
      /// NotifyReset(true) bypasses this.
      /// </summary>
      protected bool RaiseNotifications { get; set; } = true;

      private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
      {
         if (RaiseNotifications)
            CollectionChanged?.Invoke(this, e);
      }

      private void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if (RaiseNotifications)
            PropertyChanged?.Invoke(this, e);
      }

      #endregion

      #region Methods

      protected virtual void InitializeItemHandler(T item)
      {
      }

      /// <summary>
      /// Number of items an insert or removal must reach to switch from per-item events to a single
      /// Reset.
      /// </summary>
      public int Threshold { get; set; } = 100;

      public bool InsertItems(int index, IEnumerable<T> items)
      {
         if (items == null) throw new ArgumentNullException(nameof(items));
         if (index < 0 || index > Count) throw new ArgumentOutOfRangeException(nameof(index));
         var oldCount = Count;
         InsertItemsCore(index, items);
         // The count comes from the change in Count, not from the sequence, so items is enumerated
         // only by InsertItemsCore.
         var insertedCount = Count - oldCount;
         var additionIsImportant = insertedCount >= Threshold;
         if (insertedCount > 0)
         {
            // Initialize hooks run for every new item before any notification, so listeners see
            // items that are already set up.
            if (!SkipItemProcessing)
               for (var i = 0; i < insertedCount; i++)
                  InitializeItemHandler(GetItemCore(index + i));

            // Example: inserting 3 items at index 5 with Threshold 100 raises, for each of indexes
            // 5, 6 and 7, Count and Item[] changes followed by an Add event; all three items are
            // already in storage when the first event fires. Inserting 150 raises one Reset and
            // returns true.
            if (!additionIsImportant)
            {
               for (var i = 0; i < insertedCount; i++)
               {
                  var curIndex = index + i;
                  var item = GetItemCore(curIndex);

                  OnPropertyChanged(MonObservableCollection.CountPropertyChanged);
                  OnPropertyChanged(MonObservableCollection.IndexerPropertyChanged);
                  OnCollectionChanged(
                     new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                        item,
                        curIndex));
               }
            }
            else
            {
               NotifyReset(false);
            }
         }

         return additionIsImportant;
      }

      protected virtual void DisposeItemHandler(T item)
      {
         (item as IDisposable)?.Dispose();
      }

      public bool RemoveSpan(int index, int count)
      {
         // The span must fit inside the list: a negative index, or an index plus count beyond
         // Count, throws for index; a negative count is caught only by the next check.
         if (index < 0 || Count - index < count) throw new ArgumentOutOfRangeException(nameof(index));
         if (count < 0) throw new ArgumentOutOfRangeException(nameof(count));
         if (count > 0)
         {
            var removingItemIsImportant = count >= Threshold;

            // Dispose hooks run while the items are still stored, so GetItemCore can reach them by
            // position.
            if (!SkipItemProcessing)
               for (var i = index; i < index + count; i++)
                  DisposeItemHandler(GetItemCore(i));

            T[] items = null;

            if (!removingItemIsImportant)
               items = GetItemsView(index, count).ToArray();

            RemoveSpanCore(index, count);

            if (!removingItemIsImportant)
            {
               // Every Remove event reports the same index, since each removal shifts the
               // following items down; removing 3 items at index 4 gives three Remove events at
               // index 4.
               foreach (var item in items)
               {
                  OnPropertyChanged(MonObservableCollection.CountPropertyChanged);
                  OnPropertyChanged(MonObservableCollection.IndexerPropertyChanged);
                  OnCollectionChanged(
                     new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        item,
                        index));
               }
            }
            else
            {
               NotifyReset(false);
            }

            return removingItemIsImportant;
         }

         return false;
      }

      public void RemoveAt(int index)
      {
         RemoveSpan(index, 1);
      }

      public void Clear()
      {
         if (!SkipItemProcessing)
            this.ForEach(itm => DisposeItemHandler(itm));
         ClearCore();

         // Clear always ends with a Reset, even on an empty list, subject to RaiseNotifications.
         OnPropertyChanged(MonObservableCollection.CountPropertyChanged);
         OnPropertyChanged(MonObservableCollection.IndexerPropertyChanged);
         OnCollectionChanged(MonObservableCollection.ResetCollectionChanged);
      }

      /// <summary>
      /// With anyway set, events go straight to the handlers even while RaiseNotifications is
      /// false; Edit uses this for its closing Reset.
      /// </summary>
      public void NotifyReset(bool anyway)
      {
         if (RaiseNotifications)
         {
            OnPropertyChanged(MonObservableCollection.CountPropertyChanged);
            OnPropertyChanged(MonObservableCollection.IndexerPropertyChanged);
            OnCollectionChanged(MonObservableCollection.ResetCollectionChanged);
         }
         else if (anyway)
         {
            PropertyChanged?.Invoke(this, MonObservableCollection.CountPropertyChanged);
            PropertyChanged?.Invoke(this, MonObservableCollection.IndexerPropertyChanged);
            CollectionChanged?.Invoke(this, MonObservableCollection.ResetCollectionChanged);
         }
      }

      public void Edit(Action<MonObservableCollectionBase<T>> action)
      {
         if (action == null) throw new ArgumentNullException(nameof(action));
         // The previous flag is restored rather than set to true, so nested Edit calls keep the
         // outer suppression; an inner call still raises its own Reset through NotifyReset(true).
         // If action throws, no Reset is raised.
         var raiseNotifications = RaiseNotifications;
         RaiseNotifications = false;
         try
         {
            action(this);
            NotifyReset(true);
         }
         finally
         {
            RaiseNotifications = raiseNotifications;
         }
      }

      public bool Edit(Action<MonObservableCollectionBase<T>> action, int actualCount) => Edit(action, actualCount, Threshold);

      public bool Edit(Action<MonObservableCollectionBase<T>> action, int actualCount, int threshold)
      {
         if (action == null) throw new ArgumentNullException(nameof(action));
         // actualCount is the caller's estimate of how many items action will touch. Example with
         // threshold 100: 150 runs action with events suppressed, raises one Reset and returns
         // true; 5 runs it with normal per-item events and returns false.
         if (actualCount >= threshold)
         {
            Edit(action);
            return true;
         }

         action(this);
         return false;
      }

      #endregion

      #region Abstract && Virtual

      /// <summary>
      /// When true, inserts, removals and Clear skip the initialize and dispose hooks; a subclass
      /// sets it to move an item without tearing it down.
      /// </summary>
      protected bool SkipItemProcessing { get; set; }

      protected abstract void InsertItemsCore(int index, IEnumerable<T> items);
      public abstract void Add(T item);
      public abstract void AddItems(IEnumerable<T> items);
      protected abstract void RemoveSpanCore(int index, int count);
      protected abstract IEnumerable<T> GetItemsView(int index, int count);
      protected abstract void ClearCore();
      protected abstract int GetIndexCore(T item);
      protected abstract T GetItemCore(int index);
      public abstract int Count { get; }

      #endregion
   }
}
