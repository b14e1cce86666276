/*
 * Top-level general document for a connection's MonGeneralInfoModel. Initializing it starts a
 * status check, creates the reinitialize command, and builds the event log and license child
 * documents, each bound to this document and given the same model. Reinitializing asks for a
 * Yes/No confirmation, restarts the server through the model's client, then refreshes the shared
 * event log and license manager models in turn. Disposing the document also disposes its model.
 */
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using ReactiveUI;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{
    public class MonGeneralDocumentViewModel : MonContextDocumentViewModel<MonGeneralInfoModel>
    {
        private ICommand _reinitializeServerCommand;
        private MonEventLogDocumentViewModel _eventLog;
        private MonLicensesDocumentViewModel _licenses;

        public override void Dispose()
        {
            base.Dispose();

            // The null-conditional guard avoids an exception when Dispose runs before any model
            // has been set.
            Model?.Dispose();
        }

        protected override void InitializeCore(MonGeneralInfoModel model)
        {
            base.InitializeCore(model);

            model.DoCheckStatus();

            ReinitializeServerCommand = ReactiveCommand.CreateFromTask(ReinitializeServerHandler);

            EventLog = new MonEventLogDocumentViewModel();
            // Each child document is bound to this one before Initialize runs its InitializeCore,
            // and every child receives the same model instance.
            EventLog.SetBound(this);
            EventLog.Initialize(model);
            
            Licenses = new MonLicensesDocumentViewModel();
            Licenses.SetBound(this);
            Licenses.Initialize(model);
        }

        private async Task ReinitializeServerHandler()
        {
            var messageBoxViewModel = MonMessageBoxViewModel.Show(Properties.Resources.Text_GeneralDocument_ServerWillReinitializeImmediately, MonBrandingUtils.FULL_APPLICATION_NAME,
              MonMessageBoxButton.YesNo, MonMessageBoxImage.Question);

            var messageBoxResult = await MonInteractions.ShowMessageBox.Handle(messageBoxViewModel);

            // Only Yes continues, so No or closing the box leaves the server untouched.
            if (messageBoxResult == MonMessageBoxResult.Yes)
            {
                // The three calls are awaited in order, so the shared models are refreshed only
                // after the restart call completes. The event log refresh passes true here,
                // whereas the event log document's own refresh command passes false.
                await Model.Client.RestartAsync(MonAdminUtils.FakeCancellation, false);  
                await MonEventLogModel.Default.RefreshAsync(Model.Client, MonAdminUtils.FakeCancellation, true);
                await MonLicenseManagerModel.Default.RefreshAsync(Model.Client, MonAdminUtils.FakeCancellation);
            }
        }

        /// <summary>
        /// Client data-load notifications are deliberately ignored by this document.
        /// </summary>
        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
        }

        public override string Title => null;
        public ICommand ReinitializeServerCommand { get => _reinitializeServerCommand; private set => this.RaiseAndSetIfChanged(ref _reinitializeServerCommand, value); }
        public MonEventLogDocumentViewModel EventLog { get => _eventLog; private set => this.RaiseAndSetIfChanged(ref _eventLog, value); }
        public MonLicensesDocumentViewModel Licenses { get => _licenses; private set => this.RaiseAndSetIfChanged(ref _licenses, value); }
    }
}
