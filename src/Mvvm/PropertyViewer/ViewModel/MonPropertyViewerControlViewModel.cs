using Avalonia;
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.View;
using Briretec.Mos.Administrator.Utils;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// A base control ViewModel providing positioning the VM within
    /// a layout
    /// </summary>
    public abstract class MonPropertyViewerControlViewModel<TModel>: MonPropertyViewerChildViewModel<MonPropertyPageViewModel, TModel>, IMonPropertyViewerControlViewModel<TModel> where TModel: MonPropertyViewerControlModel
    {
        #region Data members
        /// <summary>
        /// Both subscriptions are released after the base is disposed; they are null if
        /// InitializeCore never ran.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _enabledSubscriber?.Dispose();
            _selectedObjectDisposable?.Dispose();
        }

        /// <summary>
        /// Runs on initialization to wire up enabling and selection tracking.
        /// </summary>
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            // With no enabler on the model, the control depends only on an object being selected.
            SetEnabler(model.Enabler ?? Observable.Return(true));

            // Subclasses receive every selection change, including null when nothing is selected.
            _selectedObjectDisposable = GetSelectedObjectObservable().Subscribe(OwnerSelectionChanged);
        }

        protected virtual void OwnerSelectionChanged(IMonViewModelBase selectedObject) {}
        
        private int _gridRow;
        private int _gridColumn;
        private int _blockNumber;
        private int _offset;
        private bool _isEnabled;
        private IDisposable _enabledSubscriber;
        private int _gridColumnSpan = 1;
        private Thickness _margin = MonAdminUtils.DefaultMargin;
        private IDisposable _selectedObjectDisposable;

        #endregion

        protected virtual void OnEnabledChanged() {}
        
        /// <summary>
        /// Enabled only while both the model's condition and the presence of a selected object are
        /// true. Subclasses react through OnEnabledChanged, which is called even when IsEnabled did
        /// not change.
        /// </summary>
        private void OnNextEnabled((bool immediateEnabled, bool selectedEnabled) pair)
        {
            IsEnabled = pair.immediateEnabled && pair.selectedEnabled;
            OnEnabledChanged();
        }

        public void SetEnabler(IObservable<bool> enabler)
        {
            // The previous combination is disposed first, so only the latest enabler drives
            // IsEnabled.
            _enabledSubscriber?.Dispose();

            var selectedObjectEnabled = this.GetSelectedObjectObservable()
                .Select(x => x != null);

            // CombineLatest emits nothing until both sources have produced a value, so IsEnabled
            // stays false until then.
            _enabledSubscriber = selectedObjectEnabled.CombineLatest(enabler)
                .Subscribe( OnNextEnabled);
        }

        /// <summary>
        /// Sets the position of the control within the layout.
        /// </summary>
        /// <param name="blockNumber">The 0 - based index of a block of grids.</param>
        /// <param name="offset">The 0 - based offset within the block.</param>
        /// <param name="gridRow">The 0 - based row in the grid</param>
        /// <param name="gridColumn">The 0 - based column in the grid</param>
        public void SetPosition(int blockNumber, int offset, int gridRow, int gridColumn)
        {
            // All four coordinates must be zero or more; invalid input throws before anything is
            // assigned, so a rejected call leaves the old position intact.
            if(blockNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(blockNumber));
        
            if(offset < 0)
                throw new ArgumentOutOfRangeException(nameof(offset));

            if(gridRow < 0)
                throw new ArgumentOutOfRangeException(nameof(gridRow));

            if(gridColumn < 0)
                throw new ArgumentOutOfRangeException(nameof(gridColumn));

            BlockNumber = blockNumber;
            Offset = offset;

            GridRow = gridRow;
            GridColumn = gridColumn;
        }

        public int BlockNumber
        {
            get => _blockNumber;
            private set => this.RaiseAndSetIfChanged(ref _blockNumber, value);
        }

        /// <summary>
        /// Gets the 0-based offset within the block.
        /// </summary>
        public int Offset
        {
            get => _offset;
            private set => this.RaiseAndSetIfChanged(ref _offset, value);
        }

        /// <summary>
        /// 0-based row that the control representing this VM should be displayed in
        /// </summary>
        public int GridRow
        {
            get => _gridRow;
            private set => this.RaiseAndSetIfChanged(ref _gridRow, value);
        }

        public int GridColumn
        {
            get => _gridColumn;
            private set => this.RaiseAndSetIfChanged(ref _gridColumn, value);
        }

        
        public Thickness Margin
        {
            get => _margin;
            set => this.RaiseAndSetIfChanged(ref _margin, value);
        }

        public int GridColumnSpan
        {
            get => _gridColumnSpan;
            set => this.RaiseAndSetIfChanged(ref _gridColumnSpan, value);
        }

        /// <summary>
        /// Combination of a selected object being present
        /// and the model's enabler.
        /// Controls used to modify a location's control should subscribe
        /// to this property to set their IsEnabled state.
        /// </summary>
        public bool IsEnabled{
		    get => _isEnabled;
		    private set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }
    }
}
