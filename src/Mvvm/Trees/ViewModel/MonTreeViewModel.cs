/*
 * Base tree view model that owns the root items and a selection list that drives CurrentItem. The
 * constructor subscribes to SelectedItems changes on the main-thread scheduler, so CurrentItem
 * follows the selection. InitializeCore builds the roots through InitializeRootItems and expands
 * the first one. Populate clears the selection and then repopulates the tree through
 * TraversalAction on each root. Search is delegated to every root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using MoreLinq;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonTreeViewModel<TRootItemViewModel, TModel> : MonViewModelBase<TModel>, IMonTreeViewModel<TModel>
        where TRootItemViewModel : IMonTreeItemViewModelBase
    {
        #region Fields

        private readonly IDisposable _selectionChangedObservable;
        private IMonTreeItemViewModelBase _currentItem;
        private MonOrderedObservableCollection<TRootItemViewModel> _items;
        private readonly ObservableCollection<IMonTreeItemViewModelBase> _selectedItems;

        #endregion

        #region Methods

        protected MonTreeViewModel()
        {
            _selectedItems = new ObservableCollection<IMonTreeItemViewModelBase>();
            // ObserveOn moves the CurrentItem update onto the UI thread, after the collection
            // change has finished.
            _selectionChangedObservable = _selectedItems.ObserveCollectionChanges().ObserveOn(ReactiveUI.RxApp.MainThreadScheduler).Subscribe(SelectedItemsChanged);
        }

        protected abstract IList<TRootItemViewModel> InitializeRootItems(TModel model);

        public override void Dispose()
        {
            base.Dispose();
            _selectionChangedObservable?.Dispose();
            _items?.Dispose();
        }

        /// <inheritdoc />
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            IList<TRootItemViewModel> result = InitializeRootItems(model);

            // When the result is null or empty, no root is expanded; Items still wraps the result.
            if (result != null && result.Count > 0)
            {
                TRootItemViewModel firstItem = result.First();
                firstItem.IsExpanded = true;
            }
            Items = new MonOrderedObservableCollection<TRootItemViewModel>(result);
        }

        public virtual void Search()
        {
            Items.ForEach(x => x.Search());
        }

        /// <summary>
        /// Maps a collection change to the new current item. Add uses its first new item, or null
        /// if there are none; Remove and Reset give null; Replace and Move throw
        /// NotSupportedException; any other action throws ArgumentOutOfRangeException. Example:
        /// SelectItem(a) raises Reset from Clear and then Add [a], so CurrentItem ends as a.
        /// </summary>
        private static void SelectionItemsChangedUtil(NotifyCollectionChangedEventArgs e, Action<IMonTreeItemViewModelBase> updateProperty)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null && e.NewItems.Count > 0)
                    {
                        updateProperty((IMonTreeItemViewModelBase)e.NewItems[0]);
                    }
                    else
                    {
                        updateProperty(null);
                    }

                    break;
                // Any removal sets CurrentItem to null, even if other items are still selected.
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    updateProperty(null);
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SelectedItemsChanged(EventPattern<NotifyCollectionChangedEventArgs> e)
        {
            SelectionItemsChangedUtil(e.EventArgs, x =>
            {
                CurrentItem = x;
            });
        }

        public void Populate()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException($"ViewModel never been initialize");
            }

            // Clearing the selection first means CurrentItem becomes null rather than pointing at
            // a replaced node.
            SelectedItems?.Clear();

            // Populate is passed to each root's TraversalAction.
            foreach (TRootItemViewModel rootItem in Items)
            {
                ((IMonTreeItemViewModelBase)rootItem).TraversalAction(x =>
                {
                    x.Populate();
                });
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Explicit interface view exposing the roots as the base item type.
        /// </summary>
        IEnumerable<IMonTreeItemViewModelBase> IMonTreeViewModelBase.Items => _items.Cast<IMonTreeItemViewModelBase>();

        public MonOrderedObservableCollection<TRootItemViewModel> Items
        {
            get => _items;
            private set => this.RaiseAndSetIfChanged(ref _items, value);
        }

        public ObservableCollection<IMonTreeItemViewModelBase> SelectedItems => _selectedItems;

        /// <summary>
        /// Replaces the whole selection with a single item, or empties it when item is null;
        /// CurrentItem then follows through the subscription.
        /// </summary>
        public void SelectItem(IMonTreeItemViewModelBase item)
        {
            _selectedItems.Clear();
            if (item != null)
            {
                _selectedItems.Add(item);
            }
        }

        /// <summary>
        /// Private setter: only selection changes update this property.
        /// </summary>
        public IMonTreeItemViewModelBase CurrentItem
        {
            get => _currentItem;
            private set => this.RaiseAndSetIfChanged(ref _currentItem, value);
        }

        #endregion
    }
}
