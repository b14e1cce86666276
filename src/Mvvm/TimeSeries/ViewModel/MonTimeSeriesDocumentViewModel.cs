/*
 * Builds the time-series document view model: a context tree document whose tree holds time-series
 * groups and whose toolbar and property viewer track what the tree and collection observables
 * emit. FillToolbar adds buttons and menu items whose commands are re-derived each time the tree
 * item observable emits, and InitializeCore wires a property viewer to the current item of the
 * emitted collection. Monitoring is turned off for this document. A second class defines the group
 * tree item, whose child items are built from the item itself.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.TimeSeries;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Supplies MonTimeSeriesGroupTreeViewModel as the tree and MonTimeSeriesManager as the model
    /// to the generic context tree document base.
    /// </summary>
    public class MonTimeSeriesDocumentViewModel : MonContextTreeDocumentViewModel<MonTimeSeriesGroupTreeViewModel, MonTimeSeriesManager>
    {
        #region Fields

        /// <summary>
        /// Backing field for PropertyViewer; set once in InitializeCore.
        /// </summary>
        private MonTimeSeriesPropertyViewerViewModel _propertyViewer;

        #endregion

        #region Protected

        protected override MonTimeSeriesGroupTreeViewModel CreateTreeViewModel()
        {
            return new MonTimeSeriesGroupTreeViewModel(this);
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            // Calling the base first places its toolbar elements ahead of the ones added here,
            // since each is appended in order.
            base.FillToolbar(toolbar);

            var newGroup = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_NewGroup,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconAddAction16,
            };
            // Each toolbar element is bound to this document before Initialize is called, and the
            // same order is used for every element below.
            newGroup.SetBound(this);

            newGroup.Initialize(GenerateCreateNodeCommandObservable());

            toolbar.Add(newGroup);

            // The drop-down itself is initialized with whether the tree item observable emits a
            // non-null item, while each of its menu items gets its own command stream.
            var import = new MonToolbarDropDownButtonViewModel
            {
                Title = Resources.Text_Button_Import,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconImportAction16,
            };
            import.SetBound(this);

            import.Initialize(GenerateTreeItemObservable().Select(x => x != null));

            // For each emitted tree item, the stream follows that item's ImportCsvCommand if it
            // implements the CSV interface, or else MonAdminUtils.BlockedCommand. Switch drops the
            // previous item's subscription, so only the latest item's command is used.
            var importCsvCommand = GenerateTreeItemObservable()
                .Select(
                    x =>
                    {
                        if (x is IMonCsvTreeItemViewModel<object, IMonTimeSeriesGroup> item)
                        {
                            return item.WhenAnyValue(y => y.ImportCsvCommand);
                        }
                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                .Switch();

            var importCsvItem = new MonToolbarDropDownMenuItemViewModel
            {
                Title = Resources.Text_MenuItem_ImportFromCsv,
            };
            importCsvItem.Initialize(importCsvCommand);
            import.MenuItems.Add(importCsvItem);

            // Same pattern as the CSV import, but the item must be an
            // IMonTimeSeriesGroupItemViewModel, and its ImportFromDataSourceCommand is followed.
            var importTagsCommand = GenerateTreeItemObservable()
                .Select(
                    x =>
                    {
                        if (x is IMonTimeSeriesGroupItemViewModel item)
                        {
                            return item.WhenAnyValue(y => y.ImportFromDataSourceCommand);
                        }
                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                .Switch();

            var importTagsItem = new MonToolbarDropDownMenuItemViewModel
            {
                Title = Resources.Text_MenuItem_ImportFromTags,
            };
            importTagsItem.Initialize(importTagsCommand);
            import.MenuItems.Add(importTagsItem);

            toolbar.Add(import);

            // Follows ExportCsvCommand on items implementing the CSV interface; other items fall
            // back to the blocked command.
            var exportCsvCommand = GenerateTreeItemObservable()
                .Select(
                    x =>
                    {
                        if (x is IMonCsvTreeItemViewModel<object, IMonTimeSeriesGroup> item)
                        {
                            return item.WhenAnyValue(y => y.ExportCsvCommand);
                        }
                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                .Switch();

            var exportCsv = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_ExportCsv,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconExportAction16,
            };
            exportCsv.SetBound(this);
            exportCsv.Initialize(exportCsvCommand);

            toolbar.Add(exportCsv);

            // Follows GroupActionCommand on items implementing the group-action interface, using
            // the same fallback and Switch behaviour as the commands above.
            var exportGroupCommand = GenerateTreeItemObservable()
                .Select(
                    x =>
                    {
                        if (x is IMonGroupActionTreeItemViewModel<object, IMonTimeSeriesGroup> item)
                        {
                            return item.WhenAnyValue(y => y.GroupActionCommand);
                        }
                        return Observable.Return(MonAdminUtils.BlockedCommand);
                    })
                .Switch();

            var exportGroup = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_GroupAction,
                Icon = MonAdminConstants.IconFolder16,
                ActionIcon = MonAdminConstants.IconGroupActionAction16,
            };
            exportGroup.SetBound(this);
            exportGroup.Initialize(exportGroupCommand);

            toolbar.Add(exportGroup);

            var newItem = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_NewTimeSeries,
                Icon = MonAdminConstants.IconTimeSeries16,
            };
            newItem.SetBound(this);
            // The new time-series button takes its command from the collection-item creation
            // observable rather than from the tree item.
            newItem.Initialize(GenerateCreateCollectionItemObservable());
            toolbar.Add(newItem);

            var filter = new MonToolbarTextFieldViewModel<IMonContextDocumentViewModel<IMonTrackingObject>, string>
            {
                Watermark = Resources.Text_Watermark_TSSearchHint,
                Target = this,
            };
            filter.SetBound(this);
            // The text field's Target is this document, so the descriptor binds the typed text to
            // this document's SearchText.
            filter.Initialize(new MonBindToDescriptor<IMonContextDocumentViewModel<IMonTrackingObject>, string>(x => x.SearchText, null, null));
            toolbar.Add(filter);
        }

        protected override void InitializeCore(MonTimeSeriesManager model)
        {
            base.InitializeCore(model);

            PropertyViewer = new MonTimeSeriesPropertyViewerViewModel();
            // When the emitted collection is null, the viewer receives a null item. Otherwise it
            // follows that collection's CurrentItem, and Switch replaces the subscription whenever
            // a new collection is emitted.
            var propertyViewerBound = GenerateCollectionObservable()
                .Select(
                    x =>
                    {
                        if (x == null)
                        {
                            return Observable.Return(default(IMonCollectionItemViewModelBase));
                        }
                        return x.WhenAnyValue(y => y.CurrentItem);
                    })
                .Switch();
            PropertyViewer.Initialize(propertyViewerBound);

            // Editors are built for the MonTimeSeries type after the viewer has been given its
            // item stream.
            PropertyViewer.BuildEditors(typeof(MonTimeSeries));
        }

        #endregion

        #region Properties

        public override bool SupportsMonitoring => false;

        public override bool IsMonitoring
        {
            get => false;
            // Reading always yields false, matching SupportsMonitoring, and any assignment throws
            // NotSupportedException.
            set => throw new NotSupportedException();
        }

        public MonTimeSeriesPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            // RaiseAndSetIfChanged raises a change notification only when the new viewer differs
            // from the stored one.
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }

        #endregion
    }

    /// <summary>
    /// Concrete sealed group item that names itself as the child item type of the generic base.
    /// </summary>
    public sealed class MonTimeSeriesGroupItemViewModel : MonTimeSeriesGroupItemViewModelBase<IMonTreeItemViewModel<IMonViewModelBase, IMonTimeSeriesGroup>, MonTimeSeriesGroupItemViewModel, IMonTimeSeriesGroup>
    {
        #region Ctor

        public MonTimeSeriesGroupItemViewModel(IMonTreeItemViewModel<IMonViewModelBase, IMonTimeSeriesGroup> bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        #endregion

        #region Protected

        protected override MonTimeSeriesGroupItemViewModel CreateItemViewModel(IMonTimeSeriesGroup itemModel)
        {
            // Each child is created with this item as both its bound item and its parent.
            return new MonTimeSeriesGroupItemViewModel(this, this);
        }

        #endregion
    }
}
