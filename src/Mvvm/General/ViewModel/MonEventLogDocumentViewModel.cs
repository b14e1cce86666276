/*
 * Builds the event log document over the shared MonEventLogModel.Default: a list view model, a
 * refresh command, a save-to-file command and the toolbar entries that expose them. InitializeCore
 * must run first, because FillToolbar wraps the commands it creates in toolbar buttons.
 * FillToolbar also adds three labels whose text follows the model's error, warning and message
 * counts. Saving is enabled only while the list's SourceItems holds at least one item. It asks for
 * a target file through the save-dialog interaction and writes the model's generated text there.
 * If the write throws, it shows an error message box instead.
 */
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.Toolbar;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.License.Models;
using Briretec.Mos.License.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{
    public class MonEventLogDocumentViewModel : MonDocumentViewModel<MonGeneralInfoModel>
    {
        private MonEventLogCollectionViewModel _collection;
        private ICommand _refreshCommand;
        private ICommand _saveCommand;

        public override string Title { get; } = "Event Log";

        protected override void InitializeCore(MonGeneralInfoModel model)
        {
            base.InitializeCore(model);

            RefreshCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // Refreshes the same shared default model that the collection below is initialized
                // with, using this document's client.
                await MonEventLogModel.Default.RefreshAsync(model.Client, MonAdminUtils.FakeCancellation, false);
            });

            // The enable condition reads Count through the Collection property path, and
            // Collection is only assigned a few lines below. For example, 0 items leaves Save
            // disabled and 1 or more enables it.
            SaveCommand = ReactiveCommand.CreateFromTask(SaveHandler,
                this.WhenAnyValue(x => x.Collection.SourceItems.Count, (count) => count > 0));

            Collection = new MonEventLogCollectionViewModel();
            Collection.Initialize(MonEventLogModel.Default);
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            base.FillToolbar(toolbar);

            var saveButton = new MonToolbarButtonViewModel
            {
                Title = Properties.Resources.Text_Button_SaveAs,
                Icon = MonAdminConstants.IconSave16
            };
            // Binds the button to this document before initializing it. Observable.Return gives a
            // single-value stream, so the button receives the SaveCommand instance that
            // InitializeCore created. The cast fixes the stream's element type to ICommand.
            saveButton.SetBound(this);
            saveButton.Initialize(Observable.Return((ICommand)SaveCommand));

            toolbar.Add(saveButton);

            var refreshButton = new MonToolbarButtonViewModel
            {
                Title = Properties.Resources.Text_Button_Refresh,
                Icon = MonAdminConstants.IconRefresh16
            };
            refreshButton.SetBound(this);
            refreshButton.Initialize(Observable.Return((ICommand)RefreshCommand));

            toolbar.Add(refreshButton);

            // Each count becomes label text built here rather than taken from resources. For
            // example, an ErrorsCount of 3 becomes "3 Errors". The label updates whenever the
            // shared model raises a change for that property.
            var errorsObservable = MonEventLogModel.Default.WhenAnyValue(x => x.ErrorsCount)
                .Select((counter) => { return $"{counter} Errors"; });

            var errorsCounter = new MonToolbarLabelViewModel
            {
                ShowIcon = true,
                Icon = MonAdminConstants.IconStatusAlert16
            };
            errorsCounter.SetBound(this);
            errorsCounter.InitializeUnknown(errorsObservable);

            toolbar.Add(errorsCounter);

            var warningsObservable = MonEventLogModel.Default.WhenAnyValue(x => x.WarningsCount)
                .Select((counter) => { return $"{counter} Warnings"; });

            var warningsCounter = new MonToolbarLabelViewModel
            {
                ShowIcon = true,
                Icon = MonAdminConstants.IconStatusWarning16
            };
            warningsCounter.SetBound(this);
            warningsCounter.InitializeUnknown(warningsObservable);

            toolbar.Add(warningsCounter);

            var messagesObservable = MonEventLogModel.Default.WhenAnyValue(x => x.MessagesCount)
                .Select((counter) => { return $"{counter} Messages"; });

            var messagesCounter = new MonToolbarLabelViewModel
            {
                ShowIcon = true,
                Icon = MonAdminConstants.IconStatusInformation16
            };
            messagesCounter.SetBound(this);
            messagesCounter.InitializeUnknown(messagesObservable);

            toolbar.Add(messagesCounter);
        }

        /// <summary>
        /// The private setter raises a change notification, so bindings see the command that
        /// InitializeCore assigns.
        /// </summary>
        public ICommand RefreshCommand { get => _refreshCommand; private set => this.RaiseAndSetIfChanged(ref _refreshCommand, value); }

        /// <summary>
        /// Runs as the SaveCommand body: it configures a save dialog, awaits the user's choice,
        /// then writes the log text or reports the failure.
        /// </summary>
        private async Task SaveHandler()
        {
            var fileDialogViewModel = new MonOpenSaveDialogViewModel();
            fileDialogViewModel.Filters = MonAdminUtils.GetTextFileFilter();
            fileDialogViewModel.InitialFileName = MonAdminUtils.GetDefaultFileName("event_log");
            fileDialogViewModel.Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile;

            var fileDialogResult = await MonInteractions.ShowOpenSaveDialog.Handle(fileDialogViewModel);

            // Any result other than OK, such as a cancelled dialog, ends the handler without
            // writing anything.
            if (fileDialogResult == MonMessageBoxResult.OK)
            {
                // The text is generated from the shared model's current contents at the moment the
                // user confirms, not from this view model's list.
                var sb = MonEventLogModel.Default.GenerateText();

                try
                {
                    // Only the first returned file name is used, and an existing file at that path
                    // is overwritten.
                    await File.WriteAllTextAsync(fileDialogViewModel.FileNames[0], sb.ToString());
                }
                catch (Exception e)
                {
                    // Any exception from the write is caught and its message is formatted into the
                    // localized error text. It is not rethrown, so the command completes normally
                    // after the message box closes.
                    var msgBox = MonMessageBoxViewModel.Show(string.Format(Properties.Resources.Error_FailedToSaveFile, e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                    await MonInteractions.ShowMessageBox.Handle(msgBox);
                }
            }
        }
        public ICommand SaveCommand { get => _saveCommand; private set => this.RaiseAndSetIfChanged(ref _saveCommand, value); }
        public MonEventLogCollectionViewModel Collection { get => _collection; private set => this.RaiseAndSetIfChanged(ref _collection, value); }
    }
}
