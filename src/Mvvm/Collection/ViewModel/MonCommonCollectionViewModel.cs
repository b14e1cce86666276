/*
 * Provides an abstract view-model base that shows a list of item view-models and offers create,
 * delete, copy, cut and paste commands plus search over that list. InitializeCore wraps each model
 * from GetItems in a view-model, builds the source and selection collections, then the commands,
 * then the menu that binds those commands. Derived classes supply the models, item factories and
 * Resolve* steps that decide what each command actually does; this base applies the results to
 * SourceItems and the selection. Copy and cut place data on MonPseudoClipboard under the clipboard
 * item's type name, and paste reads it back from there. Selection changes reach CurrentItem only
 * through a throttled subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Threading;
using MoreLinq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract class MonCommonCollectionViewModel<TItemViewModel, TModel, TItemModel, TClipboardContainer, TClipboardItem> : MonViewModelBase<TModel>
        , IMonCollectionViewModelBase
              where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase, IMonIndexInfoProvider
    {
        private bool _isEditable;
        private ICommand _createItemCommand;
        private ICommand _deleteItemsCommand;
        private ICommand _copyItemsCommand;
        private ICommand _cutItemsCommand;
        private ICommand _pasteItemsCommand;
        /// <summary>
        /// Set by SelectedItemsChanged from the throttled selection notifications, so it can
        /// briefly lag behind SelectedItems.
        /// </summary>
        private IMonCollectionItemViewModelBase _currentItem;
        private MonOrderedObservableCollection<TItemViewModel> _sourceItems;
        private MonSelectionObservableCollection<TItemViewModel> _selectedItems;
        private MonOrderedObservableCollection<MonMenuItemViewModel> _menuItems;
        /// <summary>
        /// Subscription to SelectedItems.CollectionChanged; it is replaced whenever SelectedItems
        /// is assigned and disposed in Dispose.
        /// </summary>
        private IDisposable _selectedItemsChangedSubscriber;

        protected const string CLIPBOARD_SOURCE_CHANGED = "The source sequence of the items has been changed or deleted";

        /// <summary>
        /// Releases the base first, then both owned collections, then the five commands, and
        /// finally the selection subscription so SelectedItemsChanged no longer runs.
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
                _selectedItemsChangedSubscriber?.Dispose();
            }
        }

        /// <summary>
        /// Order matters here: both collections must exist before the commands are built, because
        /// the can-execute observables watch SelectedItems.Count, and the commands must exist
        /// before FillMenuItems, which copies their references into menu entries.
        /// </summary>
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            IsEditable = DefaultIsEditable;

            // Each model becomes its own freshly created and initialized item view-model; Populate
            // and Transform build items the same way.
            TItemViewModel[] sourceItems = GetItems()
                .Select(itemModel =>
                        {
                            TItemViewModel itemViewModel = CreateItemViewModel();
                            itemViewModel.Initialize(itemModel);
                            return itemViewModel;
                        })
                .ToArray();

            SourceItems = new MonOrderedObservableCollection<TItemViewModel>(sourceItems);
            SelectedItems = new MonSelectionObservableCollection<TItemViewModel>();

            CreateItemCommand = ReactiveCommand.CreateFromTask<object>(async p => await CreateItemHandler(p), CreateItemCanExecute());
            DeleteItemsCommand = ReactiveCommand.CreateFromTask(async () => await DeleteItemsHandler(), DeleteItemsCanExecute());

            CopyItemsCommand = ReactiveCommand.CreateFromTask(async () => await CopyItemsHandler(), CopyItemsCanExecute());
            CutItemsCommand = ReactiveCommand.CreateFromTask(async () => await CutItemsHandler(), CutCanItemsExecute());

            PasteItemsCommand = ReactiveCommand.CreateFromTask(async () => await PasteItemsHandler(), PasteItemsCanExecute());

            // Menu entries are gathered in a plain list first so the ordered collection is created
            // once with all of them in place.
            List<MonMenuItemViewModel> tempMenuItems = new List<MonMenuItemViewModel>();

            FillMenuItems(tempMenuItems);

            MenuItems = new MonOrderedObservableCollection<MonMenuItemViewModel>(tempMenuItems);
        }

        /// <summary>
        /// Receives only the last CollectionChanged event of each throttle window. An Add makes its
        /// first new item current, while Remove and Reset clear CurrentItem; Replace and Move
        /// throw, so a selection collection that raised them would end the subscription with an
        /// error.
        /// </summary>
        protected virtual void SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    if (e.NewItems != null &&
                        e.NewItems.Count > 0)
                    {
                        CurrentItem = (IMonCollectionItemViewModelBase)e.NewItems[0];
                    }
                    else
                    {
                        CurrentItem = null;
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    CurrentItem = null;
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Replaces the whole selection with one item, or empties it when item is null. Clear and
        /// Add usually notify inside one throttle window, so only the Add reaches
        /// SelectedItemsChanged and the item becomes CurrentItem.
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
        /// Rebuilds every item view-model from GetItems and throws InvalidOperationException if
        /// InitializeCore has not run yet.
        /// </summary>
        public virtual void Populate()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("ViewModel never been initialize");
            }

            // The selection is emptied first so it holds no view-models that are about to leave
            // SourceItems.
            SelectedItems?.Clear();

            TItemViewModel[] src = GetItems().Select(itemModel =>
                                                     {
                                                         TItemViewModel itemViewModel = CreateItemViewModel();
                                                         itemViewModel.Initialize(itemModel);
                                                         return itemViewModel;
                                                     })
                                             .ToArray();

            // Clear and insert run inside a single Edit call on the collection rather than as two
            // separate public calls.
            SourceItems.Edit(col =>
                             {
                                 col.Clear();
                                 col.InsertItems(0, src);
                             });
        }

        /// <summary>
        /// Selects the first source item, or clears the selection when the list is empty, because
        /// FirstOrDefault then yields null.
        /// </summary>
        public void SelectFirstOrNothing()
        {
            SelectItem(SourceItems.FirstOrDefault());
        }

        /// <summary>
        /// When true, CreateItemHandler selects the newly added item.
        /// </summary>
        protected virtual bool ShouldSelectAfterInsert => true;

        /// <summary>
        /// When true, DeleteItemsHandler posts a reselection even if the deletion did not report
        /// success; the posted code still needs a recorded index.
        /// </summary>
        protected virtual bool ShouldSelectAfterDelete => false;

        #region CreateItem operations

        protected abstract IEnumerable<TItemModel> GetItems();

        protected abstract TItemViewModel CreateItemViewModel();

        protected abstract bool DefaultIsEditable { get; }

        #region Public properties

        public bool IsEditable
        {
            get => _isEditable;
            // The setter is protected; InitializeCore sets it from DefaultIsEditable. Create,
            // delete, copy, cut and paste are all unavailable while it is false.
            protected set => this.RaiseAndSetIfChanged(ref _isEditable, value);
        }

        public MonOrderedObservableCollection<TItemViewModel> SourceItems
        {
            get => _sourceItems;
            private set => this.RaiseAndSetIfChanged(ref _sourceItems, value);
        }

        public MonSelectionObservableCollection<TItemViewModel> SelectedItems
        {
            get => _selectedItems;
            // Assigning a new collection disposes the old subscription and subscribes to the new
            // collection, so there is only one selection subscription at a time.
            private set
            {
                if (_selectedItems != null)
                {
                    _selectedItemsChangedSubscriber?.Dispose();
                }

                this.RaiseAndSetIfChanged(ref _selectedItems, value, nameof(SelectedItems));

                if (_selectedItems != null)
                {
                    // take actions only when selection changed
                    _selectedItemsChangedSubscriber = Observable
                        .FromEventPattern<NotifyCollectionChangedEventArgs>(_selectedItems, nameof(_selectedItems.CollectionChanged))
                        .Throttle(MonAdminConstants.AntiJitterSpan, RxApp.MainThreadScheduler)
                        .Do(x => SelectedItemsChanged(x.Sender, x.EventArgs))
                        .Subscribe();
                }
            }
        }

        public IMonCollectionItemViewModelBase CurrentItem
        {
            get => _currentItem;
            set => this.RaiseAndSetIfChanged(ref _currentItem, value);
        }

        #endregion Public properties

        protected abstract Task<MonResolveNewItemResult<TItemModel>> ResolveCreateNewItem(object p);

        /// <summary>
        /// Asks the derived class for a new model. Unless that is cancelled, it wraps the model in
        /// an item view-model, appends it to SourceItems, and selects it when
        /// ShouldSelectAfterInsert is true.
        /// </summary>
        protected virtual async Task CreateItemHandler(object p)
        {
            MonResolveNewItemResult<TItemModel> ri = await ResolveCreateNewItem(p);

            if (!ri.IsCancel)
            {
                TItemViewModel item = CreateItemViewModel();
                item.Initialize(ri.ResolvedItem);
                SourceItems.Add(item);

                if (ShouldSelectAfterInsert)
                {
                    SelectItem(item);
                }
            }

            await Task.CompletedTask;
        }

        protected virtual IObservable<bool> CreateItemCanExecute()
        {
            return this.WhenAnyValue(vm => vm.IsEditable);
        }

        public ICommand CreateItemCommand
        {
            get => _createItemCommand;
            // Unlike the other command setters, this one is public.
            set => this.RaiseAndSetIfChanged(ref _createItemCommand, value);
        } // do not set it from derived class

        #endregion CreateItem operations

        #region DeleteItems operations

        protected abstract Task<MonResolveDeleteItemsResult<TItemViewModel>> ResolveDeleteItems(
            IList<TItemViewModel> requiredItems);

        /// <summary>
        /// The selection is copied into an array first, so later selection changes cannot alter the
        /// list passed to ResolveDeleteItems.
        /// </summary>
        protected virtual async Task DeleteItemsHandler()
        {
            TItemViewModel[] requiredToProcess = SelectedItems.ToArray();

            MonResolveDeleteItemsResult<TItemViewModel> ri = await ResolveDeleteItems(requiredToProcess);

            // before deleting items we have to notice about it
            if (!ri.IsCancel)
            {
                // Int32.MinValue means that no index was recorded. The posted reselection then
                // does nothing, which happens when the span covers the whole list and it is
                // cleared.
                int startingIndex = Int32.MinValue;

                bool success = false;

                if (ri.IsSpan)
                {
                    // A span as long as the whole list is handled with Clear instead of
                    // RemoveSpan, and success stays false in that case.
                    if (ri.Count == SourceItems.Count)
                    {
                        SourceItems.Clear();
                    }
                    else
                    {
                        startingIndex = ri.Index;
                        success = SourceItems.RemoveSpan(ri.Index, ri.Count);
                    }
                }
                else if (ri.ResolvedItems != null)
                {
                    // Removes each resolved item at the index looked up for it just before its
                    // removal, and keeps the largest of those indexes. If the indexes found are 1
                    // and 2, startingIndex becomes 2.
                    void Delete(MonObservableCollectionBase<TItemViewModel> col)
                    {
                        foreach (TItemViewModel item in ri.ResolvedItems)
                        {
                            int removedSpotIndex = item.Index.Get(SourceItems);
                            col.RemoveAt(removedSpotIndex);

                            startingIndex = Math.Max(startingIndex, removedSpotIndex);
                        }
                    }

                    success = SourceItems.Edit(Delete, ri.ResolvedItems.Count);
                }

                // Selects the item that now sits where the deletion happened, clamped to the end.
                // With 5 items, a span at index 3 with count 2 leaves 3 items; 3 is at least 3, so
                // index 2 is selected.
                if (ShouldSelectAfterDelete || success)
                {
                    // Reselection is posted at Render priority, so it runs after the current
                    // handler has finished with the removal. It is skipped when nothing was
                    // removed by index or when the list is empty.
                    Dispatcher.UIThread.Post(() =>
                       {
                           if (startingIndex != Int32.MinValue)
                           {
                               int count = SourceItems.Count;
                               if (count > 0)
                               {
                                   int validIndex = startingIndex >= count ? count - 1 : startingIndex;

                                   TItemViewModel toSelect = SourceItems[validIndex];

                                   SelectItem(toSelect);
                               }
                           }
                       }, DispatcherPriority.Render);
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Delete, copy and cut share this rule: the list must be editable and at least one item
        /// must be selected.
        /// </summary>
        protected virtual IObservable<bool> DeleteItemsCanExecute()
        {
            return this.WhenAnyValue(vm => vm.IsEditable, sel => sel.SelectedItems.Count,
                                     (editable, count) => editable && count > 0);
        }

        public ICommand DeleteItemsCommand
        {
            get => _deleteItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _deleteItemsCommand, value);
        } // do not set it from derived class

        #endregion DeleteItems operations

        #region CopyItems operations

        protected abstract TClipboardContainer GetClipboardContainer();

        protected abstract Task<MonResolveCopyDataResult<TClipboardItem>> ResolveCopyData(
            IList<TItemViewModel> requiredItems);

        protected abstract Task<MonResolveCopyDataResult<TClipboardItem>> ResolveCutData(
            IList<TItemViewModel> requiredItems);

        /// <summary>
        /// Shared body of copy and cut. Any exception is caught here, the clipboard is cleared when
        /// the error demands it, and the message is shown in an error box, so neither command
        /// faults.
        /// </summary>
        private async Task CopyCutUtils(MonClipboardOperation operation)
        {
            try
            {
                // The current selection is passed to the Resolve step; the cut add-on below takes
                // a separate array snapshot of SelectedItems.
                MonSelectionObservableCollection<TItemViewModel> selectedItems = SelectedItems;

                // source part of "copy" or "cut" operation
                MonResolveCopyDataResult<TClipboardItem> ri;

                switch (operation)
                {
                    case MonClipboardOperation.Copy:
                        ri = await ResolveCopyData(selectedItems);
                        break;
                    case MonClipboardOperation.Cut:
                        ri = await ResolveCutData(selectedItems);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(operation), operation, null);
                }

                // A cancelled resolve leaves the clipboard and item opacity unchanged.
                if (!ri.IsCancel)
                {
                    TClipboardContainer clipboardContainer = GetClipboardContainer();

                    Dictionary<string, object> addons = null;

                    // For a cut, the selected items go along with the clipboard data under
                    // SELECTED_ITEMS_KEY so their opacity can be restored later by
                    // ResetClipboardDataHandler.
                    if (operation == MonClipboardOperation.Cut)
                    {
                        addons = new Dictionary<string, object>
                        {
                            { SELECTED_ITEMS_KEY, SelectedItems.ToArray() } // store selected items
                        };
                    }

                    MonClipboardData<TClipboardContainer, TClipboardItem> data;
                    // A span result describes the data by index, count and Checker; otherwise the
                    // resolved items themselves are stored.
                    if (ri.IsSpan)
                    {
                        data = new MonClipboardData<TClipboardContainer, TClipboardItem>(clipboardContainer, ri.Index,
                                                                                         ri.Count, ri.Checker, operation,
                                                                                         addons);
                    }
                    else
                    {
                        data = new MonClipboardData<TClipboardContainer, TClipboardItem>(clipboardContainer,
                                                                                         ri.ResolvedItems!, operation,
                                                                                         addons);
                    }


                    // Only a cut registers a replace handler. A copy leaves nothing to undo when
                    // other data replaces it.
                    var pseudoClipboardReplaceDataHandler = operation == MonClipboardOperation.Copy
                        ? null
                        : new Action<MonPseudoClipboardReplaceDataArgs>(ResetClipboardDataHandler);

                    // code below can generate an exception in case of error..
                    MonPseudoClipboard.SetData(MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardItem)), data,
                                               pseudoClipboardReplaceDataHandler);

                    // Cut items are dimmed only after SetData returns, so if storing throws, their
                    // opacity stays unchanged.
                    if (operation == MonClipboardOperation.Cut)
                    {
                        // make selected items opacity=0.7
                        foreach (TItemViewModel item in SelectedItems)
                        {
                            item.Opacity = 0.7;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is MonClipboardFatalErrorException fatalError && fatalError.ClearClipboard)
                {
                    MonPseudoClipboard.Clear();
                }

                MonMessageBoxViewModel messageBox = MonMessageBoxViewModel.Show(
                    string.Format(Resources.Error_MonCommonCollectionViewModel_Failed_to_copy_data_to_clipboard, ex.Message),
                    MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error,
                    null, null, null, null, true);

                await MonInteractions.ShowMessageBox.Handle(messageBox);
            }
        }

        protected virtual async Task CopyItemsHandler()
        {
            await CopyCutUtils(MonClipboardOperation.Copy);
        }

        protected virtual IObservable<bool> CopyItemsCanExecute()
        {
            return this.WhenAnyValue(vm => vm.IsEditable, sel => sel.SelectedItems.Count,
                                     (editable, count) => editable && count > 0);
        }

        public ICommand CopyItemsCommand
        {
            get => _copyItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _copyItemsCommand, value);
        } // do not set it from derived class

        // adm must process to reset opacity for earlier cut items
        private void ResetClipboardDataHandler(MonPseudoClipboardReplaceDataArgs obj)
        {
            var data = (MonClipboardData<TClipboardContainer, TClipboardItem>)obj.Data;

            foreach (IMonCollectionItemViewModelBase item in (IEnumerable<IMonCollectionItemViewModelBase>)data.Bag[SELECTED_ITEMS_KEY])
            {
                item.Opacity = 1;
            }
        }

        #endregion CopyItems operations

        #region CutItems operation

        private async Task CutItemsHandler()
        {
            await CopyCutUtils(MonClipboardOperation.Cut);
        }

        protected virtual IObservable<bool> CutCanItemsExecute()
        {
            return this.WhenAnyValue(vm => vm.IsEditable, sel => sel.SelectedItems.Count,
                                     (editable, count) => editable && count > 0);
        }

        public ICommand CutItemsCommand
        {
            get => _cutItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _cutItemsCommand, value);
        } // do not set it from derived class

        #endregion CutItems operation

        #region PasteItems operations

        /// <summary>
        /// Key used both to store and to read back the cut items in the clipboard data.
        /// </summary>
        public const string SELECTED_ITEMS_KEY = "SelectedItems";

        /// <summary>
        /// Wraps one pasted model in a new, initialized item view-model; PasteItemsHandler uses it
        /// as a Select projection.
        /// </summary>
        protected TItemViewModel Transform(TItemModel model)
        {
            TItemViewModel item = CreateItemViewModel();
            item.Initialize(model);
            return item;
        }

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(
            MonClipboardData<TClipboardContainer, TClipboardItem> clipboard);

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(
            MonClipboardData<TClipboardContainer, TClipboardItem> clipboard);

        /// <summary>
        /// Does nothing if the clipboard holds no entry under this item type's name. Otherwise the
        /// resolve step is chosen by the stored operation, pasted items are appended at the end,
        /// and the last item is selected.
        /// </summary>
        protected virtual async Task PasteItemsHandler()
        {
            try
            {
                if (MonPseudoClipboard.TryGetData(MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardItem)), out object data))
                {
                    var cbdata = (MonClipboardData<TClipboardContainer, TClipboardItem>)data;

                    MonResolvePasteItemsResult<TItemModel> ri;

                    switch (cbdata.Operation)
                    {
                        case MonClipboardOperation.Copy:
                            ri = await ResolvePasteAfterCopy(cbdata);
                            break;
                        case MonClipboardOperation.Cut:
                            ri = await ResolvePasteAfterCut(cbdata);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    if (!ri.IsCancel)
                    {
                        TItemViewModel[] pasteItems = ri.ResolvedItems.Select(Transform).ToArray();

                        SourceItems.InsertItems(SourceItems.Count, pasteItems);

                        // A cut can be pasted once: after a successful paste the clipboard is
                        // cleared.
                        if (cbdata.Operation == MonClipboardOperation.Cut)
                        {
                            MonPseudoClipboard.Clear();
                        }

                        // The last item is the final pasted one, unless the resolve step returned
                        // no items, in which case it is simply the list's last item.
                        TItemViewModel last = SourceItems.Last();
                        SelectItem(last);
                    }
                    else if (cbdata.Operation == MonClipboardOperation.Cut && ri.ClearClipboardAfterCutCancellation)
                    {
                        MonPseudoClipboard.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is MonClipboardFatalErrorException fatalError && fatalError.ClearClipboard)
                {
                    MonPseudoClipboard.Clear();
                }

                MonMessageBoxViewModel messageBox = MonMessageBoxViewModel.Show(
                    string.Format(Resources.Error_MonCommonCollectionViewModel_Failed_to_paste_data_from_clipboard, ex.Message),
                    MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error,
                    null, null, null, null, true);

                await MonInteractions.ShowMessageBox.Handle(messageBox);
            }
        }

        /// <summary>
        /// Paste depends only on IsEditable, not on the clipboard contents; an empty clipboard is
        /// handled inside PasteItemsHandler.
        /// </summary>
        protected virtual IObservable<bool> PasteItemsCanExecute()
        {
            return this.WhenAnyValue(x => x.IsEditable);
        }

        public ICommand PasteItemsCommand
        {
            get => _pasteItemsCommand;
            private set => this.RaiseAndSetIfChanged(ref _pasteItemsCommand, value);
        } // do not set it from derived class

        #endregion PasteItems operations

        #region Search

        /// <summary>
        /// Returns true for items that match the search; Search hides every item for which it
        /// returns false.
        /// </summary>
        protected abstract Func<TItemViewModel, bool> CheckSearchCriteriaFunction { get; }

        /// <summary>
        /// A null function counts as enabled; only a non-null function returning false turns search
        /// off.
        /// </summary>
        protected abstract Func<bool> IsSearchEnabled { get; }

        /// <summary>
        /// Marks every item as hidden or shown without removing any, then asks SourceItems to
        /// notify a reset so views refresh. Search is off when the criteria function is null or
        /// IsSearchEnabled returns false, and then the flag is reset to null on every item.
        /// </summary>
        public void Search()
        {
            if (CheckSearchCriteriaFunction == null || IsSearchEnabled != null && !IsSearchEnabled.Invoke())
            {
                SourceItems.ForEach(itm => itm.IsHiddenInSearchResult = null);
            }
            else
            {
                SourceItems.ForEach(itm => itm.IsHiddenInSearchResult = !CheckSearchCriteriaFunction(itm));
            }

            // The reset notification is raised on the UI thread; a call from another thread posts
            // it there instead of raising it directly.
            if (!Dispatcher.UIThread.CheckAccess())
            {
                Dispatcher.UIThread.Post(() => { SourceItems.NotifyReset(false); });
            }
            else
            {
                SourceItems.NotifyReset(false);
            }
        }

        #endregion Search

        #region Menu

        /// <summary>
        /// Builds the default context menu, where entries titled "-" carry no command. Overrides
        /// can add to or replace these entries; the commands already exist when this runs.
        /// </summary>
        protected virtual void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
            menuItems.Add(new MonMenuItemViewModel { Title = "New", Command = CreateItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "-" });
            menuItems.Add(new MonMenuItemViewModel { Title = "Cut", Command = CutItemsCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "Copy", Command = CopyItemsCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "Paste", Command = PasteItemsCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "-" });
            menuItems.Add(new MonMenuItemViewModel { Title = "Delete", Command = DeleteItemsCommand });
        }

        public MonOrderedObservableCollection<MonMenuItemViewModel> MenuItems
        {
            get => _menuItems;
            set => this.RaiseAndSetIfChanged(ref _menuItems, value);
        }

        #endregion Menu
    }
}
