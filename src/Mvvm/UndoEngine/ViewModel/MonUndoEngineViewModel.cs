/*
 * Mirrors a MonChangeTracker's undo and redo state for the workspace UI. InitializeCore creates
 * undo and redo commands and subscribes to the tracker's PropertyChanged. Each command is enabled
 * only while the bound workspace is not busy and the matching CanUndo or CanRedo flag is set. When
 * the tracker reports a new UndoStackCount or RedoStackCount, the matching setter refreshes the
 * flags and rebuilds the displayed stack from the display texts of the tracker's transactions.
 * Reaching MAX_UNDO_STACK_SIZE undo entries clears CanModifyData and posts a warning message box
 * on the UI thread. SetBound supplies the workspace whose IsBusy the command gates read.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Avalonia.Threading;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Transactions;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.UndoEngine.ViewModel
{
    public class MonUndoEngineViewModel :
        MonViewModelBase<MonChangeTracker>,
        IMonKnownBoundViewModel<MonWorkspaceViewModel>
    {
        /// <summary>
        /// Undo entry limit: at 400 entries CanModifyData turns false and the warning message box
        /// is shown.
        /// </summary>
        public const int MAX_UNDO_STACK_SIZE = 400;

        private int _redoStackCount;
        private int _undoStackCount;
        private bool _canUndo;
        private bool _canRedo;
        /// <summary>
        /// Starts true so data can be changed before the tracker has reported any count.
        /// </summary>
        private bool _canModifyData = true;

        private ICommand _undoCommand;
        private ICommand _redoCommand;

        /// <summary>
        /// Keeps the tracker PropertyChanged subscription alive until Dispose releases it.
        /// </summary>
        private IDisposable _changeTrackerChangedDisposable;

        private MonOrderedObservableCollection<MonUndoRedoTransactionViewModel> _undoStack;
        private MonOrderedObservableCollection<MonUndoRedoTransactionViewModel> _redoStack;

        public override void Dispose()
        {
            _undoStack?.Dispose();
            _redoStack?.Dispose();

            _changeTrackerChangedDisposable?.Dispose();

            base.Dispose();
        }

        protected override void InitializeCore(MonChangeTracker model)
        {
            base.InitializeCore(model);

            // The parameter is passed to Model.Undo; zero or a negative value does nothing and
            // still returns Unit.
            UndoCommand = ReactiveCommand.Create<int, Unit>(
                    p =>
                    {
                        if (p > 0)
                            Model.Undo(p);
                        return Unit.Default;
                    },
                    this.WhenAnyValue(x => x.KnownBound.IsBusy, x => x.CanUndo, (isBusy, canUndo) => !isBusy && canUndo));

            // Same as the undo command, but passes a positive parameter to Model.Redo and is gated
            // on CanRedo.
            RedoCommand = ReactiveCommand.Create<int, Unit>(
                p =>
                {
                    if (p > 0)
                        Model.Redo(p);
                    return Unit.Default;
                },
                this.WhenAnyValue(x => x.KnownBound.IsBusy, x => x.CanRedo, (isBusy, canRedo) => !isBusy && canRedo));

            // The handler runs as a side effect in Do, so the empty Subscribe below is what
            // attaches it; the returned handle is kept for Dispose.
            var changeTrackerChangedObs = Observable.FromEventPattern<System.ComponentModel.PropertyChangedEventArgs>(Model, nameof(Model.PropertyChanged))
                .Do(e => ChangeTrackerPropertyChangedCore(e.EventArgs));

            _changeTrackerChangedDisposable = changeTrackerChangedObs.Subscribe();

            // The count setters call Edit on these collections, so they must exist before any
            // count change is handled.
            UndoStack = new MonOrderedObservableCollection<MonUndoRedoTransactionViewModel>();
            RedoStack = new MonOrderedObservableCollection<MonUndoRedoTransactionViewModel>();
        }

        private void ChangeTrackerPropertyChangedCore(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.UndoStackCount))
            {
                UndoStackCount = Model.UndoStackCount;

                // The check uses equality, so the warning fires only when the count is exactly the
                // limit, not on every later change.
                if (Model.UndoStackCount == MAX_UNDO_STACK_SIZE)
                {
                    var messageBox = MonMessageBoxViewModel.Show(Resources.Text_MonUndoEngineViewModel_YouHaveReachedMaximumNumberOfOperations,
                        MonBrandingUtils.FULL_APPLICATION_NAME,
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Exclamation);

                    // The message box is queued on the UI thread at Render priority and is not
                    // awaited, so this handler returns without waiting for the user.
                    Dispatcher.UIThread.InvokeAsync(
                        async () => await MonInteractions.ShowMessageBox.Handle(messageBox), DispatcherPriority.Render);
                }

            }
            else if (e.PropertyName == nameof(Model.RedoStackCount))
            {
                RedoStackCount = Model.RedoStackCount;
            }
        }

        public void SetBound(MonWorkspaceViewModel bound)
        {
            KnownBound = bound;
        }

        #region Properties

        public ICommand UndoCommand
        {
            get => _undoCommand;
            private set => this.RaiseAndSetIfChanged(ref _undoCommand, value);
        }

        public ICommand RedoCommand
        {
            get => _redoCommand;
            private set => this.RaiseAndSetIfChanged(ref _redoCommand, value);
        }

        public int UndoStackCount
        {
            get => _undoStackCount;

            private set
            {
                // The refresh below runs after every assignment, even when RaiseAndSetIfChanged
                // finds the value unchanged, and it reads the tracker directly rather than the new
                // value.
                this.RaiseAndSetIfChanged(ref _undoStackCount, value);

                if (Model == null)
                {
                    throw new InvalidOperationException(@"ViewModel is not initialized");
                }

                // With 400 undo entries CanModifyData becomes false; with 399 it is true and
                // CanUndo is true as well.
                CanModifyData = Model.UndoStackCount < MAX_UNDO_STACK_SIZE;
                CanUndo = Model.UndoStackCount > 0;

                // The whole list is rebuilt on each count change; the tracker's stack is copied
                // with ToList before clearing, and entries are added in the order the tracker
                // lists them.
                UndoStack.Edit(col =>
                {
                    var transactions = Model.UndoStack.ToList();

                    col.Clear();

                    foreach (var transaction in transactions)
                    {
                        col.Add(new MonUndoRedoTransactionViewModel(transaction.DisplayText));
                    }
                });
            }
        }

        public int RedoStackCount
        {
            get => _redoStackCount;

            private set
            {
                this.RaiseAndSetIfChanged(ref _redoStackCount, value);

                if (Model == null)
                {
                    throw new InvalidOperationException(@"ViewModel is not initialized");
                }

                // Redo counterpart of the undo refresh, without a size limit.
                CanRedo = Model.RedoStackCount > 0;

                RedoStack.Edit(col =>
                {
                    var transactions = Model.RedoStack.ToList();

                    col.Clear();

                    foreach (var transaction in transactions)
                    {
                        col.Add(new MonUndoRedoTransactionViewModel(transaction.DisplayText));
                    }
                });
            }
        }

        /// <summary>
        /// Determines whether it is possible to change the data in the database
        /// </summary>
        public bool CanModifyData
        {
            get => _canModifyData;
            private set => this.RaiseAndSetIfChanged(ref _canModifyData, value);
        }

        /// <summary>
        /// Determines whether Undo operation is possible
        /// </summary>
        public bool CanUndo
        {
            get => _canUndo;
            private set => this.RaiseAndSetIfChanged(ref _canUndo, value);
        }

        /// <summary>
        /// Determines whether Redo operation is possible
        /// </summary>
        public bool CanRedo
        {
            get => _canRedo;
            private set => this.RaiseAndSetIfChanged(ref _canRedo, value);
        }

        public MonOrderedObservableCollection<MonUndoRedoTransactionViewModel> UndoStack
        {
            get => _undoStack;
            private set => this.RaiseAndSetIfChanged(ref _undoStack, value);
        }

        public MonOrderedObservableCollection<MonUndoRedoTransactionViewModel> RedoStack
        {
            get => _redoStack;
            private set => this.RaiseAndSetIfChanged(ref _redoStack, value);
        }

        /// <summary>
        /// Exposes the bound workspace as an untyped object.
        /// </summary>
        public object Bound => KnownBound;

        /// <summary>
        /// Hides the base KnownBound with a workspace-typed property that only SetBound assigns.
        /// </summary>
        public new MonWorkspaceViewModel KnownBound { get; private set; }

        #endregion
    }
}
