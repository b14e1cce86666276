/*
 * Keeps the selection of a SelectingItemsControl and a bound IList in step in both directions.
 * Changes to the control's selection are copied into SelectedItems, and Add, Remove and Reset
 * notifications from that list are pushed back into the control's SelectedItem. Two suspend flags
 * share the work of breaking the loop: each handler raises one flag while it writes, so the change
 * it causes is not echoed back. Handlers on the control are wired in OnAttached and removed in
 * OnDetaching. The collection handler is moved from the old list to the new one whenever
 * SelectedItems is reassigned.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Xaml.Interactivity;

namespace Briretec.Mos.Administrator.Behaviors  {
    public class MonComboBoxSelectionBehavior : Behavior<SelectingItemsControl> {
        public static readonly StyledProperty<IList> SelectedItemsProperty =
            AvaloniaProperty.Register<MonComboBoxSelectionBehavior, IList>(
                nameof(SelectedItems), null);

        /// <summary>
        /// Set while this behavior writes into SelectedItems, so SelectedItemsCollectionChanged
        /// ignores the notifications it raises.
        /// </summary>
        private bool _suspendCollectionChangedHandler;
        /// <summary>
        /// Set while this behavior writes the control's SelectedItem, so OnSelectionChanged does
        /// not copy that change back into the list.
        /// </summary>
        private bool _suspendSelectionChangedHandler;

        /// <summary>
        /// One subscription for the whole class; Sender identifies the instance whose SelectedItems
        /// changed.
        /// </summary>
        static MonComboBoxSelectionBehavior() {
            SelectedItemsProperty.Changed.Subscribe(e =>
                ((MonComboBoxSelectionBehavior)e.Sender).OnSelectedItemsChanged(
                e.OldValue.Value, e.NewValue.Value));
        }

        protected override void OnAttached() {
            if (AssociatedObject != null) {
                AssociatedObject.PropertyChanged += OnPropertyChanged;
                AssociatedObject.SelectionChanged += OnSelectionChanged;
            }

            base.OnAttached();
        }

        protected override void OnDetaching() {
            if (AssociatedObject != null) {
                AssociatedObject.PropertyChanged -= OnPropertyChanged;
                AssociatedObject.SelectionChanged -= OnSelectionChanged;
            }

            base.OnDetaching();
        }

        /// <summary>
        /// When the property compared against DataGrid.ItemsSourceProperty changes, the bound list
        /// is emptied without the clear being fed back into the control.
        /// </summary>
        private void OnPropertyChanged(object sender, AvaloniaPropertyChangedEventArgs e) {
            if (e.Property == DataGrid.ItemsSourceProperty) {
                _suspendCollectionChangedHandler = true;
                try {
                    SelectedItems?.Clear();
                }
                finally {
                    _suspendCollectionChangedHandler = false;
                }
            }
        }

        /// <summary>
        /// Removals are applied before additions, so an item that is both removed and added ends up
        /// in the list.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (_suspendSelectionChangedHandler) {
                return;
            }

            try {
                _suspendCollectionChangedHandler = true;
                if (e.RemovedItems != null && e.RemovedItems.Count > 0) {
                    foreach (var item in e.RemovedItems) {
                        SelectedItems?.Remove(item);
                    }
                }

                if (e.AddedItems != null && e.AddedItems.Count > 0) {
                    foreach (var item in e.AddedItems) {
                        SelectedItems?.Add(item);
                    }
                }
            }
            finally {
                _suspendCollectionChangedHandler = false;
            }
        }

        /// <summary>
        /// Detaching from the old list stops a replaced collection from driving the control. A list
        /// that does not implement INotifyCollectionChanged is still filled from the control, but
        /// its own changes are not seen.
        /// </summary>
        private void OnSelectedItemsChanged(IList oldList, IList newList) {
            if (oldList is INotifyCollectionChanged oldObserver) {
                oldObserver.CollectionChanged -= SelectedItemsCollectionChanged;
            }

            if (newList is INotifyCollectionChanged newObserver) {
                newObserver.CollectionChanged += SelectedItemsCollectionChanged;
            }
        }

        private void SelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (_suspendCollectionChangedHandler) {
                return;
            }

            try {
                _suspendSelectionChangedHandler = true;
                // Replace and Move throw NotSupportedException, and any other action throws
                // ArgumentOutOfRangeException, after the flag is cleared in finally.
                switch (e.Action) {
                    case NotifyCollectionChangedAction.Add: {
                        // With several items added at once, only the last becomes selected. Adding
                        // [a, b] selects b.
                        if (e.NewItems != null && e.NewItems.Count > 0 && AssociatedObject != null) {
                            AssociatedObject.SelectedItem = e.NewItems[e.NewItems.Count - 1];
                        }

                        break;
                    }

                    case NotifyCollectionChangedAction.Remove: {
                        // Removing any item clears the selection, whether or not it was the
                        // selected one.
                        if (e.OldItems != null && e.OldItems.Count > 0 && AssociatedObject != null) {
                            AssociatedObject.SelectedItem = null;
                        }

                        break;
                    }

                        case NotifyCollectionChangedAction.Reset: {
                        if (AssociatedObject != null) {
                            // After a Reset, the first remaining element is selected when the
                            // sender is a non-empty IList; otherwise the selection is cleared.
                            var list = sender as IList;
                            AssociatedObject.SelectedItem = list != null && list.Count > 0 ? list[0] : null;
                        }

                        break;
                    }

                        case NotifyCollectionChangedAction.Replace: {
                        throw new NotSupportedException();
                    }

                        case NotifyCollectionChangedAction.Move: {
                        throw new NotSupportedException();
                    }

                        default: {
                        throw new ArgumentOutOfRangeException();
                    }
                }
            }
            finally {
                _suspendSelectionChangedHandler = false;
            }
        }

        public IList SelectedItems {
            get => GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }
    }
}
