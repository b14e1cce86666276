/*
 * Document view model for editing OPC UA aliases. InitializeCore creates the alias collection, a
 * property viewer that follows the collection's current item, and the import and export commands.
 * FillToolbar then adds New, Import and Export buttons wired to those members, so it relies on
 * InitializeCore having run first. Import reads a user-chosen CSV file into the manager, and
 * export writes the manager's aliases to a user-chosen CSV file. Any failure in either is shown in
 * an error message box rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.OpcUa;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaAliasesDocumentViewModel : MonDocumentViewModel<MonOpcUaManager>
    {
        private MonOpcUaAliasCollectionViewModel? _collection;
        private MonAliasPropertyViewerViewModel? _propertyViewer;
        private ICommand? _importCommand;
        private ICommand? _exportCommand;

        protected override void InitializeCore(MonOpcUaManager model)
        {
            // The base class is initialized before the child view models that use Model are built.
            base.InitializeCore(model);

            Collection = new MonOpcUaAliasCollectionViewModel();
            // The collection is bound to this document and then initialized with the same manager
            // the document holds.
            Collection.SetBound(this);
            Collection.Initialize(model);

            PropertyViewer = new MonAliasPropertyViewerViewModel();
            // Editors are built from the MonOpcUaAlias type. The viewer is then fed the
            // collection's CurrentItem changes so it shows whichever alias is selected.
            PropertyViewer.BuildEditors(typeof(MonOpcUaAlias));
            PropertyViewer.Initialize(Collection.WhenAnyValue(x => x.CurrentItem));

            ImportCommand = ReactiveCommand.CreateFromTask(ImportHandler);
            // Export can run only while the collection has at least one source item; with an empty
            // list, for example, the command stays disabled until an alias exists.
            ExportCommand = ReactiveCommand.CreateFromTask(ExportHandler,
                Collection.WhenAnyValue(x => x.SourceItems.Count, count => count > 0));
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object?>> toolbar)
        {
            base.FillToolbar(toolbar);

            var newButton =
                new MonToolbarButtonViewModel
                {
                    Title = Resources.Text_Button_NewAlias, Icon = MonAdminConstants.IconTranslateDocument16,
                    ActionIcon = MonAdminConstants.IconAddAction16
                };
            newButton.SetBound(this);
            // The New button observes CreateItemCommand, so it picks up the command whenever the
            // collection changes it. Import and export use Observable.Return because those
            // commands are set once in InitializeCore.
            newButton.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            toolbar.Add(newButton);

            var importButton =
                new MonToolbarButtonViewModel
                {
                    Title = Resources.Text_Button_Import_dot, Icon = MonAdminConstants.IconTranslateDocument16,
                    ActionIcon = MonAdminConstants.IconImportAction16
                };
            importButton.SetBound(this);
            importButton.Initialize(Observable.Return(ImportCommand));
            toolbar.Add(importButton);

            var exportButton =
                new MonToolbarButtonViewModel
                {
                    Title = Resources.Text_Button_Export_dot, Icon = MonAdminConstants.IconTranslateDocument16,
                    ActionIcon = MonAdminConstants.IconExportAction16
                };
            exportButton.SetBound(this);
            exportButton.Initialize(Observable.Return(ExportCommand));
            toolbar.Add(exportButton);
        }

        public override string Title { get; }

        private async Task ImportHandler()
        {
            var dialog = new MonOpenSaveDialogViewModel
            {
                Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile,
                Filters = MonAdminUtils.GetCsvFileFilter()
            };
            var fileResult = await MonInteractions.ShowOpenSaveDialog.Handle(dialog);
            // Any dialog result other than OK, such as a cancel, ends the import without touching
            // the model.
            if (fileResult == MonMessageBoxResult.OK)
            {
                try
                {
                    // Only the first selected file is read; FileNames is assumed non-null once the
                    // dialog returns OK.
                    var str = await System.IO.File.ReadAllTextAsync(dialog.FileNames![0], MonAdminUtils.FakeCancellation);
                    // The whole file text goes to the manager in one call. Exceptions from reading
                    // or parsing land in the catch below.
                    Model.ImportAliasCsv(str);
                }
                catch (Exception ex)
                {
                    // The error text is a resource format string filled with the exception message
                    // and shown with a single OK button.
                    var vm = MonMessageBoxViewModel.Show(
                        string.Format(Resources.Error_ImportModules_FailedToLoadDataFromJSfile,ex.Message),
                        MonBrandingUtils.FULL_APPLICATION_NAME,
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Error);
                    await MonInteractions.ShowMessageBox.Handle(vm);
                }
            }
        }

        public ICommand? ImportCommand
        {
            get => _importCommand;
            // RaiseAndSetIfChanged raises property change so bindings see the command once
            // InitializeCore assigns it.
            private set => this.RaiseAndSetIfChanged(ref _importCommand, value);
        }

        private async Task ExportHandler()
        {
            var dialog = new MonOpenSaveDialogViewModel
            {
                Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile,
                Filters = MonAdminUtils.GetCsvFileFilter(),
                InitialFileName = "opc_ua_aliases"
            };
            var fileResult = await MonInteractions.ShowOpenSaveDialog.Handle(dialog);
            if (fileResult == MonMessageBoxResult.OK)
            {
                try
                {
                    // The CSV is produced by a static manager method given this document's model.
                    // Its result is converted with ToString before writing.
                    var str = MonOpcUaManager.ExportAliasesCsv(Model);
                    // The first chosen file name is the target; write errors are caught and
                    // reported like import errors.
                    await System.IO.File.WriteAllTextAsync(dialog.FileNames![0], str.ToString(),
                        MonAdminUtils.FakeCancellation);
                }
                catch (Exception ex)
                {
                    var vm = MonMessageBoxViewModel.Show(
                        string.Format(Resources.Error_FailedToSaveFile,ex.Message),
                        MonBrandingUtils.FULL_APPLICATION_NAME,
                        MonMessageBoxButton.OK,
                        MonMessageBoxImage.Error);
                    await MonInteractions.ShowMessageBox.Handle(vm);
                }
            }
        }

        public ICommand? ExportCommand
        {
            get => _exportCommand;
            private set => this.RaiseAndSetIfChanged(ref _exportCommand, value);
        }

        public MonOpcUaAliasCollectionViewModel? Collection
        {
            get => _collection;
            // Collection and PropertyViewer stay null until InitializeCore assigns them.
            private set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public MonAliasPropertyViewerViewModel? PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }

    }
}
