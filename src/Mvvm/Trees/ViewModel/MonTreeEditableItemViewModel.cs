/*
 * Adds create, delete, copy, cut, paste and rename commands to a generic tree node view model.
 * InitializeCore builds each command as a ReactiveCommand, so the commands are null until it runs.
 * Each handler asks an abstract Resolve hook in the derived class for a result or a cancel, then
 * updates SourceItems, expansion and the bound tree's selection. Copy and cut store a
 * MonClipboardData in MonPseudoClipboard under a key derived from TClipboardItem, and paste reads
 * it back under the same key and branches on the stored operation. Deletion goes through the
 * parent's RemoveChildItem, which can dispose this node while its own delete command is still
 * executing, so member disposal is deferred until that command reports completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Threading;
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// TClipboardContainer and TClipboardItem only shape the clipboard payload. Children are built
    /// by CreateItemViewModel and must be both known view models of TItemModel and tree items.
    /// </summary>
    public abstract class MonTreeEditableItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TClipboardContainer, TClipboardItem>
        : MonTreeItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel>, IMonTreeEditableItemViewModel<TBoundViewModel, TModel>
        where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
    {
        #region FIELDS

        private ICommand _createTreeItemCommand;
        private ICommand _deleteFromParentCommand;
        private ICommand _copyTreeItemCommand;
        private ICommand _cutTreeItemCommand;
        private ICommand _pasteTreeItemCommand;
        private ICommand _renameTreeItemCommand;
        /// <summary>
        /// Subscription to the delete command's IsExecuting stream; it is ended in DisposeMembers
        /// together with the commands.
        /// </summary>
        private IDisposable _whenDeleteFromParentSubscriber;
        /// <summary>
        /// True only while DeleteFromParentHandler awaits the parent's removal; Dispose reads it to
        /// decide whether to dispose members now or later.
        /// </summary>
        private bool _deleteFromParentExecuting;
        /// <summary>
        /// Set by Dispose when it arrives during a delete; WhenDeleteFromParentCompleted reads it
        /// once the delete command stops executing.
        /// </summary>
        private bool _disposeMembersPending;

        #endregion

        #region CONSTANTS

        /// <summary>
        /// Bag key under which a cut records the source parent, so paste resolvers can find where
        /// the items came from.
        /// </summary>
        public const string TREE_ITEM_PARENT_KEY = "TreeItemParent";

        #endregion

        #region PROTECTED ABSTRACT METHODS

        /// <summary>
        /// Returns the new child model or a cancel; p is the CreateTreeItemCommand parameter,
        /// passed through unchanged.
        /// </summary>
        protected abstract Task<MonResolveNewItemResult<TItemModel>> ResolveCreateTreeItem(object p);
        /// <summary>
        /// Consulted by RemoveChildItem before anything is removed; a cancel leaves the child and
        /// the selection untouched.
        /// </summary>
        protected abstract Task<MonResolveDeleteItemsResult<TChildItemViewModel>> ResolveDeleteTreeItem(TChildItemViewModel treeItem);
        protected abstract MonResolveCopyDataResult<TClipboardItem> ResolveCopyTreeItems(TModel treeItem);
        protected abstract MonResolveCopyDataResult<TClipboardItem> ResolveCutTreeItems(TModel treeItem);
        protected abstract TClipboardContainer GetClipboardContainer();
        /// <summary>
        /// Chosen by PasteTreeItemHandler when the stored operation is Copy; ResolvePasteAfterCut
        /// is chosen for Cut.
        /// </summary>
        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(MonClipboardData<TClipboardContainer, TClipboardItem> clipboard);
        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(MonClipboardData<TClipboardContainer, TClipboardItem> clipboard);
        /// <summary>
        /// Supplies the text that prefills the rename dialog; SetNewItemId receives the text the
        /// user confirmed.
        /// </summary>
        protected abstract string GetCurrentItemId(TModel model);
        protected abstract void SetNewItemId(TModel model, string newName);

        #endregion

        #region CONSTRUCTORS

        protected MonTreeEditableItemViewModel(TBoundViewModel bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        #endregion

        #region PROTECTED VIRTUAL METHODS

        /// <summary>
        /// Null checks are needed because every command is assigned only in InitializeCore, so a
        /// node disposed before initialization has none. Overrides that add members should still
        /// call this base so the commands and the IsExecuting subscription are released.
        /// </summary>
        protected virtual void DisposeMembers()
        {
            if (CreateTreeItemCommand is not null)
                CreateTreeItemCommand.DisposeCommand();

            _whenDeleteFromParentSubscriber?.Dispose();
            if (DeleteFromParentCommand is not null)
                DeleteFromParentCommand.DisposeCommand();

            if (CopyTreeItemCommand is not null)
                CopyTreeItemCommand.DisposeCommand();

            if (CutTreeItemCommand is not null)
                CutTreeItemCommand.DisposeCommand();

            if (PasteTreeItemCommand is not null)
                PasteTreeItemCommand.DisposeCommand();

            if (RenameTreeItemCommand is not null)
                RenameTreeItemCommand.DisposeCommand();
        }

        #endregion

        #region MONTREEITEMVIEWMODEL

        /// <summary>
        /// Runs the base disposal, drops this node from the bound tree's selection, then either
        /// disposes the members now or marks them for disposal after a running delete finishes.
        /// </summary>
        public sealed override void Dispose()
        {
            base.Dispose();
            if (IsSelected)
                this.FindBound<IMonTreeViewModelBase>().SelectedItems.Remove(this);

            // See comment in DeleteFromParentHandler()
            if (!_deleteFromParentExecuting)
                DisposeMembers();
            else
                _disposeMembersPending = true;
        }

        /// <summary>
        /// Every CanExecute observable is requested once here, so an override of a ...CanExecute
        /// method only takes effect through this call.
        /// </summary>
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            CreateTreeItemCommand = ReactiveCommand.CreateFromTask<object>(async p => await CreateTreeItemHandler(p), CreateTreeItemCanExecute());

            ReactiveCommand<Unit, Unit> deleteFromParentCommand = ReactiveCommand.CreateFromTask(async () => await DeleteFromParentHandler(), DeleteFromParentCanExecute());
            // Skip(1) drops the value IsExecuting reports on subscription, and the filter keeps
            // only the false values. A delete run thus emits false (skipped), true (filtered out),
            // then false, which calls WhenDeleteFromParentCompleted once per finished execution.
            _whenDeleteFromParentSubscriber = deleteFromParentCommand.IsExecuting
                .Skip(1)
                .Where(x => x == false)
                .Subscribe(WhenDeleteFromParentCompleted);
            DeleteFromParentCommand = deleteFromParentCommand;

            CopyTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await CopyTreeItemHandler(), CopyTreeItemCanExecute());

            CutTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await CutTreeItemHandler(), CutTreeItemCanExecute());

            PasteTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await PasteTreeItemHandler(), PasteTreeItemCanExecute());

            RenameTreeItemCommand = ReactiveCommand.CreateFromTask(async () => await RenameTreeItemHandler(), RenameTreeItemCanExecute());
        }

        /// <summary>
        /// obj is always false because of the filter in InitializeCore. After a delete the parent
        /// did not cancel, the pending flag is normally set, because the node was disposed
        /// mid-command; after a cancelled delete the flag stays false and nothing happens.
        /// </summary>
        private void WhenDeleteFromParentCompleted(bool obj)
        {
            if (_disposeMembersPending)
                DisposeMembers();
        }

        /// <summary>
        /// Entries titled "-" carry no command; the rest bind to the commands built in
        /// InitializeCore.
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

        #endregion

        #region CREATE EVENT

        /// <summary>
        /// A cancelled result changes nothing. Otherwise the new model is wrapped in a child view
        /// model, added to SourceItems, and this node is expanded so the child shows.
        /// </summary>
        protected virtual async Task CreateTreeItemHandler(object p)
        {
            MonResolveNewItemResult<TItemModel> result = await ResolveCreateTreeItem(p);

            if (result.IsCancel == false)
            {
                TChildItemViewModel item = CreateItemViewModel(result.ResolvedItem);
                // The child is initialized before it enters SourceItems, so anything observing the
                // collection sees a ready item.
                item.InitializeUnknown(result.ResolvedItem);

                SourceItems.Add(item);

                if (IsExpanded is false)
                    IsExpanded = true;

                if (SelectAfterInsert)
                {
                    // Selection is queued on the UI thread, so it runs after the current work,
                    // including the SourceItems change, has been handled.
                    Dispatcher.UIThread.Post(() =>
                    {
                        this.FindBound<IMonTreeViewModelBase>().SelectItem(item);
                    });
                }
            }

            await Task.CompletedTask;
        }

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

        #region REMOVE EVENT

        /// <summary>
        /// Worked example with children [A, B, C]: removing C (index 2) leaves count 2, and 2 &gt;=
        /// 2 gives nextIndex 1, so B is selected. Removing A (index 0) selects the new index 0,
        /// which is B. Removing the only child leaves count 0, so this parent is selected.
        /// </summary>
        public override async Task RemoveChildItem(bool selectNext, IMonTreeItemViewModelBase item)
        {
            if (item is null)
                throw new ArgumentNullException(nameof(item));

            // Throws InvalidCastException if the item is not this node's child view model type.
            TChildItemViewModel treeItem = (TChildItemViewModel)item;

            MonResolveDeleteItemsResult<TChildItemViewModel> result = await ResolveDeleteTreeItem(treeItem);
            if (result.IsCancel == false)
            {
                // Stays -1 and is never read unless the selection branch below runs.
                int sourceIndex = -1;

                if (selectNext && ShouldSelectAfterDelete)
                    sourceIndex = SourceItems.IndexOf(treeItem);

                SourceItems.Remove(treeItem);

                if (selectNext && ShouldSelectAfterDelete)
                {
                    int count = SourceItems.Count;

                    IMonTreeViewModelBase tree = this.FindBound<IMonTreeViewModelBase>();
                    if (count is 0)
                    {
                        tree.SelectItem(this);
                    }
                    else
                    {
                        int nextIndex = sourceIndex >= count ?  count - 1 : sourceIndex;

                        TChildItemViewModel childItem = SourceItems[nextIndex];
                        tree.SelectItem(childItem);
                    }
                }
            }
        }

        /// <summary>
        /// The parent's RemoveChildItem may dispose this node before this method returns. The flag
        /// makes Dispose defer DisposeMembers, so the command is not disposed while it is still
        /// executing.
        /// </summary>
        protected virtual async Task DeleteFromParentHandler()
        {
            try
            {
                _deleteFromParentExecuting = true;
                await Parent.RemoveChildItem(true, this);
            }
            // Dispose block needs to be moved to WhenDeleteFromParentCompleted() as command execution may be terminated
            //   when return, so WhenAnyValue() in DeleteFromParentCanExecute() will not observe execution is completed
            finally
            {
                _deleteFromParentExecuting = false;
            }
        }

        /// <summary>
        /// The root has no parent to delete from, so deletion stays disabled while IsRoot is true.
        /// </summary>
        protected virtual IObservable<bool> DeleteFromParentCanExecute()
        {
            return this
                .WhenAnyValue(item => item.IsRoot, isRoot => isRoot == false);
        }

        public ICommand DeleteFromParentCommand
        {
            get => _deleteFromParentCommand;
            set => this.RaiseAndSetIfChanged(ref _deleteFromParentCommand, value);
        }

        #endregion

        #region COPY/CUT EVENT

        /// <summary>
        /// A cut records the parent so the source can be identified at paste time; a copy adds
        /// nothing here. Dictionary.Add throws on a duplicate key, so overrides must not reuse
        /// TREE_ITEM_PARENT_KEY.
        /// </summary>
        protected virtual void FillClipboardBag(MonClipboardOperation operation, IDictionary<string, object> bag)
        {
            if ((operation is MonClipboardOperation.Cut))
                bag.Add(TREE_ITEM_PARENT_KEY, Parent);
        }

        protected IDictionary<string, object> GetClipboardBag(MonClipboardOperation operation)
        {
            Dictionary<string, object> bag = new Dictionary<string, object>();
            FillClipboardBag(operation, bag);
            return bag;
        }

        /// <summary>
        /// Copy, cut and paste all use this key, so a node only sees clipboard data stored under
        /// the same key.
        /// </summary>
        protected virtual string ClipboardKey => typeof(TClipboardItem).GetFriendlyTypeName();

        /// <summary>
        /// Restores full opacity over this node and its descendants, undoing the 0.7 dimming
        /// applied when the subtree was cut.
        /// </summary>
        protected virtual void ResetClipboardData(MonPseudoClipboardReplaceDataArgs args)
        {
            this.TraversalAction<IMonTreeItemViewModelBase>(x => x.Opacity = 1);
        }

        /// <summary>
        /// Any failure, including the ArgumentException for an unexpected operation, is shown as a
        /// copy error instead of leaving the command.
        /// </summary>
        private async Task CopyOrCutUtil(MonClipboardOperation operation)
        {
            try
            {
                MonResolveCopyDataResult<TClipboardItem> copyContext;
                switch (operation)
                {
                    case MonClipboardOperation.Copy:
                        copyContext = ResolveCopyTreeItems(Model);
                        break;

                    case MonClipboardOperation.Cut:
                        copyContext = ResolveCutTreeItems(Model);
                        break;

                    default:
                        throw new ArgumentException($"{operation}");
                }
                
                // A cancelled resolve leaves the existing clipboard contents in place.
                if (copyContext.IsCancel == false)
                {
                    IDictionary<string, object> bag = GetClipboardBag(operation);
                    
                    MonClipboardData<TClipboardContainer, TClipboardItem> dataClipboard = new MonClipboardData<TClipboardContainer, TClipboardItem>(GetClipboardContainer(), copyContext.ResolvedItems, operation, bag);
                    Action<MonPseudoClipboardReplaceDataArgs> setDataAction = operation is MonClipboardOperation.Copy ? null : ResetClipboardData; // No need for Copy
                    MonPseudoClipboard.SetData(ClipboardKey, dataClipboard, setDataAction);

                    if (operation is MonClipboardOperation.Cut)
                        this.TraversalAction<IMonTreeItemViewModelBase>(x => x.Opacity = 0.7); // Yes for Cut
                }
            }
            catch (Exception ex)
            {
                // The error is shown through the ShowMessageBox interaction and awaited, so the
                // command keeps executing until the dialog is handled.
                MonMessageBoxViewModel msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_MonTreeItemViewModel_Failed_to_copy_data_to_clipboard, ex.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }

        protected virtual async Task CopyTreeItemHandler()
        {
            await CopyOrCutUtil(MonClipboardOperation.Copy);
        }

        protected virtual IObservable<bool> CopyTreeItemCanExecute()
        {
            return this.WhenAnyValue(item => item.IsRoot, isRoot => isRoot == false);
        }

        public ICommand CopyTreeItemCommand
        {
            get => _copyTreeItemCommand;
            set => this.RaiseAndSetIfChanged(ref _copyTreeItemCommand, value);
        }

        protected virtual async Task CutTreeItemHandler()
        {
            await CopyOrCutUtil(MonClipboardOperation.Cut);
        }

        protected virtual IObservable<bool> CutTreeItemCanExecute()
        {
            return this.WhenAnyValue(item => item.IsRoot, isRoot => isRoot == false);
        }

        public ICommand CutTreeItemCommand
        {
            get => _cutTreeItemCommand;
            private set => this.RaiseAndSetIfChanged(ref _cutTreeItemCommand, value);
        }

        #endregion

        #region PASTE EVENT

        /// <summary>
        /// Does the same wrapping and initialization as CreateTreeItemHandler; paste maps each
        /// resolved model through it.
        /// </summary>
        protected TChildItemViewModel Transform(TItemModel model)
        {
            TChildItemViewModel item = CreateItemViewModel(model);
            item.InitializeUnknown(model);
            return item;
        }

        /// <summary>
        /// Missing data under ClipboardKey is a silent no-op. Otherwise the stored operation
        /// selects the resolver, and resolver or cast failures are reported in a message box.
        /// </summary>
        protected virtual async Task PasteTreeItemHandler()
        {
            try
            {
                if (MonPseudoClipboard.TryGetData(ClipboardKey, out object dataObj))
                {
                    // Throws InvalidCastException if other data is stored under the same key; the
                    // catch below reports it as a paste error.
                    MonClipboardData<TClipboardContainer, TClipboardItem> data = (MonClipboardData<TClipboardContainer, TClipboardItem>)dataObj;

                    MonResolvePasteItemsResult<TItemModel> pasteContext;
                    switch (data.Operation)
                    {
                        case MonClipboardOperation.Copy:
                            pasteContext = await ResolvePasteAfterCopy(data);
                            break;

                        case MonClipboardOperation.Cut:
                            pasteContext = await ResolvePasteAfterCut(data);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    if (pasteContext.IsCancel == false)
                    {
                        // All resolved models are turned into view models first, via ToArray, and
                        // then added in one Edit call.
                        SourceItems.Edit(
                            col => col.AddItems(pasteContext.ResolvedItems.Select(Transform).ToArray()),
                            pasteContext.ResolvedItems.Count,
                            100
                        );

                        // Cut data can be pasted only once, so it is cleared after a successful
                        // paste; copy data stays for repeated pastes.
                        if (data.Operation is MonClipboardOperation.Cut)
                            MonPseudoClipboard.Clear();

                        IsExpanded = true;
                    }
                    else if (data.Operation is MonClipboardOperation.Cut)
                    {
                        // After a cancelled cut paste, the resolver decides whether the cut stays
                        // on the clipboard.
                        if (pasteContext.ClearClipboardAfterCutCancellation)
                            MonPseudoClipboard.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only a MonClipboardFatalErrorException with ClearClipboard set empties the
                // clipboard; any other failure leaves it as it was.
                if (ex is MonClipboardFatalErrorException clipboardEx)
                    if (clipboardEx.ClearClipboard)
                        MonPseudoClipboard.Clear();

                MonMessageBoxViewModel msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_MonTreeItemViewModel_Failed_to_paste_data_from_clipboard, ex.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }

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

        #region RENAME EVENT

        /// <summary>
        /// The dialog is prefilled with the current id. On OK, the entered text goes to
        /// SetNewItemId as typed, and any exception it throws is shown as a rename error. Cancel
        /// changes nothing.
        /// </summary>
        protected async Task RenameTreeItemHandler()
        {
            try
            {
                MonMessageBoxViewModel msgBox = MonMessageBoxViewModel.InputText(Resources.Text_MonTreeItemViewModel_Please_enter_a_new_item_name, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxImage.None, MonMessageBoxInputMode.SingleLine, GetCurrentItemId(Model));
                if (await MonInteractions.ShowMessageBox.Handle(msgBox) == MonMessageBoxResult.OK)
                {
                    SetNewItemId(Model, msgBox.Input);
                    // The node is selected again through the bound tree after the rename.
                    this.FindBound<IMonTreeViewModelBase>().SelectItem(this);
                }
            }
            catch (Exception ex)
            {
                MonMessageBoxViewModel msgBox = MonMessageBoxViewModel.Show(String.Format(Resources.Error_MonTreeItemViewModel_Failed_to_rename_item, ex.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(msgBox);
            }
        }

        /// <summary>
        /// The root cannot be renamed, matching the delete, copy and cut rules; create and paste
        /// stay enabled for it.
        /// </summary>
        protected virtual IObservable<bool> RenameTreeItemCanExecute()
        {
            return this.WhenAnyValue(vm => vm.IsRoot, isRoot => isRoot is false);
        }

        public ICommand RenameTreeItemCommand
        {
            get => _renameTreeItemCommand;
            private set => this.RaiseAndSetIfChanged(ref _renameTreeItemCommand, value);
        }
        
        #endregion
    }
}
