/*
 * Code-behind for a user control whose data grid columns follow a monitoring flag and whose rows
 * register with the document view model for monitoring. Columns added to the public
 * DataGridColumns collection are copied into the grid named SubjectDataGrid. When the data context
 * is a monitoring document view model, its IsMonitoring value is observed on the main thread and
 * switches column visibility according to each column's monitoring behavior. Loading and unloading
 * rows add and remove each row's view model from monitoring when the view model supports it.
 * Double-tapping an image or text inside a tree item runs that item's rename command if it can
 * execute.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Avalonia.VisualTree;
using ReactiveUI;

using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Controls;
using System.Reactive.Disposables;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.View
{
    public partial class MonOrganizedTreeCollectionDocument : UserControl
    {
        /// <summary>
        /// Subscription to the current view model's IsMonitoring stream; replaced whenever a new
        /// monitoring view model becomes the data context.
        /// </summary>
        private IDisposable _monitoringSubscriber;
        private readonly ObservableCollection<DataGridColumn> _dataGridColumns = new ObservableCollection<DataGridColumn>();
        private readonly DataGrid _dataGrid;

        public MonOrganizedTreeCollectionDocument()
        {
            this.InitializeComponent();
            _dataGrid = this.FindControl<DataGrid>("SubjectDataGrid");
            // The grid is looked up first so these handlers can forward columns and row events
            // into it.
            this._dataGridColumns.CollectionChanged += this.DataGridColumnsOnCollectionChanged;
            // Row loading and unloading keep the monitored set in step with the rows the grid
            // currently has loaded.
            this._dataGrid.LoadingRow += this.DataGridOnLoadingRow;
            this._dataGrid.UnloadingRow += this.DataGridOnUnloadingRow;
        }

        protected override void OnDataContextChanged(EventArgs e)
        {
            base.OnDataContextChanged(e);

            if (this.DataContext is IMonMonitoringDocumentViewModel monMonitoringDocumentViewModel)
            {
                // Dispose the previous subscription first so a swapped view model does not leave
                // two streams toggling the same columns.
                _monitoringSubscriber?.Dispose();
                _monitoringSubscriber = monMonitoringDocumentViewModel
                    .WhenAnyValue(x => x.IsMonitoring)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(this.OnNextMonitoring);
            }
        }

        private void OnNextMonitoring(bool isMonitoring)
        {
            foreach (var dataGridColumn in _dataGrid.Columns)
            {
                // Columns that do not implement IMonDataGridColumn keep their visibility
                // untouched.
                if (dataGridColumn is IMonDataGridColumn monDataGridColumn)
                {
                    switch (monDataGridColumn.MonitoringBehavior)
                    {
                        case MonColumnMonitoringBehavior.Nothing :
                            break;

                        case MonColumnMonitoringBehavior.Hide:
                            // Example: with isMonitoring true, Hide columns turn invisible and
                            // Show columns visible; false reverses both.
                            dataGridColumn.IsVisible = !isMonitoring;
                            break;

                        case MonColumnMonitoringBehavior.Show:
                            dataGridColumn.IsVisible = isMonitoring;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        private void DataGridOnUnloadingRow(object? sender, DataGridRowEventArgs e)
        {
            // Contexts that are not monitoring view models, or do not support monitoring, leave
            // rows untracked.
            if (this.DataContext is IMonMonitoringDocumentViewModel monMonitoringDocumentViewModel && monMonitoringDocumentViewModel.SupportsMonitoring)
            {
                monMonitoringDocumentViewModel.RemoveMonitoringElement((IMonViewModelBase)e.Row.DataContext);
            }
        }

        private void DataGridOnLoadingRow(object? sender, DataGridRowEventArgs e)
        {
            if (this.DataContext is IMonMonitoringDocumentViewModel monMonitoringDocumentViewModel && monMonitoringDocumentViewModel.SupportsMonitoring)
            {
                monMonitoringDocumentViewModel.AddMonitoringElement((IMonViewModelBase)e.Row.DataContext);
            }
        }

        private void DataGridColumnsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are forwarded; removing or resetting DataGridColumns leaves the
            // grid's columns as they are.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (var dataGridColumn in e.NewItems.OfType<DataGridColumn>())
                {
                    _dataGrid.Columns.Add(dataGridColumn);
                }
            }
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void InputElement_OnDoubleTapped(object? sender, RoutedEventArgs e)
        {
            // Only an Image or TextBlock source counts; the nearest enclosing TreeViewItem is then
            // found through the visual tree.
            TreeViewItem treeViewItem = (e.Source as Image)?.FindAncestorOfType<TreeViewItem>() ?? (e.Source as TextBlock)?.FindAncestorOfType<TreeViewItem>();

            if (treeViewItem != null)
            {
                IMonTreeEditableItemViewModelBase monTreeEditableItemViewModelBase = treeViewItem.DataContext as IMonTreeEditableItemViewModelBase;

                if (monTreeEditableItemViewModelBase != null)
                {
                    // CanExecute is checked first so a missing or disabled rename command is
                    // skipped instead of executed.
                    if (monTreeEditableItemViewModelBase.RenameTreeItemCommand?.CanExecute(null) == true)
                    {
                        monTreeEditableItemViewModelBase.RenameTreeItemCommand?.Execute(null);
                    }
                }
            }
        }

        public ObservableCollection<DataGridColumn> DataGridColumns => _dataGridColumns;
    }
}
