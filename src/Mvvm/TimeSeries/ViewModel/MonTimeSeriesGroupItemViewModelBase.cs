/*
 * Acts as the abstract group node of the time series tree. Each node gets a time series collection
 * bound to itself and an adapter over its model, and matches its child time series against search
 * text. After base initialization, InitializeCore creates the import command. FillMenuItems then
 * shows that command as a combined Import entry with CSV and tag sub-items, and DisposeMembers
 * releases it afterwards. CSV export and group actions are passed on to MonTimeSeriesManager and
 * to a group action view model bound to this node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.TimeSeries;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Provides a base implementation for <see cref="IMonTimeSeriesGroupItemViewModel" />.
    /// </summary>
    /// <typeparam name="TBoundViewModel">
    /// Type of the bound item. Normally, this is the owner tree.
    /// </typeparam>
    /// <typeparam name="TChildItemViewModel">
    /// Type of the child item which is available inside this collection.
    /// </typeparam>
    /// <typeparam name="TModel">
    /// Type of the model which is linked and managed by this view model.
    /// </typeparam>
    public abstract partial class MonTimeSeriesGroupItemViewModelBase<TBoundViewModel, TChildItemViewModel, TModel>
        : MonOrganizedNodeWithCollectionViewModel<MonTimeSeriesCollectionViewModel, TBoundViewModel, TChildItemViewModel, TModel, IMonTimeSeriesGroup, MonTimeSeries, MonTimeSeriesAdapter>,
        IMonTimeSeriesGroupItemViewModel
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : MonViewModelBase<IMonTimeSeriesGroup>, IMonTreeItemViewModel<IMonViewModelBase, IMonTimeSeriesGroup>
        where TModel : IMonTimeSeriesGroup, IMonUniqueObject<MonTextId>
    {
        #region Fields

        /// <summary>
        /// Stays null until InitializeCore assigns it, and DisposeMembers relies on that.
        /// </summary>
        private ICommand _importFromDataSourceCommand;

        #endregion

        #region Constructors

        /// <inheritdoc />
        protected MonTimeSeriesGroupItemViewModelBase(
            TBoundViewModel bound,
            IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        #endregion

        #region Overrides

        /// <inheritdoc />
        protected override void DisposeMembers()
        {
            // Call the base first in case the derived class still uses
            // the fields.
            base.DisposeMembers();

            // A null command means InitializeCore never ran, so there is nothing to dispose and
            // the method returns early.
            var importFromDataSourceCommand = ImportFromDataSourceCommand;
            if (importFromDataSourceCommand == null)
            {
                // Still not initialized.
                return;
            }

            MonAdminUtils.DisposeCommand(importFromDataSourceCommand);
        }

        /// <inheritdoc />
        protected override bool CheckSearchCriteria(
            string searchText,
            MonTimeSeries element)
        {
            // A time series matches when the text occurs, ignoring case, in its ID, its store
            // provider's ID or its comment. A null provider or comment counts as no match through
            // "?? false". For example, "temp" matches ID "Temp_01" whatever its comment holds.
            if (!element.ID.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase)
                && !(element.StoreProvider?.ID.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false)
                && !(element.Comment?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false))
            {
                // Every check failed, so this element is filtered out of the search results.
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        protected override MonTimeSeriesCollectionViewModel CreateAssociatedCollection(TModel model)
        {
            var collection = new MonTimeSeriesCollectionViewModel();
            // Binding the collection to this node gives it access to its owning group.
            collection.SetBound(this);
            return collection;
        }

        /// <inheritdoc />
        protected override MonTimeSeriesAdapter CreateModelAdapter(TModel model)
        {
            return new MonTimeSeriesAdapter(model);
        }

        /// <inheritdoc />
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // The command is created only after base.InitializeCore has finished.
            // ImportFromDataSourceCanExecute emits a single true, so the command is always
            // enabled.
            ImportFromDataSourceCommand = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    await ImportFromDataSourceHandler();
                },
                ImportFromDataSourceCanExecute());
        }

        /// <inheritdoc />
        protected override object GetNodeIcon(TModel model)
        {
            // The root node gets the time series icon and a fixed title, while nested groups show
            // a folder icon and their ID.
            return IsRoot
                ? MonAdminConstants.IconTimeSeries16
                : MonAdminConstants.IconFolder16;
        }

        /// <inheritdoc />
        protected override string GetNodeTitle(TModel model)
        {
            return IsRoot
                ? "Time Series"
                : model.GetId()
                       .ToString();
        }

        /// <inheritdoc />
        public override bool AllowCsvImport => true;

        /// <inheritdoc />
        public override bool AllowCsvExport => true;

        /// <inheritdoc />
        public override bool AllowGroupAction => true;

        /// <inheritdoc />
        protected override void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
        {
            base.FillMenuItems(menuItems);

            // The parent Import entry and its "from tags" sub-item both run
            // ImportFromDataSourceCommand. Only the CSV sub-item uses ImportCsvCommand.
            var importMenuItem = new MonMenuItemViewModel
            {
                Title = Resources.Text_Button_Import,
                Command = ImportFromDataSourceCommand
            };

            // The entry is initialized with the shared MonFakeModel instance before its sub-items
            // are added.
            importMenuItem.Initialize(MonFakeModel.Instance);
            importMenuItem.SubItems.Add(new MonMenuItemViewModel
            {
                Title = Resources.Text_MenuItem_ImportFromCsv,
                Command = ImportCsvCommand
            });
            importMenuItem.SubItems.Add(new MonMenuItemViewModel
            {
                Title = Resources.Text_MenuItem_ImportFromTags,
                Command = ImportFromDataSourceCommand
            });

            // Looks for the CSV import entry from the base by an exact title match on
            // Resources.Text_Button_ImportCsv. An entry with any other title is not found, and the
            // Import entry is then appended instead.
            var index = -1;
            var importCsvItem =
                menuItems.FirstOrDefault(x => x.Title == Resources.Text_Button_ImportCsv);
            if (importCsvItem != null)
            {
                index = menuItems.IndexOf(importCsvItem);
            }

            // If the found entry is at index 2, it is removed and the Import entry is inserted at
            // index 2, so the menu order is kept.
            if (index > -1)
            {
                menuItems.RemoveAt(index);
                menuItems.Insert(index, importMenuItem);
            }
            else
            {
                menuItems.Add(importMenuItem);
            }
        }

        #endregion

        #region IMonKnownViewModel Interface Implementations

        /// <summary>
        /// This explicit implementation returns the typed Model as IMonTimeSeriesGroup for
        /// IMonKnownViewModel.
        /// </summary>
        IMonTimeSeriesGroup IMonKnownViewModel<IMonTimeSeriesGroup>.Model => Model;

        #endregion

        #region Utils

        private IObservable<bool> ImportFromDataSourceCanExecute()
        {
            return Observable.Return(true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the command to import rows from the data source.
        /// </summary>
        public ICommand ImportFromDataSourceCommand
        {
            get => _importFromDataSourceCommand;
            // RaiseAndSetIfChanged raises a change notification, so bindings that read the command
            // before InitializeCore pick up the new value.
            private set => this.RaiseAndSetIfChanged(ref _importFromDataSourceCommand, value);
        }

        #endregion

        /// <inheritdoc />
        protected override string GenerateExportingCsv()
        {
            // Export serializes this node's Model through MonTimeSeriesManager.ExportCsv and
            // returns the text unchanged.
            var exportGroup = MonTimeSeriesManager.ExportCsv(Model);
            return exportGroup;
        }

        /// <inheritdoc />
        protected override IMonEditorTemplateViewModel MakeGroupActionViewModel()
        {
            // Each call builds fresh settings and a new view model. The view model is bound to
            // this node before it is initialized with those settings.
            var actionSettings = new MonTimeSeriesGroupActionSettings();
            var groupActionVm = new MonGroupActionViewModel<MonTimeSeriesGroupActionSettings>();
            groupActionVm.SetBound(this);
            groupActionVm.Initialize(actionSettings);
            return groupActionVm;
        }
    }
}
