/*
 * Collects a device identifier, either typed into DeviceIdText or loaded from a JSON file picked
 * through the open-file dialog interaction. The DeviceIdText setter builds a MonDeviceId and
 * records or clears a validation error. A WhenAnyValue subscription in the constructor turns "no
 * errors and a DeviceId present" into NextStepEnabled. Back is enabled from the start.
 */
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.License;
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using ReactiveUI;
using Newtonsoft.Json;
using Briretec.Mos.Administrator.Properties;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel
{
    public class MonDeviceIdStepViewModel : MonActivationWizardStepViewModelBase
    {
        private string _deviceIdText;
        private ICommand _openDeviceIdCommand;
        private MonDeviceId _deviceId;

        public MonDeviceIdStepViewModel()
        {
            OpenDeviceIdCommand = ReactiveCommand.CreateFromTask(OpenDeviceIdHandler);
            // An invalid entry leaves the last valid DeviceId in place. HasErrors is therefore
            // what blocks Next after a bad edit.
            this.WhenAnyValue(x => x.HasErrors, x => x.DeviceId, (hasErrors, deviceId) => !hasErrors && deviceId != null).Subscribe(OnNextEnabled);
            this.PreviousStepEnabled = true;
        }

        private async System.Threading.Tasks.Task OpenDeviceIdHandler()
        {
            var fileDialog = new MonOpenSaveDialogViewModel();
            fileDialog.Filters = MonAdminUtils.GetDeviceIdFileFilter();
            fileDialog.Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile;

            var fileDialogResult = await MonInteractions.ShowOpenSaveDialog.Handle(fileDialog);

            // Only an OK result reads the file, using the first selected name. The parsed Hash
            // goes through the DeviceIdText setter, so it is validated like typed input.
            if (fileDialogResult == MonMessageBoxResult.OK)
            {
                try
                {
                    var fileName = fileDialog.FileNames[0];
                    var fileContents = await System.IO.File.ReadAllTextAsync(fileName);
                    var deviceId = JsonConvert.DeserializeObject<MonDeviceId>(fileContents, MonJsonUtils.CreateDefaultSettings());
                    this.DeviceIdText = deviceId.Hash;
                }
                catch (Exception ex)
                {
                    // Any failure while reading or parsing reaches this branch, including JSON
                    // that yields no object and so fails on Hash. The exception text is shown in
                    // an error box, and DeviceIdText is left unchanged.
                    var confirmationBox = MonMessageBoxViewModel.Show(string.Format(Properties.Resources.Error_MonDeviceIdStepViewModel_FailedToOpenFile, ex.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                    await MonInteractions.ShowMessageBox.Handle(confirmationBox);
                }
            }
        }

        public ICommand OpenDeviceIdCommand { get => _openDeviceIdCommand; private set => this.RaiseAndSetIfChanged(ref _openDeviceIdCommand, value); }

        private void OnNextEnabled(bool nextValue)
        {
            this.NextStepEnabled = nextValue;
        }

        public MonDeviceId DeviceId { get => _deviceId; private set => this.RaiseAndSetIfChanged(ref _deviceId, value); }

        public string DeviceIdText
        {
            get => _deviceIdText; set
            {
                // Validation happens by constructing MonDeviceId. A throw keeps the old DeviceId
                // and adds an error, while success replaces DeviceId and removes the error. The
                // text is stored either way, so the user's input stays visible.
                try
                {
                    this.DeviceId = new MonDeviceId(value);
                    RemoveError(nameof(DeviceIdText));

                }
                catch
                {
                    AddError(nameof(DeviceIdText), Properties.Resources.Error_MonDeviceIdStepViewModel_EnteredDeviceIdIsIncorrect, true);
                }

                this.RaiseAndSetIfChanged(ref _deviceIdText, value);
            }
        }
    }
}
