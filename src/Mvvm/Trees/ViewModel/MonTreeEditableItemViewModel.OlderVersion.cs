/*
 * Gives an editable tree node its create, rename, cut, copy, paste and delete commands, and wires
 * them into the node's context menu. InitializeCore builds every command. Each handler hands the
 * actual decision to an abstract Resolve method, then applies the result to SourceItems and to the
 * selection in the bound tree. Copy and cut place data in MonPseudoClipboard under a key derived
 * from the clipboard model type, and paste reads it back from there. Dispose coordinates with the
 * delete command through two flags, so that command members are not torn down while the delete
 * that removes this node is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Threading;
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Icons.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Client;
using Briretec.Mos.Core.Runtime.Communication;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// TClipboardModel is the type stored on the pseudo clipboard. Paste turns those entries back
    /// into TItemModel children through the paste resolvers.
    /// </summary>
    public abstract class MonTreeEditableItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TClipboardModel>
        : MonTreeItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel>,
          IMonTreeEditableItemViewModel<TBoundViewModel, TModel>
        where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
    {
        /// <summary>
        /// Key for the bag entry that a cut stores with its data. It holds the node the cut item
        /// came from, so a paste resolver can locate the source parent.
        /// </summary>
        public const string TREE_ITEM_PARENT_KEY = "TreeItemParent";

        /// <summary>
        /// The command fields stay null until InitializeCore runs. The null-conditional calls in
        /// DisposeMembers therefore cover a node disposed before it was initialized.
        /// </summary>
        private ICommand _createTreeItemCommand;
        private ICommand _deleteFromParentCommand;
        private ICommand _copyTreeItemCommand;
        private ICommand _cutTreeItemCommand;
        private ICommand _pasteTreeItemCommand;
        private ICommand _renameTreeItemCommand;
        /// <summary>
        /// Subscription to the delete command's IsExecuting stream. It is disposed in
        /// DisposeMembers together with the commands.
        /// </summary>
        private IDisposable _whenDeleteFromParentSubscriber;
        /// <summary>
        /// True only while DeleteFromParentHandler is awaiting the parent's removal. Dispose reads
        /// it to decide whether member disposal must wait.
        /// </summary>
        private bool _deleteFromParentExecuting;
        /// <summary>
        /// Set by Dispose when it runs during a delete. WhenDeleteFromParentCompleted then performs
        /// the deferred DisposeMembers.
        /// </summary>
        private bool _disposePending;

        #region Resolver Methods

        /// <summary>
        /// Requests resolution of new item from TItemModel type
        /// </summary>
        protected abstract Task<MonResolveNewItemResult<TItemModel>> ResolveCreateTreeItem(object p);

        /// <summary>
        /// Requests resolution of delete from parent for tree item of TChildItemViewModel
        /// </summary>
        protected abstract Task<MonResolveDeleteItemsResult<TChildItemViewModel>> ResolveDeleteTreeItem(TChildItemViewModel treeItem);

        /// <summary>
        /// Requests resolution of copy to client clipboard in type of TClipboardModel from TModel
        /// </summary>
        protected abstract MonResolveCopyDataResult<TClipboardModel> ResolveCopyTreeItems(TModel treeItem);

        /// <summary>
        /// Requests resolution of cut to client clipboard in type of TClipboardModel from TModel
        /// </summary>
        protected abstract MonResolveCopyDataResult<TClipboardModel> ResolveCutTreeItems(TModel treeItem);

        /// <summary>
        /// Requests resolution of paste operation of TClipboardModel to TItemModel
        /// </summary>
        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(IList<TClipboardModel> clipboard, IDictionary<string, object> bag);

        /// <summary>
        /// Requests resolution of paste operation of TClipboardModel to TItemModel
        /// </summary>
        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(IList<TClipboardModel> clipboard, IDictionary<string, object> bag);
        #endregion

        protected MonTreeEditableItemViewModel(TBoundViewModel bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        /// <summary>
        /// Releases the subscription and the commands. The subscription is disposed before
        /// DeleteFromParentCommand, so its completion callback cannot fire for a command that is
        /// already torn down.
        /// </summary>
        protected virtual void DisposeMembers()
        {
            // Dispose
            CreateTreeItemCommand?.DisposeCommand();
            _whenDeleteFromParentSubscriber?.Dispose();
            DeleteFromParentCommand?.DisposeCommand();
            CopyTreeItemCommand?.DisposeCommand();
            CutTreeItemCommand?.DisposeCommand();
            PasteTreeItemCommand?.DisposeCommand();
            RenameTreeItemCommand?.DisposeCommand();
        }

        #region IDisposable methods

        /// <summary>
        /// Sealed so subclasses extend cleanup through DisposeMembers instead. That keeps the
        /// deferral logic below in one place.
        /// </summary>
        public sealed override void Dispose()
        {
            base.Dispose();

            // Remove from selected items
            if (IsSelected)
            {
                // A disposed node must not stay in the bound tree's SelectedItems, so it is
                // removed there first.
                this.FindBound<IMonTreeViewModelBase>().SelectedItems.Remove(this);
            }

            // Dispose
            _disposePending = _deleteFromParentExecuting;
            // Dispose can arrive while the delete command that removes this node is still running.
            // Disposing that command mid-run is avoided by leaving the work to
            // WhenDeleteFromParentCompleted, which runs once IsExecuting turns false.
            if (!_deleteFromParentExecuting)
            {
                DisposeMembers();
            }
        }
        #endregion

        /// <summary>
        /// Commands are built here rather than in the constructor, after the base has taken the
        /// model. Their can-execute streams observe properties such as IsRoot.
        /// </summary>
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // Setup CreateTreeItemCommand
            CreateTreeItemCommand = ReactiveCommand.CreateFromTask<object>(async p => await CreateTreeItemHandler(p), CreateTreeItemCanExecute());

            // Setup DeleteFromParentCommand
            var deleteFromParentCmd = ReactiveCommand.CreateFromTask(async () => await DeleteFromParentHandler(), DeleteFromParentCanExecute());
            // Skip(1) drops the initial false value that IsExecuting reports on subscribe.
            // Where(false) then leaves one notification per finished run. The finally block in
            // DeleteFromParentHandler has already cleared _deleteFromParentExecuting by that
            // point.
            _whenDeleteFromParentSubscriber = deleteFromParentCmd.IsExecuting.Skip(1).Where(x => x == false).Subscribe(WhenDeleteFromParentCompleted);
            DeleteFromParentCommand = deleteFromParentCmd;

            // Setup CopyTreeItemCommand
            CopyTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await CopyTreeItemHandler(), CopyTreeItemCanExecute());

            // Setup CutTreeItemCommand
            CutTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await CutTreeItemHandler(), CutTreeItemCanExecute());

            // Setup PasteTreeItemCommand
            PasteTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await PasteTreeItemHandler(), PasteTreeItemCanExecute());

            // Setup RenameTreeItemHandler
            RenameTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await RenameTreeItemHandler(), RenameTreeItemCanExecute());
        }

        /// <summary>
        /// Runs once the delete command stops executing. It performs the disposal that Dispose
        /// skipped while _deleteFromParentExecuting was set, if Dispose was called during the run.
        /// </summary>
        private void WhenDeleteFromParentCompleted(bool obj)
        {
            if (_disposePending)
            {
                DisposeMembers();
            }
        }

        /// <summary>
        /// The menu order is New, Rename, Cut, Copy, Paste, Delete. The two entries titled "-"
        /// carry no command and split the list into groups.
        /// </summary>
        protected override void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
            menuItems.Add(new MonMenuItemViewModel { Title = "New", Command = CreateTreeItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "Rename", Command = RenameTreeItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "-" });
            menuItems.Add(new MonMenuItemViewModel { Title = "Cut", Command = CutTreeItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "Copy", Command = CopyTreeItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "Paste", Command = PasteTreeItemCommand });
            menuItems.Add(new MonMenuItemViewModel { Title = "-" });
            menuItems.Add(new MonMenuItemViewModel { Title = "Delete", Command = DeleteFromParentCommand });
        }

        #region CreateTreeItemCommand

        /// <summary>
        /// Asks the resolver for a new child model and does nothing if it cancels. Otherwise it
        /// wraps the model in a child view model and initializes it, in the same way as
        /// CreateInitializedItemViewModel. It then appends the child to SourceItems and expands
        /// this node so the child is visible.
        /// </summary>
        protected virtual async Task CreateTreeItemHandler(object p)
        {
            // Request creation
            MonResolveNewItemResult<TItemModel> creation = await ResolveCreateTreeItem(p);
            if (creation.Cancel)
            {
                return;
            }
            // Insert item sorted
            TChildItemViewModel item = CreateItemViewModel(creation.ResolvedItem);
            item.InitializeUnknown(creation.ResolvedItem);

            SourceItems.Add(item);

            // Select new item
            if (!IsExpanded)
            {
                IsExpanded = true;
            }

            if (SelectAfterInsert)
            {
                // Selection is posted to the UI thread, and the one-millisecond delay yields a
                // turn first. The insertion and expansion are processed before the bound tree is
                // asked to select the new item.
                await Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    await Task.Delay(1);
                    this.FindBound<IMonTreeViewModelBase>().SelectItem(item);
                });
            }
        }

        /// <summary>
        /// Creating a child is always allowed, root included. Subclasses override this to restrict
        /// it.
        /// </summary>
        protected virtual IObservable<bool> CreateTreeItemCanExecute()
        {
            return Observable.Return(true);
        }

        public ICommand CreateTreeItemCommand
        {
            get => _createTreeItemCommand;
            set => this.RaiseAndSetIfChanged(ref _createTreeItemCommand, value);
        }
        #endregion
        #region DeleteFromParentCommand

        /// <summary>
        /// Called on the parent by a child's DeleteFromParentHandler. The resolver may cancel,
        /// leaving SourceItems untouched. The cast throws InvalidCastException for a node that is
        /// not a TChildItemViewModel.
        /// </summary>
        public override async Task RemoveChildItem(bool selectNext, IMonTreeItemViewModelBase item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            TChildItemViewModel treeItem = (TChildItemViewModel)item;
            
            // Request delete item
            MonResolveDeleteItemsResult<TChildItemViewModel> deleteResult = await ResolveDeleteTreeItem(treeItem);
            if (deleteResult.Cancel)
            {
                return;
            }
           
            // Get index of tree item for next selected item logic
            int selectedIndex = -1;
            if (SelectAfterDelete)
            {
                // The index is captured before removal, because the next selection is computed
                // from where the deleted item used to sit.
                selectedIndex = SourceItems.IndexOf(treeItem);
            }
            
            // Remove item
            SourceItems.Remove(treeItem);
            
            // Select next if necessary
            if (selectNext && SelectAfterDelete)
            {
                int itemCount = SourceItems.Count;
                IMonTreeViewModelBase boundTree = this.FindBound<IMonTreeViewModelBase>();
                // When the last child is gone, selection falls back to this parent node itself.
                if (itemCount == 0)
                {
                    // Use parent as next selected item logic
                    boundTree.SelectItem(this);
                }
                else
                {
                    // Use next sibling after deletion logic
                    // Next sibling item will have the same index as the deleted or in case last item is reached the item at previous index
                    int nextSibbling = selectedIndex >= itemCount ? itemCount - 1 : selectedIndex;

                    // Example: with children A, B, C, deleting C (index 2) leaves a count of 2.
                    // Since 2 >= 2, index 1 is chosen, which is B. Deleting A (index 0) keeps
                    // index 0, now B.
                    TChildItemViewModel selectedTreeItem = SourceItems[nextSibbling];
                    boundTree.SelectItem(selectedTreeItem);
                }
            }
        }

        /// <summary>
        /// The flag brackets the awaited removal so that a Dispose arriving during it is deferred.
        /// The finally block clears the flag even when the removal throws.
        /// </summary>
        protected virtual async Task DeleteFromParentHandler()
        {
            try
            {
                _deleteFromParentExecuting = true;
                await Parent.RemoveChildItem(true, this);
            }
            finally
            {
                _deleteFromParentExecuting = false;
            }
        }

        /// <summary>
        /// The root has no parent to remove it from, so delete is enabled only for non-root nodes.
        /// </summary>
        protected virtual IObservable<bool> DeleteFromParentCanExecute()
        {
            return this.WhenAnyValue(item => item.IsRoot, isRoot => !isRoot);
        }

        public ICommand DeleteFromParentCommand
        {
            get => _deleteFromParentCommand;

            set => this.RaiseAndSetIfChanged(ref _deleteFromParentCommand, value);
        }
        #endregion

        #region Clipboard methods

        /// <summary>
        /// Subclasses may add further entries but should keep the base call. For a cut, the base
        /// records the source parent under TREE_ITEM_PARENT_KEY, and Dictionary.Add throws if that
        /// key is added twice.
        /// </summary>
        protected virtual void FillClipboardBag(MonClipboardOperation operation, IDictionary<string, object> bag)
        {
            if (operation == MonClipboardOperation.Cut)
            {
                bag.Add(TREE_ITEM_PARENT_KEY, Parent);
            }
        }

        /// <summary>
        /// Builds a fresh bag per operation. The bag travels with the clipboard data to the paste
        /// resolvers.
        /// </summary>
        protected IDictionary<string, object> GetClipboardBag(MonClipboardOperation operation)
        {
            var dic = new Dictionary<string, object>();
            FillClipboardBag(operation, dic);
            return dic;
        }

        /// <summary>
        /// The clipboard slot is keyed by the clipboard model's type name. Paste only finds data
        /// written by nodes that share the same TClipboardModel and the same key override.
        /// </summary>
        protected virtual string ClipboardKey => MonReflectionUtils.GetFriendlyTypeName(typeof(TClipboardModel));

        /// <summary>
        /// Callback used when cut data is replaced on the clipboard. It restores full opacity on
        /// this node and, through TraversalAction, its descendants, undoing the dimming applied by
        /// a cut.
        /// </summary>
        protected virtual void ResetClipboardData(MonPseudoClipboardReplaceDataArgs args)
        {
            this.TraversalAction(x => x.Opacity = 1);
        }

        /// <summary>
        /// Shared body of copy and cut. Any failure, including the unknown-operation
        /// ArgumentException, is caught and shown in an error message box instead of faulting the
        /// command.
        /// </summary>
        private async Task CopyOrCutUtil(MonClipboardOperation operation)
        {
            try
            {
                MonResolveCopyDataResult<TClipboardModel> res;
                switch (operation)
                {
                    case MonClipboardOperation.Copy:
                        res = ResolveCopyTreeItems(Model);
                        break;
                    case MonClipboardOperation.Cut:
                        res = ResolveCutTreeItems(Model);
                        break;
                    default:
                        throw new ArgumentException(operation.ToString());
                }

                // A cancelled resolution leaves the clipboard and the node's appearance unchanged.
                if (!res.Cancel)
                {
                    // Set data on client clipboard
                    IDictionary<string, object> bag = GetClipboardBag(operation);
                    MonClipboardData<TClipboardModel> data = new MonClipboardData<TClipboardModel>(res.ResolvedItems, operation, bag);
                    // Only a cut registers ResetClipboardData. A copy leaves nothing to undo when
                    // its data is replaced, so it passes null.
                    Action<MonPseudoClipboardReplaceDataArgs> replace = operation == MonClipboardOperation.Copy ? null : ResetClipboardData;
                    MonPseudoClipboard.SetData(ClipboardKey, data, replace);
                    
                    if (operation == MonClipboardOperation.Cut)
                    {
                        // Dims this subtree to 0.7 opacity to mark it as cut, until
                        // ResetClipboardData restores it.
                        this.TraversalAction(x =>  x.Opacity = 0.7);
                    }
                }
            }
            catch (Exception e)
            {
                await MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonTreeItemViewModel_Failed_to_copy_data_to_clipboard, e.Message), "Briretec Server Administrator",
                    MonMessageBoxButton.OK, MonMessageBoxImage.Error).Handle(MonInteractions.ShowMessageBox);
            }
        }
        #endregion

        #region CopyTreeItemCommand

        /// <summary>
        /// Copy acts on this node's Model, not on the bound tree's selection.
        /// </summary>
        protected virtual async Task CopyTreeItemHandler()
        {
            await CopyOrCutUtil(MonClipboardOperation.Copy);
        }

        /// <summary>
        /// Same non-root rule as delete, so the root itself cannot be copied.
        /// </summary>
        protected virtual IObservable<bool> CopyTreeItemCanExecute()
        {
            return this.WhenAnyValue(item => item.IsRoot, isRoot => !isRoot);
        }

        public ICommand CopyTreeItemCommand
        {
            get => _copyTreeItemCommand;
            set => this.RaiseAndSetIfChanged(ref _copyTreeItemCommand, value);
        }
        #endregion

        #region CutTreeItemCommand

        /// <summary>
        /// Cut takes the same path as copy, with the extra bag entry and dimming applied for
        /// MonClipboardOperation.Cut.
        /// </summary>
        protected virtual async Task CutTreeItemHandler()
        {
            await CopyOrCutUtil(MonClipboardOperation.Cut);
        }

        /// <summary>
        /// Same non-root rule as delete and copy.
        /// </summary>
        protected virtual IObservable<bool> CutTreeItemCanExecute()
        {
            return this.WhenAnyValue(item => item.IsRoot, isRoot => !isRoot);
        }

        public ICommand CutTreeItemCommand
        {
            get => _cutTreeItemCommand;
            private set => this.RaiseAndSetIfChanged(ref _cutTreeItemCommand, value);
        }
        #endregion

        #region PasteTreeItemCommand

        /// <summary>
        /// Reads the clipboard entry under ClipboardKey and dispatches to the copy or cut resolver
        /// according to the stored operation. It adds the resolved items as children and expands
        /// this node. Errors, including a failed cast of the stored data, end in an error message
        /// box.
        /// </summary>
        protected virtual async Task PasteTreeItemHandler()
        {
            try
            {
                // Get client data for paste operation
                if (!MonPseudoClipboard.TryGetData(ClipboardKey, out object clipObj))
                {
                    // Can only occure on race condition
                    return;
                }

                // The cast relies on every entry under ClipboardKey having been written by
                // CopyOrCutUtil with the same TClipboardModel.
                var clipboardData = (MonClipboardData<TClipboardModel>)clipObj;
                MonResolvePasteItemsResult<TItemModel> pasteResult;
                switch (clipboardData.Operation)
                {
                    case MonClipboardOperation.Copy:
                        pasteResult = await ResolvePasteAfterCopy(clipboardData.Data, clipboardData.Bag);
                        break;
                    case MonClipboardOperation.Cut:
                        pasteResult = await ResolvePasteAfterCut(clipboardData.Data, clipboardData.Bag);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Update view model
                if (!pasteResult.Cancel)
                {
                    // Update children
                    List<TChildItemViewModel> newItems = pasteResult.ResolvedItems.Select(itemModel =>
                                   {
                                       TChildItemViewModel item = CreateItemViewModel(itemModel);
                                       item.InitializeUnknown(itemModel);
                                       return item;
                                   }
                               ).ToList();

                    Action<MonExtendedObservableCollection<TChildItemViewModel>> addAction = col =>
                    {
                        foreach (TChildItemViewModel item in newItems)
                        {
                            col.Add(item);
                        }
                    };
                                       
                    // At 20 or more new children the additions go through SourceItems.Edit as a
                    // single batch. Smaller sets are added to the collection directly, one at a
                    // time.
                    if (newItems.Count >= 20)
                    {
                        SourceItems.Edit(addAction);
                    }
                    else
                    {
                        addAction(SourceItems);
                    }
                 
                    // Expansion happens even when the resolved list is empty, as long as the paste
                    // was not cancelled.
                    IsExpanded = true;
                }
                // Clear data from client clipboard of cut operation
                if (clipboardData.Operation == MonClipboardOperation.Cut && pasteResult.ClearClipboardAfterCutCancellation)
                {
                    // Only cut data is cleared, and only when the resolver sets the flag. Copied
                    // data stays available for repeated pastes.
                    MonPseudoClipboard.Clear();
                }
            }
            catch (Exception e)
            {
                await MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonTreeItemViewModel_Failed_to_paste_data_from_clipboard, e.Message), "Briretec Server Administrator",
                    MonMessageBoxButton.OK, MonMessageBoxImage.Error).Handle(MonInteractions.ShowMessageBox);
            }
        }

        /// <summary>
        /// Paste is always enabled, even with an empty clipboard. In that case TryGetData fails and
        /// the handler simply returns.
        /// </summary>
        protected virtual IObservable<bool> PasteTreeItemCanExecute()
        {
            return Observable.Return(true);
        }

        public ICommand PasteTreeItemCommand
        {
            get => _pasteTreeItemCommand;
            private set => this.RaiseAndSetIfChanged(ref _pasteTreeItemCommand, value);
        }
        #endregion

        #region RenameTreeItemHandler
        
        /// <summary>
        /// Shows a single-line input box prefilled with the current id. Only an OK result writes
        /// the new id through SetNewItemId and reselects this node. Other results leave the model
        /// unchanged.
        /// </summary>
        protected async Task RenameTreeItemHandler()
        {
            try
            {
                // Request new name for item
                MonMessageBoxViewModel mb = MonMessageBoxViewModel.InputText(Resources.Text_MonTreeItemViewModel_Please_enter_a_new_item_name, "Briretec Server Administrator",
                    MonMessageBoxImage.None, MonMessageBoxInputMode.SingleLine, GetCurrentItemId(Model));

                MonMessageBoxResult mbResult = await mb.Handle(MonInteractions.ShowMessageBox);
                if (mbResult == MonMessageBoxResult.OK)
                {
                    SetNewItemId(Model, mb.Input);
                    this.FindBound<IMonTreeViewModelBase>().SelectItem(this);
                }
            }
            catch (Exception e)
            {
                await MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonTreeItemViewModel_Failed_to_rename_item, e.Message), "Briretec Server Administrator",
                    MonMessageBoxButton.OK, MonMessageBoxImage.Error).Handle(MonInteractions.ShowMessageBox);
            }
        }
        /// <summary>
        /// Supplies the text shown in the rename dialog's input field.
        /// </summary>
        protected abstract string GetCurrentItemId(TModel model);

        /// <summary>
        /// Receives the dialog text unchanged, empty input included. Any validation or rejection is
        /// up to the implementation, and an exception thrown here reaches the rename error message
        /// box.
        /// </summary>
        protected abstract void SetNewItemId(TModel model, string newName);

        /// <summary>
        /// The root cannot be renamed, matching the other non-root rules.
        /// </summary>
        protected virtual IObservable<bool> RenameTreeItemCanExecute()
        {
            return this.WhenAnyValue(vm => vm.IsRoot, isRoot => !isRoot);
        }

        public ICommand RenameTreeItemCommand
        {
            get => _renameTreeItemCommand;
            private set => this.RaiseAndSetIfChanged(ref _renameTreeItemCommand, value);
        }
        #endregion
        #region Private Helper Methods
        
        /// <summary>
        /// Creates a child view model and initializes it from its model in one step. This is the
        /// same pair of calls used inline by create and paste.
        /// </summary>
        private TChildItemViewModel CreateInitializedItemViewModel(TItemModel itemModel)
        {
            TChildItemViewModel chViewModel = CreateItemViewModel(itemModel);
            chViewModel.InitializeUnknown(itemModel);
            return chViewModel;
        }
        #endregion
    }
}
