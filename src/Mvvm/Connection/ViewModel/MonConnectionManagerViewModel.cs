/*
 * View model for a connection manager that loads saved connections from a connection file and
 * connects an admin client to the selected one. InitializeCore builds the connection collection
 * and a connect command that is enabled only while something is selected. Connecting fills the
 * client from the selected model and routes the client's certificate-validation events to the UI
 * thread, where the user may be prompted. It then reads system info, refreshes the event log and
 * license models, and opens the workspace window. Any failure disconnects the client and shows the
 * error in a message box.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Certificates;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.Utils;
using Org.BouncyCastle.Security;
using ReactiveUI;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Connection.ViewModel
{
    public class MonConnectionManagerViewModel : MonViewModelBase<MonConnectionFile>
    {
        private bool _isBusy;
        private IDisposable _serverCertValidationDisposable;
        private ICommand _connectCommand;
        private Version _version;


        /// <summary>
        /// Releases the certificate-event subscription and the connection collection after the base
        /// cleanup; the null checks cover disposal before a connect or before construction
        /// finished.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _serverCertValidationDisposable?.Dispose();
            Connections?.Dispose();
        }


        public MonConnectionManagerViewModel()
        {
            Connections = new();
        }


        protected override void InitializeCore(MonConnectionFile file)
        {
            base.InitializeCore(file);
            // The reported version comes from the assembly that defines MonClient, not from this
            // view model's assembly.
            Version = typeof(MonClient).Assembly.GetName().Version;
            MonConnectionManager manager = new(file);
            Connections.Initialize(manager);

            // The command is built after Connections is initialized, because its can-execute
            // observable reads Connections.SelectedItems.
            ConnectCommand = ReactiveUI.ReactiveCommand.CreateFromTask(async () => await ConnectHandler(), ConnectCanExecute());
        }


        private async Task ConnectHandler()
        {
            // ConnectCanExecute keeps the command disabled unless at least one item is selected,
            // so First normally finds an item; only the first of several selections is used.
            var selected = Connections.SelectedItems.First();
            // The name is passed as a delegate that reads selected.Model.Name, so a later rename
            // of that model is seen when it is called.
            MonAdminClient client = new(() => selected.Model.Name);
           
            try
            {
                IsBusy = true;

                Connections.SelectedItems.First().Model.FillClient(client);

                // Validation requests are turned into an observable and handled on the main thread
                // so the prompt can show UI.
                var observable = Observable.FromEventPattern<MonCertificateValidationEventArgs>(client, nameof(MonAdminClient.ServerCertificateValidatingForAsync));
                _serverCertValidationDisposable = observable.ObserveOn(ReactiveUI.RxApp.MainThreadScheduler).Do(async e =>
                {
                    try
                    {
                        await Observable.FromAsync(async () => await ServerCertificateValidating(e.Sender, e.EventArgs));
                    }
                    finally
                    {
                        // Setting the Signal in finally releases anything waiting on it even when
                        // the validation handler throws.
                        e.EventArgs.Signal.Set();
                    }
                }).Subscribe();

                await client.ConnectAsync(MonAdminUtils.FakeCancellation, true);

                var result = await ReadSystemInfo(client, MonAdminUtils.FakeCancellation);
                MonAdminUtils.UpdateTimeZones(result.SystemTimeZones);

                await MonEventLogModel.Default.RefreshAsync(client, MonAdminUtils.FakeCancellation, true);
                await MonLicenseManagerModel.Default.RefreshAsync(client, MonAdminUtils.FakeCancellation);

                await MonInteractions.ShowWorkspaceWindow.Handle(client);
            }
            catch (Exception ex)
            {
                // Errors from Disconnect are swallowed so the user sees the original connect
                // failure.
                try
                {
                    client.Disconnect();
                }
                catch { }
                string message = ex.Message;
                // When the exception wraps another, the inner message is shown instead, since it
                // usually names the real cause.
                if (ex.InnerException != null)
                {
                    message = ex.InnerException.Message;
                }
                MonMessageBoxViewModel m = MonMessageBoxViewModel.Show(message, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(m);
            }
            finally
            {
                // IsBusy is cleared on every path, success or error.
                IsBusy = false;
            }
        }


        /// <summary>
        /// Checks run in this order: a loopback host is accepted with no prompt, then a thumbprint
        /// already in the trusted folder, and otherwise the user is asked. A rejection sets Error
        /// and Accept false.
        /// </summary>
        public async Task ServerCertificateValidating(object sender, MonCertificateValidationEventArgs e)
        {
            MonAdminClient client = (MonAdminClient)sender;

            static bool IsLocalhost(string host)
            {
                if (String.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (!IPAddress.TryParse(host, out IPAddress address))
                {
                    return false;
                }

                return IPAddress.IsLoopback(address);
            }

            if (IsLocalhost(client.Host))
            {
                e.Accept = true;
            }
            else if (MonCertificateUtils.IsTrustedCertificate(MonAdminUtils.TrustedCertificatesFolderPath, e.Certificate.Thumbprint))
            {
                e.Accept = true;
            }
            else
            {
                // The file name is the certificate's hash string plus ".der".
                string path = Path.Combine(MonAdminUtils.TrustedCertificatesFolderPath, e.Certificate.GetCertHashString() + ".der");

                // Backs the extra "view certificate" button and opens the platform certificate
                // dialog for the certificate being validated.
                void DisplayCertificateAction()
                {
                    System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(e.Certificate);
                }

                string message = String.Format(Resources.Text_MonConnectionViewModel_CertValidationMessage, e.Certificate.GetCertHashString());
                MonMessageBoxViewModel m = MonMessageBoxViewModel.ShowEx(message, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.YesNo, MonMessageBoxImage.Exclamation, button1Visibility: true, button1Content: Resources.Text_MonConnectionViewModel_ViewCertificateButton, button1Click: DisplayCertificateAction);
                MonMessageBoxResult result = await MonInteractions.ShowMessageBox.Handle(m);


                // Accepting stores the certificate as DER under the trusted folder, named by its
                // hash, so the thumbprint check accepts it on the next connect.
                if(result == MonMessageBoxResult.Yes)
                {
                    e.Accept = true;
                    try
                    {
                        // If saving fails, Accept stays true, so this connection goes ahead and
                        // only the error is reported.
                        MonCertificateUtils.SaveAsDer(path, DotNetUtilities.FromX509Certificate(e.Certificate));
                    }
                    catch (Exception ex)
                    {
                        MonMessageBoxViewModel me = MonMessageBoxViewModel.Show(String.Format(Resources.Error_MonConnectionViewModel_FailedToSaveCertificateInTrustedCertificateStore, ex.Message), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error);
                        await MonInteractions.ShowMessageBox.Handle(me);
                    }
                }
                else
                {
                    e.Error = Resources.Error_MonConnectionViewModel_ServerCertWasRejected;
                    e.Accept = false;
                }
            }
        }


        private IObservable<bool> ConnectCanExecute()
        {
            // WhenAnyValue re-evaluates whenever SelectedItems.Count changes, so the command turns
            // on at 1 selection and off at 0.
            return this.WhenAnyValue(x => x.Connections.SelectedItems.Count)
                .Select(count => count > 0);
        }


        private async Task<MonGetSystemInfoResponse> ReadSystemInfo(MonAdminClient client, CancellationToken cancellationToken)
        {
            // Queries the server through MonServerProxy using a fresh MonConnectionData copied
            // from the connected client's host, port, credentials and timeout, plus its version
            // and socket handler.
            return await MonServerProxy.GetSystemInfoAsync(new MonConnectionData { Host = client.Host, Password = client.Password, Port = client.Port, Timeout = client.Timeout, Username = client.UserName }, client.ClientVersion, client.SocketHandler, cancellationToken);
        }

        /// <summary>
        /// True while ConnectHandler runs; the setter raises change notification only when the
        /// value differs.
        /// </summary>
        public bool IsBusy { get => _isBusy; private set => this.RaiseAndSetIfChanged(ref _isBusy, value); }

        public ICommand ConnectCommand { get => _connectCommand; private set => this.RaiseAndSetIfChanged(ref _connectCommand, value); }

        public MonConnectionCollectionViewModel Connections { get; }
        public Version Version { get => _version; private set => this.RaiseAndSetIfChanged(ref _version, value); }
    }
}
