/*
 * Edits one connection's settings and lets the user test them. The test command is created in
 * InitializeCore, so it stays null until a model has been given. A test copies the model into a
 * new client, marks the view busy, waits a fixed delay, tries the connection and shows a success
 * or error message box. IsBusy is cleared afterwards whether the test succeeded or failed.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Connection.ViewModel
{
    public class MonEditConnectionSettingsViewModel : MonViewModelBase<MonManagerConnectionData> 
    {
        private bool _isBusy;
        private ICommand _testConnectionCommand;
        private bool _isHotEdit;
		protected override void InitializeCore(MonManagerConnectionData model)
		{
			base.InitializeCore(model);

			// A ReactiveCommand cannot execute while it is already running, so one test cannot
			// start on top of another.
			TestConnectionCommand = ReactiveCommand.CreateFromTask(async () => await TestConnectionHandler());
		}

        private async Task TestConnectionHandler()
        {
            var authClient = new MonClient();
            // The client is filled from the values currently being edited, so unsaved edits are
            // what gets tested. This runs before the try block, so an error here shows no message
            // box and leaves IsBusy unchanged.
            Model.FillClient(authClient);

            try
            {
                IsBusy = true;
                // The delay runs after IsBusy is set, so the busy state stays visible for at least
                // this long even when the test returns at once.
                await MonClock.WaitAsync(MonAdminConstants.DELAY_TIME);

                await authClient.TestConnectionAsync(
                    MonAdminUtils.FakeCancellation
                );

                await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(Resources.Msg_MonEditConnectionSettingsViewModel_test_connection_was_completed_successfully, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Asterisk));
            }
            catch (Exception e)
            {
                // The inner exception's message is shown when there is one, falling back to the
                // outer exception's message.
                await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(string.Format(Resources.Error_MonEditConnectionSettingsViewModel_test_connection_failed, e.InnerException?.Message ?? e.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error));
            }
            finally
            {
                IsBusy = false;
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        public bool IsHotEdit
        {
            get => _isHotEdit;
            set => this.RaiseAndSetIfChanged(ref _isHotEdit, value);
        }

        public ICommand TestConnectionCommand
        {
            get => _testConnectionCommand;
            set => this.RaiseAndSetIfChanged(ref _testConnectionCommand, value);
        }
    }
}
