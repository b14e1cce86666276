/*
 * Drives a toolbar drop-down button from two observable sources. The boolean model stream sets
 * IsEnabled, and the optional MenuItemsObservable supplies whole menu lists. Each list received is
 * wrapped in a new collection sorted by each entry's AlphanumericId, and the previous collection
 * is disposed before the new one is published through MenuItems. MenuItemsObservable is only read
 * inside InitializeCore, so it has to be assigned before initialization. Dispose releases both
 * subscriptions and the current collection.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    public sealed class MonToolbarDropDownButtonViewModel : MonToolbarButtonViewModelBase<IObservable<bool>>
    {
        private bool _isEnabled;
        private IDisposable _enabledSubscriber;
        private IDisposable _menuItemsSubscriber;
        /// <summary>
        /// Owned by this view model: it is disposed whenever a new list replaces it and again on
        /// Dispose.
        /// </summary>
        private MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> _menuItems;

        /// <summary>
        /// The menu collection is disposed last, after the subscriptions that could replace it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _enabledSubscriber?.Dispose();
            _menuItemsSubscriber?.Dispose();
            _menuItems?.Dispose();
        }

        protected override void InitializeCore(IObservable<bool> model)
        {
            base.InitializeCore(model);

            _enabledSubscriber = model.Subscribe(OnNextEnable);

            // Created before the subscription, so a source that emits synchronously on subscribe
            // replaces (and disposes) this empty collection with its items.
            MenuItems = new MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem>(Comparer<MonWeightedAlphanumericItem>.Default, x => x.AlphanumericId, null);

            // Without a menu source the button keeps the empty collection created above.
            if (MenuItemsObservable != null)
            {
                _menuItemsSubscriber = MenuItemsObservable.Subscribe(OnNextMenuItems);
            }
        }

        private void OnNextMenuItems(ICollection<MonToolbarDropDownMenuItemViewModel> items)
        {
            // Bound views must not keep a reference to the old collection, because it is disposed
            // here before the property change is raised.
            _menuItems?.Dispose();
            MenuItems = new MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem>(Comparer<MonWeightedAlphanumericItem>.Default, x => x.AlphanumericId, items);
        }

        private void OnNextEnable(bool value)
        {
            IsEnabled = value;
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            // Only the model stream changes this value, and a change notification is raised only
            // when the value differs.
            private set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }

        /// <summary>
        /// Setting this after initialization has no effect, because the subscription is made only
        /// once in InitializeCore.
        /// </summary>
        public IObservable<ICollection<MonToolbarDropDownMenuItemViewModel>> MenuItemsObservable
        {
            get;
            set;
        }


        public MonSortedObservableCollection<MonToolbarDropDownMenuItemViewModel, MonWeightedAlphanumericItem> MenuItems
        {
            get => _menuItems;
            private set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }
    }
}
