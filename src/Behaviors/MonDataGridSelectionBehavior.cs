/*
 * Keeps a bindable SelectedItems list and a DataGrid's own selection in step, in both directions.
 * Grid selection changes are copied into the list; Add, Remove and Reset notifications from the
 * list are applied to the grid. Two suspend flags stop each side from echoing the other's edits
 * back to it. When the bound list is replaced, the handler moves from the old list to the new one,
 * and the new list's items are first copied into the grid selection. Changing the grid's
 * ItemsSource empties the bound list.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;

namespace Briretec.Mos.Administrator.Behaviors
{
    public class MonDataGridSelectionBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Null turns syncing off. Only a list that implements INotifyCollectionChanged is watched
        /// for edits, but any non-null list still receives the grid's selection changes.
        /// </summary>
        public static readonly StyledProperty<IList?> SelectedItemsProperty
            = AvaloniaProperty.Register<MonDataGridSelectionBehavior, IList?>(nameof(SelectedItems));

        public IList? SelectedItems
        {
            get => GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        static MonDataGridSelectionBehavior()
        {
            // Registered once for every instance. The handler casts the sender back to the
            // behavior so each instance rewires its own lists. The old or new value is null when
            // the property is first set or cleared, and the type checks in OnSelectedItemsChanged
            // skip a null value.
            SelectedItemsProperty.Changed.Subscribe(e =>
                ((MonDataGridSelectionBehavior) e.Sender).OnSelectedItemsChanged(e.OldValue.Value,
                    e.NewValue.Value));
        }

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged += OnPropertyChanged;
                AssociatedObject.SelectionChanged += OnSelectionChanged;
            }

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PropertyChanged -= OnPropertyChanged;
                AssociatedObject.SelectionChanged -= OnSelectionChanged;
            }

            base.OnDetaching();
        }

        private void OnPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
        {
            // A new ItemsSource makes earlier selections stale, so the bound list is emptied. The
            // flag stops the list's resulting notification from clearing the grid selection in
            // turn.
            if (e.Property == DataGrid.ItemsSourceProperty)
            {
                _suspendCollectionChangedHandler = true;
                try
                {
                    SelectedItems?.Clear();
                }
                finally
                {
                    _suspendCollectionChangedHandler = false;
                }
            }
        }

        private void OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // Set while list items are being copied into the grid, so those grid changes are not
            // added back to the list they came from.
            if (_suspendSelectionChangedHandler)
            {
                return;
            }

            try
            {
                // Raised before the bound list is edited, so its CollectionChanged events do not
                // reapply these same items to the grid.
                _suspendCollectionChangedHandler = true;

                // Removals are skipped when the bound list is null or empty, since there is
                // nothing to remove from it.
                if (SelectedItems?.Count > 0)
                {
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                    {
                        foreach (var item in e.RemovedItems)
                        {
                            // Items that expose IsSelected are removed only while that flag reads
                            // true; any other item is removed as is.
                            if (item is IMonCollectionItemViewModelBase viewModelBase)
                            {
                                if (viewModelBase.IsSelected)
                                {
                                    SelectedItems?.Remove(item);
                                }
                            }
                            else
                            {
                                SelectedItems?.Remove(item);
                            }
                        }
                    }
                }

                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    foreach (var item in e.AddedItems)
                    {
                        // An IsSelected item is added only while its flag reads false; any other
                        // item is added as is.
                        if (item is IMonCollectionItemViewModelBase viewModelBase)
                        {
                            if (!viewModelBase.IsSelected)
                            {
                                SelectedItems?.Add(item);
                            }
                        }
                        else
                        {
                            SelectedItems?.Add(item);
                        }
                    }
                }
            }
            finally
            {
                _suspendCollectionChangedHandler = false;
            }
        }

        private void OnSelectedItemsChanged(IList oldList, IList newList)
        {
            // The previous list is detached first, so its later edits no longer reach the grid.
            if (oldList is INotifyCollectionChanged oldIncc)
            {
                oldIncc.CollectionChanged -= SelectedItemsCollectionChanged;
            }

            if (newList is INotifyCollectionChanged newIncc)
            {
                if (AssociatedObject != null)
                {
                    _suspendSelectionChangedHandler = true;
                    try
                    {
                        // The new list's current items are pushed into the grid with the selection
                        // handler suspended, so they are not added again to the same list.
                        foreach (var item in newList)
                        {
                            AssociatedObject.SelectedItems.Add(item);
                        }
                    }
                    finally
                    {
                        _suspendSelectionChangedHandler = false;
                    }
                }

                // Subscribing only after the copy means the copy raises nothing here. Later edits
                // to the list are mirrored through SelectedItemsCollectionChanged.
                newIncc.CollectionChanged += SelectedItemsCollectionChanged;
            }
        }

        private void SelectedItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Set while grid selection is being written into the list; returning here stops those
            // edits from being fed back to the grid.
            if (_suspendCollectionChangedHandler)
            {
                return;
            }

            try
            {
                _suspendSelectionChangedHandler = true;

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        if (e.NewItems != null && e.NewItems.Count > 0)
                        {
                            if (AssociatedObject != null)
                            {
                                foreach (var item in e.NewItems)
                                {
                                    AssociatedObject.SelectedItems.Add(item);
                                }

                                try
                                {
                                    // Scrolls to the last entry in the grid's SelectedItems. Any
                                    // exception from ScrollIntoView is swallowed, so the selection
                                    // sync still completes.
                                    AssociatedObject.ScrollIntoView(
                                        AssociatedObject.SelectedItems[AssociatedObject.SelectedItems.Count - 1],
                                        null);
                                }
                                catch
                                {
                                }
                            }
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        if (e.OldItems != null && e.OldItems.Count > 0)
                        {
                            if (AssociatedObject != null)
                            {
                                foreach (var item in e.OldItems)
                                {
                                    AssociatedObject.SelectedItems.Remove(item);
                                }
                            }
                        }

                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // A Reset empties the grid selection rather than re-reading the list.
                        AssociatedObject?.SelectedItems.Clear();
                        break;
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Move:
                        // Replace and Move edits to the bound list throw NotSupportedException;
                        // only Add, Remove and Reset are mirrored.
                        throw new NotSupportedException();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                _suspendSelectionChangedHandler = false;
            }
        }

        /// <summary>
        /// True while this behavior itself is editing the bound list.
        /// </summary>
        private bool _suspendCollectionChangedHandler;

        /// <summary>
        /// True while this behavior itself is editing the grid's selection.
        /// </summary>
        private bool _suspendSelectionChangedHandler;
    }
}
