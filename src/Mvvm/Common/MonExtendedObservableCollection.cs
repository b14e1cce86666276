/*
 * Extends an observable collection so that removed or cleared items are disposed, and bulk changes
 * made inside Edit raise one Reset instead of per-item events. When a comparer is supplied, items
 * exposing a sorting-evaluation event are subscribed on Add and unsubscribed on removal, clearing
 * or Dispose, and each such event re-sorts the whole collection inside Edit. RaiseNotifications is
 * the shared switch both notification overrides check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    // .Net doesn't correctly support binding range calls - so ListBox Item's binding all break - we need to manually indicate an collection was reset after a range action
    public class MonExtendedObservableCollection<T> : ObservableCollection<T>, IDisposable
    {
        /// <summary>
        /// Null when built with the parameterless constructor; Add still goes through the helper
        /// then, but no item is subscribed for re-sorting.
        /// </summary>
        private readonly IComparer<T> _comparer; 
        /// <summary>
        /// False suppresses every CollectionChanged and PropertyChanged event, including those
        /// raised by base operations.
        /// </summary>
        protected bool RaiseNotifications { get; set; } = true;

        public MonExtendedObservableCollection()
        {            
        }

        public MonExtendedObservableCollection(IEnumerable<T> items, IComparer<T> comparer)
        {
            // Assigned before the loop so each Add below already sees the comparer and subscribes
            // sortable items.
            _comparer = comparer;
            foreach (var i in items)
            {
                Add(i);
            }
        }

        public void Dispose()
        {
            // Items are disposed and unsubscribed here but stay in the list.
            foreach (var i in Items)
            {
                (i as IDisposable)?.Dispose();

                if (_comparer != null)
                {
                    if (i is IMonSortEvaluatorViewModel mon)
                    {
                        mon.EvaluateSorting -= OnEvaluateSorting;
                    }
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (RaiseNotifications)
            {
                base.OnCollectionChanged(e);   
            }
        }
        
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (RaiseNotifications)
            {
                base.OnPropertyChanged(e);   
            }
        }

        protected override void ClearItems()
        {
            foreach (var i in Items)
            {
                (i as IDisposable)?.Dispose();

                if (_comparer != null)
                {
                    if (i is IMonSortEvaluatorViewModel mon)
                    {
                        mon.EvaluateSorting -= OnEvaluateSorting;
                    }
                }
            }
            
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            var t = Items[index];
            (t as IDisposable)?.Dispose();
            if (_comparer != null)
            {
                if (t is IMonSortEvaluatorViewModel mon)
                {
                    mon.EvaluateSorting -= OnEvaluateSorting;
                }
            }
            base.RemoveItem(index);
        }

        /// <summary>
        /// Hides rather than overrides the base Add, so a call through an ObservableCollection or
        /// IList reference goes straight to the base insertion, skipping the sorting helper and the
        /// subscription.
        /// </summary>
        public new void Add(T item)
        {
            MonCollectionUtils.AddSortedSafety(this, item, _comparer);
            if (_comparer != null)
            {
                if (item is IMonSortEvaluatorViewModel mon)
                {
                    mon.EvaluateSorting += OnEvaluateSorting;
                }
            }
        }

        private void OnEvaluateSorting(object sender, EventArgs e)
        {
            // Runs the re-sort inside Edit so its moves raise no individual events, only one Reset
            // afterwards.
            Edit(col => MonCollectionUtils.Sort(col, _comparer));
        }

        public void NotifyReset()
        {
            // Forces notifications on for these three events even when called from inside Edit,
            // then restores the previous setting.
            var temp = RaiseNotifications;
            try
            {
                RaiseNotifications = true;
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));    
            }
            finally
            {
                RaiseNotifications = temp;
            }
            
        }

        public void Edit(Action<MonExtendedObservableCollection<T>> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var temp = RaiseNotifications;
            RaiseNotifications = false; // Don't act on all this everytime the collection is updated to support data updates
            try
            {
                action(this);
                // Nested Edit calls each raise their own Reset, because NotifyReset bypasses the
                // suppression set above.
                NotifyReset();                
            }
            finally
            {
                RaiseNotifications = temp;
            }
        }
    }
}
