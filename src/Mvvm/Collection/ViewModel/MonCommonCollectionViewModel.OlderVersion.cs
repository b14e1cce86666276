/*
 * Keeps a list of item view models built from a model and offers create, delete, copy, cut and
 * paste commands, a context menu and search over that list. InitializeCore builds SourceItems from
 * GetItems, creates the SelectedItems collection, wires the commands and then fills the menu with
 * them. Each command handler asks an abstract Resolve method whether and what to do, then adds or
 * removes items in SourceItems and moves the selection. Copy and cut put a MonClipboardData into
 * MonPseudoClipboard under the clipboard model's type name, and paste reads it back from there.
 * Changes to SelectedItems keep CurrentItem in step.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Avalonia.Threading;
using DynamicData;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Properties;
using MoreLinq;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Model;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    /// <summary>
    /// Base for collection view models. Subclasses supply the items, the item view model factory
    /// and the Resolve decisions, and the base turns those decisions into collection and selection
    /// changes.
    /// </summary>
    public abstract class MonCommonCollectionViewModel<TItemViewModel, TModel, TItemModel, TClipboardModel> : MonViewModelBase<TModel>, IMonCollectionViewModelBase
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase
    {
        private bool _isEditable;
        private ICommand _createItemCommand;
        private ICommand _deleteItemsCommand;
        private ICommand _copyItemsCommand;
        private ICommand _cutItemsCommand;
        private ICommand _pasteItemsCommand;
        /// <summary>
        /// Rebuilt in place by Populate and changed by the command handlers; its setter is private,
        /// so the instance set in InitializeCore stays the one bound to.
        /// </summary>
        private MonExtendedObservableCollection<TItemViewModel> _sourceItems;
        /// <summary>
        /// The setter moves the SelectedItemsChanged subscription from the old collection to the
        /// new one, so CurrentItem always follows the collection currently set.
        /// </summary>
        private MonSelectionObservableCollection<TItemViewModel> _selectedItems;
        private MonExtendedObservableCollection<MonMenuItemViewModel> _menuItems;

        protected abstract IEnumerable<TItemModel> GetItems();

        protected abstract TItemViewModel CreateItemViewModel();

        protected abstract bool DefaultIsEditable { get; }

        /// <summary>
        /// A result with Cancel false must carry the model to add; the argument is the command
        /// parameter passed through unchanged.
        /// </summary>
        protected abstract Task<MonResolveNewItemResult<TItemModel>> ResolveCreateNewItem(object p);

        protected abstract Task<MonResolveDeleteItemsResult<TItemViewModel>> ResolveDeleteItems(IList<TItemViewModel> requiredItems);

        protected abstract Task<MonResolveCopyDataResult<TClipboardModel>> ResolveCopyData(IList<TItemViewModel> requiredItems);

        protected abstract Task<MonResolveCopyDataResult<TClipboardModel>> ResolveCutData(IList<TItemViewModel> requiredItems);

        /// <summary>
        /// Receives the clipboard data and the bag filled at copy time; the bag holds at least the
        /// copied view models under SELECTED_ITEMS_KEY.
        /// </summary>
        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(IList<TClipboardModel> clipboard, IDictionary<string, object> bag);

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(IList<TClipboardModel> clipboard, IDictionary<string, object> bag);

        /// <summary>
        /// When null, Search clears the hidden flag on every item instead of filtering.
        /// </summary>
        protected abstract Func<TItemViewModel, bool> CheckSearchCriteriaFunction { get; }

        /// <summary>
        /// A null value counts as enabled; see Search.
        /// </summary>
        protected abstract Func<bool> IsSearchEnabled { get; }

        protected abstract IComparer<TItemViewModel> ItemComparer { get; }

        /// <summary>
        /// Base disposal runs first, then the owned collections and commands; the selection handler
        /// is unhooked last so the disposed view model gets no further CurrentItem updates.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SourceItems?.Dispose();
            MenuItems?.Dispose();
            CreateItemCommand?.DisposeCommand();
            DeleteItemsCommand?.DisposeCommand();
            CopyItemsCommand?.DisposeCommand();
            CutItemsCommand?.DisposeCommand();
            PasteItemsCommand?.DisposeCommand();
            if (SelectedItems != null)
            {
                SelectedItems.CollectionChanged -= SelectedItemsChanged;
            }
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // Set before the commands are built, so their can-execute observables start from the
            // subclass default.
            IsEditable = DefaultIsEditable;

            // prepare source items from model
            List<TItemViewModel> sourceItems = GetItems().Select(itemModel =>
            {
                // Each model becomes a fresh view model; the same create-then-Initialize pattern
                // is used by Populate, create and paste.
                TItemViewModel itemViewModel = CreateItemViewModel();
                itemViewModel.Initialize(itemModel);
                return itemViewModel;
            }).ToList();

            // create source items collection
            SourceItems = new MonExtendedObservableCollection<TItemViewModel>(sourceItems, ItemComparer);

            // create selected items collection
            SelectedItems = new MonSelectionObservableCollection<TItemViewModel>();

            // command create new item
            CreateItemCommand = ReactiveCommand.CreateFromTask<object>(async p =>
            {
                await CreateItemHandler(p);
            }, CreateItemCanExecute());

            // command delete items
            DeleteItemsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await DeleteItemsHandler();
            }, DeleteItemsCanExecute());

            // command copy items
            CopyItemsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await CopyItemsHandler();
            }, CopyItemsCanExecute());

            // command cut items
            CutItemsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await CutItemsHandler();
            }, CutCanItemsExecute());

            // command paste items
            PasteItemsCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await PasteItemsHandler();
            }, PasteItemsCanExecute());

            // Runs after every command exists, because the menu items hold the command references
            // as they are at this point.
            List<MonMenuItemViewModel> menuItems = new List<MonMenuItemViewModel>();
            FillMenuItems(menuItems);
            MenuItems = new MonExtendedObservableCollection<MonMenuItemViewModel>(menuItems);
        }

        /// <summary>
        /// Used both as the key of the selected view models in the clipboard bag and as the
        /// property name raised when SelectedItems changes.
        /// </summary>
        public const string SELECTED_ITEMS_KEY = "SelectedItems";

        /// <summary>
        /// Only Add, Remove and Reset are expected from the selection collection; Replace and Move
        /// throw, so a selection source that raises them breaks here.
        /// </summary>
        protected virtual void SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // For an Add of several items the first one becomes current; an Add without
                    // items sets CurrentItem to null.
                    CurrentItem = e.NewItems != null && e.NewItems.Count > 0 ? (IMonCollectionItemViewModelBase)e.NewItems[0] : null;
                    return;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    CurrentItem = null;
                    return;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Replaces the whole selection with one item or with none when item is null; through
        /// SelectedItemsChanged the Add leaves CurrentItem set to item.
        /// </summary>
        public void SelectItem(TItemViewModel item)
        {
            SelectedItems.Clear();
            if (item != null)
            {
                SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// Reloads items from GetItems after initialization, for example once the model has
        /// changed; calling it before Initialize throws.
        /// </summary>
        public virtual void Populate()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("ViewModel never been initialize");
            }

            // clear all selected items
            SelectedItems?.Clear();

            // prepare source items from model
            List<TItemViewModel> newItems = GetItems().Select(itemModel =>
            {
                TItemViewModel itemViewModel = CreateItemViewModel();
                itemViewModel.Initialize(itemModel);
                return itemViewModel;
            }).ToList();

            // Clear and refill happen inside one Edit call, so the whole reload is a single
            // batched change instead of one change per item.
            SourceItems.Edit(col =>
            {
                col.Clear();
                newItems.ForEach(itm => col.Add(itm));
            });
        }

        /// <summary>
        /// With an empty SourceItems this selects nothing and CurrentItem becomes null.
        /// </summary>
        public void SelectFirstOrNothing() => SelectItem(SourceItems.FirstOrDefault());

        /// <summary>
        /// When true, a newly created item becomes the only selected item.
        /// </summary>
        protected virtual bool SelectAfterInsert => true;

        /// <summary>
        /// When true, deleting moves the selection to the item that now sits where the last deleted
        /// item was.
        /// </summary>
        protected virtual bool SelectAfterDelete => false;

        public bool IsEditable
        {
            get => _isEditable;
            // Changing this re-evaluates the can-execute state of every command, since each one
            // observes IsEditable.
            protected set => this.RaiseAndSetIfChanged(ref _isEditable, value);
        }

        public MonExtendedObservableCollection<TItemViewModel> SourceItems
        {
            get => _sourceItems;
            private set => this.RaiseAndSetIfChanged(ref _sourceItems, value);
        }

        /// <summary>
        /// Collection of selected items from SourceItems collection
        /// </summary>
        public MonSelectionObservableCollection<TItemViewModel> SelectedItems
        {
            get => _selectedItems;
            private set
            {
                if (_selectedItems != null)
                {
                    _selectedItems.CollectionChanged -= SelectedItemsChanged;
                }

                // Raised under SELECTED_ITEMS_KEY, which matches this property's name.
                this.RaiseAndSetIfChanged(ref _selectedItems, value, SELECTED_ITEMS_KEY);

                if (_selectedItems != null)
                {
                    _selectedItems.CollectionChanged += SelectedItemsChanged;
                }
            }
        }

        /// <summary>
        /// Current selected item in SelectedItems collection
        /// </summary>
        public IMonCollectionItemViewModelBase CurrentItem
        {
            get => _currentItem;
            // Set by SelectedItemsChanged; writing it directly does not change SelectedItems.
            set => this.RaiseAndSetIfChanged(ref _currentItem, value);
        }

        private IMonCollectionItemViewModelBase _currentItem;

        protected virtual async Task CreateItemHandler(object p)
        {
            // The subclass decides whether to create and which model to use, for example after
            // asking the user.
            MonResolveNewItemResult<TItemModel> resolveNewItemResult = await ResolveCreateNewItem(p);

            if (resolveNewItemResult.Cancel == false)
            {
                TItemViewModel newItemViewModel = CreateItemViewModel();
                newItemViewModel.Initialize(resolveNewItemResult.ResolvedItem);
                // The item is added once to SourceItems; the position it takes is decided by
                // MonExtendedObservableCollection.
                SourceItems.Add(newItemViewModel);

                if (SelectAfterInsert)
                {
                    SelectItem(newItemViewModel);
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Create needs only IsEditable, not a selection.
        /// </summary>
        protected virtual IObservable<bool> CreateItemCanExecute() =>
                this.WhenAnyValue(
                        vm => vm.IsEditable,
                        (editable) => editable);

        public ICommand CreateItemCommand
        {
            get => _createItemCommand;
            set => this.RaiseAndSetIfChanged(ref _createItemCommand, value);
        }

        protected virtual async Task DeleteItemsHandler()
        {
            // A snapshot is taken so that later selection changes, including those made by
            // removing items, do not alter the list that is passed on and matched against.
            List<TItemViewModel> selectedItemsCopy = SelectedItems.ToList();

            MonResolveDeleteItemsResult<TItemViewModel> resolveDeleteItemsResult = await ResolveDeleteItems(selectedItemsCopy);

            if (resolveDeleteItemsResult.Cancel == false)
            {
                // if all items resolved to delete - just clear source items
                if (resolveDeleteItemsResult.ResolvedItems.Count == SourceItems.Count)
                {
                    // Only the counts are compared, so when as many items are resolved as exist
                    // the whole list is cleared in one step and no item is selected afterwards.
                    SourceItems.Clear();
                }
                else
                {
                    var deletedItemsViewModel = new List<TItemViewModel>();
                    int previousIndex = -1;

                    foreach (TItemViewModel resolvedItem in resolveDeleteItemsResult.ResolvedItems)
                    {
                        // Each resolved item is looked up by reference in the snapshot; First
                        // throws if a resolved item is not one of the selected ones.
                        deletedItemsViewModel.Add(selectedItemsCopy.First(item => item == resolvedItem));
                    }

                    // calculate max index of deleting elements
                    deletedItemsViewModel.ForEach(x =>
                    {
                        // previousIndex is the largest original index among the deleted items, for
                        // example 5 when items at 2 and 5 are removed from eight; it stays -1 when
                        // SelectAfterDelete is false.
                        if (SelectAfterDelete) { previousIndex = Math.Max(previousIndex, SourceItems.IndexOf(x)); }
                    });

                    Action<MonExtendedObservableCollection<TItemViewModel>> deleteAllResolvedItems = col =>
                    {
                        deletedItemsViewModel.ForEach(x => SourceItems.Remove(x));
                    };

                    // Twenty or more removals are batched in one Edit call; fewer are removed one
                    // at a time with the same result.
                    if (deletedItemsViewModel.Count >= 20)
                    {
                        // if possible, the extension method is best used during single delete operation of as many collection items as possible
                        SourceItems.Edit(deleteAllResolvedItems);
                    }
                    else
                    {
                        // code below semantically identical with "SourceItems.Edit(deleteAllResolvedItems)" above
                        deleteAllResolvedItems.Invoke(SourceItems);
                    }

                    // select new item at previous index
                    if (SelectAfterDelete && previousIndex != -1)
                    {
                        // Stopping on an empty list avoids indexing into SourceItems.
                        int itemCount = SourceItems.Count;
                        if (itemCount == 0)
                        {
                            return;
                        }

                        // The index is clamped to the last item: deleting items 6 and 7 of eight
                        // gives previousIndex 7, six remain, so index 5 is selected; deleting 2
                        // and 5 of eight selects index 5, the item that was at 7.
                        int lastValidIndex = previousIndex >= itemCount ? itemCount - 1 : previousIndex;
                        TItemViewModel newItem = SourceItems[lastValidIndex];
                        SelectItem(newItem);
                    }
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Delete, copy and cut each need edit mode and at least one selected item.
        /// </summary>
        protected virtual IObservable<bool> DeleteItemsCanExecute() =>
                this.WhenAnyValue(
                        vm => vm.IsEditable,
                        sel => sel.SelectedItems.Count,
                        (editable, count) => editable && count > 0);

        public ICommand DeleteItemsCommand
        {
            get => _deleteItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _deleteItemsCommand, value);
        }

        /// <summary>
        /// Overrides may add entries, but must keep the list of selected view models under
        /// SELECTED_ITEMS_KEY because the cut reset handler casts that entry.
        /// </summary>
        protected virtual void FillClipboardBag(MonClipboardOperation operation, IDictionary<string, object> bag)
        {
            bag.Add(SELECTED_ITEMS_KEY, SelectedItems.ToList());
        }

        /// <summary>
        /// Gives each copy or cut its own new bag, so entries from an earlier clipboard operation
        /// are not shared.
        /// </summary>
        protected IDictionary<string, object> GetClipboardBag(MonClipboardOperation operation)
        {
            Dictionary<string, object> bag = new Dictionary<string, object>();
            FillClipboardBag(operation, bag);
            return bag;
        }

        /// <summary>
        /// Any failure while resolving or storing the data is shown to the user in a message box
        /// instead of leaving the command's task faulted.
        /// </summary>
        protected virtual async Task CopyItemsHandler()
        {
            try
            {
                // resolve data
                MonResolveCopyDataResult<TClipboardModel> resolveCopyDataResult = await ResolveCopyData(SelectedItems);

                if (resolveCopyDataResult.Cancel == false)
                {
                    // prepare clipboard
                    var clipboard = new MonClipboardData<TClipboardModel>(
                        resolveCopyDataResult.ResolvedItems,
                        MonClipboardOperation.Copy,
                        GetClipboardBag(MonClipboardOperation.Copy));

                    // The slot key is the friendly name of TClipboardModel, so a paste only finds
                    // data copied by a view model with the same clipboard model type.
                    MonPseudoClipboard.SetData(MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardModel)), clipboard);
                }
            }
            catch (Exception e)
            {
                await MonInteractions.ShowMessageBox.Handle(
                    MonMessageBoxViewModel.Show(
                        string.Format(Resources.Error_MonCommonCollectionViewModel_Failed_to_copy_data_to_clipboard, e.Message),
                        "Briretec Server Administrator",
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Error));
            }
        }

        protected virtual IObservable<bool> CopyItemsCanExecute() =>
                this.WhenAnyValue(
                        vm => vm.IsEditable,
                        sel => sel.SelectedItems.Count,
                        (editable, count) => editable && count > 0);

        public ICommand CopyItemsCommand
        {
            get => _copyItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _copyItemsCommand, value);
        }

        /// <summary>
        /// Passed to SetData by a cut; it restores full opacity on the view models stored in the
        /// clipboard's bag, which undoes the dimming made by CutItemsHandler.
        /// </summary>
        private void ResetClipboardDataHandler(MonPseudoClipboardReplaceDataArgs obj)
        {
            // Expects the bag entry under SELECTED_ITEMS_KEY to hold item view models, as
            // FillClipboardBag stores them.
            var selectedItems = (IEnumerable<IMonCollectionItemViewModelBase>)((MonClipboardData<TClipboardModel>)obj.Data).Bag[SELECTED_ITEMS_KEY];
            foreach (IMonCollectionItemViewModelBase itemViewModel in selectedItems)
            {
                itemViewModel.Opacity = 1;
            }
        }

        /// <summary>
        /// Like a copy, except the operation is recorded as Cut, the reset handler is attached and
        /// the cut items are dimmed.
        /// </summary>
        private async Task CutItemsHandler()
        {
            try
            {
                // do copy data to clipboard
                MonResolveCopyDataResult<TClipboardModel> resolveCutDataResult = await ResolveCutData(SelectedItems);

                // if DO NOT cancel copy
                if (resolveCutDataResult.Cancel == false)
                {
                    // prepare clipboard
                    var clipboard = new MonClipboardData<TClipboardModel>(
                        resolveCutDataResult.ResolvedItems,
                        MonClipboardOperation.Cut,
                        GetClipboardBag(MonClipboardOperation.Cut));

                    MonPseudoClipboard.SetData(MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardModel)), clipboard, ResetClipboardDataHandler);

                    // The dimmed items are the current selection, the same list written to the
                    // bag, so the reset handler restores exactly these items.
                    foreach (IMonCollectionItemViewModelBase itemViewModel in SelectedItems)
                    {
                        itemViewModel.Opacity = .7;
                    }
                }
            }
            catch (Exception e)
            {
                await MonInteractions.ShowMessageBox.Handle(
                    MonMessageBoxViewModel.Show(
                        string.Format(Resources.Error_MonCommonCollectionViewModel_Failed_to_copy_data_to_clipboard, e.Message),
                        "Briretec Server Administrator",
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Error));
            }
        }

        /// <summary>
        /// Same rule as copy and delete.
        /// </summary>
        protected virtual IObservable<bool> CutCanItemsExecute() =>
                this.WhenAnyValue(
                        vm => vm.IsEditable,
                        sel => sel.SelectedItems.Count,
                        (editable, count) => editable && count > 0);

        public ICommand CutItemsCommand
        {
            get => _cutItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _cutItemsCommand, value);
        }

        /// <summary>
        /// Does nothing when the clipboard has no data under this clipboard model's type name;
        /// otherwise pastes after the subclass approves, and reports any failure in a message box.
        /// </summary>
        protected virtual async Task PasteItemsHandler()
        {
            try
            {
                if (MonPseudoClipboard.TryGetData(MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardModel)), out object pseudoClipboardData))
                {
                    // The cast relies on the slot holding MonClipboardData of the same
                    // TClipboardModel, which the type-name key normally ensures.
                    var clipboard = (MonClipboardData<TClipboardModel>)pseudoClipboardData;

                    MonResolvePasteItemsResult<TItemModel> resolvePasteItemsResult;
                    // Copy and cut are resolved by different subclass methods, so a paste after a
                    // cut can act on the originals, for example moving them.
                    switch (clipboard.Operation)
                    {
                        case MonClipboardOperation.Copy:
                            resolvePasteItemsResult = await ResolvePasteAfterCopy(clipboard.Data, clipboard.Bag);
                            break;
                        case MonClipboardOperation.Cut:
                            resolvePasteItemsResult = await ResolvePasteAfterCut(clipboard.Data, clipboard.Bag);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    if (resolvePasteItemsResult.Cancel == false)
                    {
                        List<TItemViewModel> newItems = resolvePasteItemsResult.ResolvedItems.Select(itemModel =>
                        {
                            TItemViewModel newItem = CreateItemViewModel();
                            newItem.Initialize(itemModel);
                            return newItem;
                        }).ToList();

                        // Items are added in the order the resolver returned them.
                        Action<MonExtendedObservableCollection<TItemViewModel>> addItems = col =>
                        {
                            foreach (TItemViewModel newItem in newItems)
                            {
                                col.Add(newItem);
                            }
                        };

                        // if (conventionally) collection's adding range is too big
                        if (newItems.Count >= 20)
                        {
                            // if possible, the extension method is best used during a single batch add operation of as many collection items as possible
                            SourceItems.Edit(addItems);
                        }
                        else
                        {
                            // code below semantically identical with "SourceItems.Edit(addItems)" above
                            addItems.Invoke(SourceItems);
                        }

                        // select last pasted item
                        TItemViewModel newltyAddedItem = newItems.Last();
                        // Only the last pasted item ends up selected, even when several were
                        // pasted.
                        SelectItem(newltyAddedItem);
                    }
                    else
                    {
                        // A cancelled paste leaves the clipboard as it is, unless it was a cut and
                        // the resolver asked for clearing.
                        if (clipboard.Operation == MonClipboardOperation.Cut && resolvePasteItemsResult.ClearClipboardAfterCutCancellation)
                        {
                            MonPseudoClipboard.Clear();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                await MonInteractions.ShowMessageBox.Handle(
                    MonMessageBoxViewModel.Show(
                        string.Format(Resources.Error_MonCommonCollectionViewModel_Failed_to_paste_data_from_clipboard, e.Message),
                        "Briretec Server Administrator",
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Error));
            }
        }

        /// <summary>
        /// Paste depends only on IsEditable; whether data is present is checked inside the handler.
        /// </summary>
        protected virtual IObservable<bool> PasteItemsCanExecute() =>
                this.WhenAnyValue(
                        x => x.IsEditable);

        public ICommand PasteItemsCommand
        {
            get => _pasteItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _pasteItemsCommand, value);
        }

        /// <summary>
        /// Sets each item's hidden flag from the search criteria, then raises a reset so views
        /// filter again.
        /// </summary>
        public void Search()
        {
            // Filtering needs criteria and an enabled search; a null IsSearchEnabled counts as
            // enabled.
            if (CheckSearchCriteriaFunction != null && (IsSearchEnabled == null || IsSearchEnabled()))
            {
                // An item is hidden when the criteria return false, so visible items get false and
                // hidden ones true.
                SourceItems.ForEach(itm =>
                    itm.IsHiddenInSearchResult = CheckSearchCriteriaFunction(itm) == false);
            }
            else
            {
                // null marks the item as outside any search.
                SourceItems.ForEach(itm =>
                    itm.IsHiddenInSearchResult = null);
            }

            // The reset is raised on the UI thread; from another thread it is posted and runs
            // later, after Search has returned.
            if (Dispatcher.UIThread.CheckAccess() == false)
            {
                // do refresh to force percolate filter expression including all ancestors
                Dispatcher.UIThread.Post(() => { SourceItems.NotifyReset(); }, DispatcherPriority.Normal);
            }
            else
            {
                // do refresh to force percolate filter expression including all ancestors
                SourceItems.NotifyReset();
            }
        }

        /// <summary>
        /// Builds the default context menu; overrides can add, reorder or drop entries before
        /// MenuItems is created from the list.
        /// </summary>
        protected virtual void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
            menuItems.Add(new MonMenuItemViewModel
            {
                Title = "New",
                Command = CreateItemCommand
            });

            // An entry titled "-" has no command and serves as a separator between the groups.
            menuItems.Add(new MonMenuItemViewModel { Title = "-" });

            menuItems.Add(new MonMenuItemViewModel
            {
                Title = "Cut",
                Command = CutItemsCommand
            });

            menuItems.Add(new MonMenuItemViewModel
            {
                Title = "Copy",
                Command = CopyItemsCommand
            });

            menuItems.Add(new MonMenuItemViewModel
            {
                Title = "Paste",
                Command = PasteItemsCommand
            });

            menuItems.Add(new MonMenuItemViewModel { Title = "-" });

            menuItems.Add(new MonMenuItemViewModel
            {
                Title = "Delete",
                Command = DeleteItemsCommand
            });
        }

        /// <summary>
        /// Created once in InitializeCore from FillMenuItems; its setter is public, so callers can
        /// replace the whole menu.
        /// </summary>
        public MonExtendedObservableCollection<MonMenuItemViewModel> MenuItems
        {
            get => _menuItems;
            set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }
    }
}
