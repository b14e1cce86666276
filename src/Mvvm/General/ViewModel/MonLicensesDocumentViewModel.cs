/*
 * View model for the licenses document. It shows a license collection initialized from the shared
 * MonLicenseManagerModel.Default and offers two commands as toolbar buttons. Upload lets the user
 * pick several files, reads each one as text, sends them all in one request and reports the
 * per-file outcome. After a successful upload it offers a restart, and on Yes it reloads the
 * shared event log and license manager. Save device id writes the manager's device id as JSON to a
 * chosen file. The commands are created in InitializeCore and read by FillToolbar, so they must
 * exist before the toolbar is filled.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

using Avalonia.Controls;

using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.License;

using Newtonsoft.Json;

using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel {

    public class MonLicensesDocumentViewModel : MonDocumentViewModel<MonGeneralInfoModel> {

        #region Properties

        /// <summary>
        /// Taken from resources once, when the object is constructed.
        /// </summary>
        public override string Title { get; } = Resources.Text_Document_Licenses;

        private MonLicenseCollectionViewModel _collection;

        private ICommand _uploadLicenseCommand;

        private ICommand _saveDeviceIdCommand;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the collection and both commands; FillToolbar reads the command properties, so
        /// they must already be set.
        /// </summary>
        protected override void InitializeCore(MonGeneralInfoModel model) {
            base.InitializeCore(model);

            Collection = new MonLicenseCollectionViewModel();
            Collection.Initialize(MonLicenseManagerModel.Default);

            // CreateFromTask runs each handler asynchronously when its command executes.
            UploadLicenseCommand = ReactiveCommand.CreateFromTask(UploadLicenseHandler);
            SaveDeviceIdCommand = ReactiveCommand.CreateFromTask(SaveDeviceIdHandler);
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar) {
            base.FillToolbar(toolbar);

            MonToolbarButtonViewModel uploadLicenseButton = new MonToolbarButtonViewModel {
                Title = Resources.Text_Button_UploadLicense,
                Icon  = MonAdminConstants.IconUploadFile16
            };
            uploadLicenseButton.SetBound(this);
            // Observable.Return emits the command instance current at this moment once, so a later
            // reassignment of UploadLicenseCommand would not reach this button.
            uploadLicenseButton.Initialize(Observable.Return(UploadLicenseCommand));
            toolbar.Add(uploadLicenseButton);

            MonToolbarButtonViewModel saveDeviceIdButton = new MonToolbarButtonViewModel {
                Title = Resources.Text_Button_SaveDeviceId,
                Icon  = MonAdminConstants.IconSave16
            };
            saveDeviceIdButton.SetBound(this);
            saveDeviceIdButton.Initialize(Observable.Return(SaveDeviceIdCommand));
            toolbar.Add(saveDeviceIdButton);
        }

        /// <summary>
        /// Any dialog result other than OK leaves without writing. The device id is wrapped in
        /// MonDeviceId and serialized with the shared default JSON settings.
        /// </summary>
        private async Task SaveDeviceIdHandler() {
            MonOpenSaveDialogViewModel dialogModel = new MonOpenSaveDialogViewModel {
                InitialFileName = "my_device",
                Mode            = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile,
                Filters         = MonAdminUtils.GetDeviceIdFileFilter(),
            };

            MonMessageBoxResult result = await MonInteractions.ShowOpenSaveDialog.Handle(dialogModel);
            if (result != MonMessageBoxResult.OK) {
                return;
            }

            try {
                String json = JsonConvert.SerializeObject(new MonDeviceId(MonLicenseManagerModel.Default.DeviceId), MonJsonUtils.CreateDefaultSettings());
                // Writes to the first chosen path, since the dialog is in SaveFile mode.
                await System.IO.File.WriteAllTextAsync(dialogModel.FileNames[0], json);
            }
            catch (Exception exc) {
                // Serialization or write failures are shown in an error box and are not passed on
                // to the command.
                MonMessageBoxViewModel errorViewModel = MonMessageBoxViewModel.Show(String.Format(Resources.Error_FailedToSaveFile, exc.Message),
                                                                                    MonBrandingUtils.FULL_APPLICATION_NAME,
                                                                                    MonMessageBoxButton.OK,
                                                                                    MonMessageBoxImage.Error);

                await MonInteractions.ShowMessageBox.Handle(errorViewModel);
            }
        }

        /// <summary>
        /// Upload flow: choose files, read them, upload, report the result, then optionally restart
        /// and refresh.
        /// </summary>
        private async Task UploadLicenseHandler() {
            MonOpenSaveDialogViewModel dialogModel = new MonOpenSaveDialogViewModel {
                AllowMultiple = true,
                Mode          = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile,
                Filters       = MonAdminUtils.GetLicenseFilters()
            };

            MonMessageBoxResult result = await MonInteractions.ShowOpenSaveDialog.Handle(dialogModel);
            if (result != MonMessageBoxResult.OK) {
                return;
            }

            // Texts are kept in the same order as dialogModel.FileNames, so the server's per-file
            // States and Messages can be matched by index below.
            List<String> licenseFiles = new List<String>();
            foreach (String licenseFile in dialogModel.FileNames) {
                try {
                    String license = await System.IO.File.ReadAllTextAsync(licenseFile, MonAdminUtils.FakeCancellation);
                    licenseFiles.Add(license);
                }
                catch (Exception exc) {
                    MonMessageBoxViewModel errorViewModel = MonMessageBoxViewModel.Show(String.Format(Resources.Error_LicensesDocument_FailedToReadFile, licenseFile, exc.Message),
                                                                                        MonBrandingUtils.FULL_APPLICATION_NAME,
                                                                                        MonMessageBoxButton.OK,
                                                                                        MonMessageBoxImage.Error);

                    await MonInteractions.ShowMessageBox.Handle(errorViewModel);
                    return;
                }
            }

            // Every license text goes in a single request.
            var response = await Model.Client.UploadLicenseAsync(licenseFiles.ToArray(), MonAdminUtils.FakeCancellation, false);

            MonMessageBoxViewModel messageBoxViewModel;
            if (response.IsOk) {
                messageBoxViewModel = MonMessageBoxViewModel.Show("The license files were successfully uploaded to the server. To complete licensing, please restart or reinitialize the server. Do you want to do this immediately?",
                                                                  MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.YesNo, MonMessageBoxImage.Question);
            }
            else {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Resources.Text_LicensesDocument_SomeLicenseFilesNotUsed_);
                // Lists each file whose state is false as "name - message". Example: three files
                // with States [true, false, true] list only the second file.
                for (Int32 i = 0; i < dialogModel.FileNames.Length; i++) {
                    if (!response.States[i]) {
                        String fileName = System.IO.Path.GetFileName(dialogModel.FileNames[i]);
                        sb.AppendLine($"{fileName} - {response.Messages[i]}");
                    }
                }

                messageBoxViewModel = MonMessageBoxViewModel.Show(sb.ToString(), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
            }

            // The failure box offers only OK, so the restart below runs only after a successful
            // upload and a Yes answer.
            result = await MonInteractions.ShowMessageBox.Handle(messageBoxViewModel);
            if (result == MonMessageBoxResult.Yes) {
                await Model.Client.RestartAsync(MonAdminUtils.FakeCancellation, false);

                // reset true clears the cached log and refetches it from the start after the
                // restart. The shared license manager, which Collection was initialized from, is
                // then reloaded.
                await MonEventLogModel.Default.RefreshAsync(Model.Client, MonAdminUtils.FakeCancellation, true);
                await MonLicenseManagerModel.Default.RefreshAsync(Model.Client, MonAdminUtils.FakeCancellation);
            }
        }

        /// <summary>
        /// Set once in InitializeCore; the setter raises a change notification only when the value
        /// differs.
        /// </summary>
        public ICommand UploadLicenseCommand {
            get => _uploadLicenseCommand;
            private set => this.RaiseAndSetIfChanged(ref _uploadLicenseCommand, value);
        }

        public ICommand SaveDeviceIdCommand {
            get => _saveDeviceIdCommand;
            private set => this.RaiseAndSetIfChanged(ref _saveDeviceIdCommand, value);
        }

        public MonLicenseCollectionViewModel Collection {
            get => _collection;
            private set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        #endregion

    }

}
