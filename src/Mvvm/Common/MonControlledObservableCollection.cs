/*
 * Keeps a mirror of another ObservableCollection that outside code cannot edit. It copies the
 * source's items when it is built and whenever the source resets, then replays the source's Add,
 * Remove and Move events by calling the base methods directly. Its own overrides of the edit hooks
 * all throw NotSupportedException, so every change must come from the source. A Replace event from
 * the source also throws. A full copy suppresses per-item notifications and raises one Reset when
 * it is done. Dispose unsubscribes from the source, and the mirror stops following it after that.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.ObjectModel;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonControlledObservableCollection<T> : ObservableCollection<T>, IDisposable  
    {
        private bool _suspendNotification;
        private readonly ObservableCollection<T> _controllingCollection;

        public MonControlledObservableCollection(ObservableCollection<T> controllingCollection)
        {
            _controllingCollection = controllingCollection ?? throw new ArgumentNullException(nameof(controllingCollection));
            PopulateFromSource();
            // The subscription comes after the first copy, so the initial fill does not also
            // receive events for items that were already in the source.
            _controllingCollection.CollectionChanged += ControllingCollectionChanged;
        }

        public void Dispose()
        {
            _controllingCollection.CollectionChanged -= ControllingCollectionChanged;
        }

        private void ControllingCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    if (e.NewItems != null)
                    {
                        foreach (T item in e.NewItems)
                        {
                            // A source that reports no index (-1) has the item appended at the
                            // end.
                            var index = e.NewStartingIndex > -1 ? e.NewStartingIndex : Count;
                            base.InsertItem(index, item);
                        }
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                {
                    if (e.OldItems != null)
                    {
                        foreach (T item in e.OldItems)
                        {
                            // Removal matches by value and removes the first equal item. An item
                            // that is not in the mirror is ignored.
                            var i = IndexOf(item);
                            if (i > -1)
                            {
                                base.RemoveItem(i);
                            }
                        }
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Replace:
                {
                    throw new NotSupportedException();
                }
                case NotifyCollectionChangedAction.Move:
                {
                    // The source's indexes are used as they are, which relies on the mirror
                    // keeping the same order as the source.
                    base.MoveItem(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                }
                case NotifyCollectionChangedAction.Reset:
                {
                    PopulateFromSource();
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // This is skipped while a bulk edit is running, so clearing and refilling raise
            // nothing until RaiseResetNotifications runs.
            if (_suspendNotification)
                return;
            base.OnPropertyChanged(e);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suspendNotification)
                return;
            base.OnCollectionChanged(e);
        }

        protected override void InsertItem(int index, T item)
        {
            throw new NotSupportedException();
        }


        protected override void MoveItem(int oldIndex, int newIndex)
        {
            throw new NotSupportedException();
        }

        protected override void RemoveItem(int index)
        {
            throw new NotSupportedException();
        }

        protected override void SetItem(int index, T item)
        {
            throw new NotSupportedException();
        }

        protected override void ClearItems()
        {
            throw new NotSupportedException();
        }

        private void BulkEdit(Action action)
        {
            try
            {
                // The finally block clears the flag even if the action throws. In that case the
                // reset notifications below are not raised, because the exception propagates
                // first.
                _suspendNotification = true;

	            action();
            }
            finally
            {
                _suspendNotification = false;
            }

            RaiseResetNotifications();
        }

        private void PopulateFromSource()
        {
            BulkEdit(() =>
            {
                // base.ClearItems and base.InsertItem bypass the throwing overrides. Inserting at
                // Count appends each item, so the source's order is kept.
                base.ClearItems();
                _controllingCollection.ForEach(item => base.InsertItem(Count, item));            
            });
        }

        protected void RaiseResetNotifications()
        {
            // "Count" and "Item[]" are the property names that bindings watch on a collection.
            // They are paired with a Reset so that listeners re-read everything after a bulk edit.
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }        
    }
}
