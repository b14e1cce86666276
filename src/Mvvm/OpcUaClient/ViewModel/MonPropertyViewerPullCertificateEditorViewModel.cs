/*
 * Handles the property-viewer button that pulls a server certificate from the device's configured
 * OPC UA endpoint into the device. Once the user confirms, it discovers the server's endpoints and
 * picks the one that matches the device's security policy and mode. It then adds that endpoint's
 * certificate unless a certificate with the same thumbprint is already in the device's collection.
 * The workspace busy signal stays raised for the whole attempt, and problems are reported through
 * message boxes.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.Runtime.OpcUaClient;
using Opc.Ua;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel
{
    public class MonPropertyViewerPullCertificateEditorViewModel
        : MonPropertyViewerButtonEditorViewModel<IMonOpcUaClientPrimaryDevice, object>
    {
        /// <summary>
        /// The button carries no value of its own, so its default is null.
        /// </summary>
        protected override object DefaultValue => null;

        protected override async Task EditorCommandHandler()
        {
            IMonOpcUaClientPrimaryDevice model = _source;

            // The connection settings are read before the confirmation dialog, and discovery uses
            // these captured values.
            string endpointUrl = model.EndpointUrl;
            int timeout = model.RequestTimeout;
            // Both settings are converted to OPC UA stack terms so they can be compared directly
            // with the discovered endpoint descriptions.
            string securityPolicyUri = MonOpcUaClientUtils.GetSecurityPolicyUri(model.SecurityPolicy);
            MessageSecurityMode securityPolicyMode = MonOpcUaClientUtils.ConvertSecurityPolicyMode(model.SecurityPolicyMode);

            var result = await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(
                    string.Format(Resources.Text_PullCertificateEditorViewModel_DoYouReallyWant,
                        model.EndpointUrl, model.SecurityPolicy, model.SecurityPolicyMode),
                    MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.YesNo, MonMessageBoxImage.Question));

            // Any answer other than Yes stops the handler before the server is contacted.
            if (result != MonMessageBoxResult.Yes) return;

            // The workspace that shows the busy indicator is found through the object currently
            // selected in the enclosing property viewer.
            var parent = this.FindBound<IMonPropertyViewerViewModel>();
            MonWorkspaceViewModel outputViewModel = ((IMonBoundViewModelBase)parent.SelectedObject).FindBound<MonWorkspaceViewModel>();

            try
            {
                // Every path out of the try block, including the early returns, passes through
                // finally, so each increase is matched by a decrease.
                outputViewModel.IncreaseBusySignal();

                // Discovery runs on a thread-pool thread, so the UI is not blocked while it waits
                // on the server with the device's request timeout.
                EndpointDescription[] endpoints =
                    await Task.Run(() => MonOpcUaClientUtils.DiscoverEndpoints(endpointUrl, timeout));

                // An endpoint qualifies only if both its policy URI and its security mode match,
                // and the first qualifying endpoint is used.
                EndpointDescription endpoint = endpoints.FirstOrDefault(x =>
                    x.SecurityPolicyUri == securityPolicyUri && x.SecurityMode == securityPolicyMode);

                if (endpoint is null)
                {
                    await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(Resources.Text_PullCertificateEditor_SpecifiedPolicyNotSupported,
                            MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error));

                    return;
                }

                var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(endpoint.ServerCertificate);
                var certCollection = ((IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>)model).Collection;
                // The thumbprint serves as the certificate's identity for the duplicate check, and
                // a null collection skips the check entirely.
                if (certCollection?.GetItemById(new MonThumbprintId(cert.Thumbprint)) != null)
                {
                    await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(Resources.Text_PullCertificateEditor_CertificateWithSameThumbprintExists,
                            MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Asterisk));

                    return;
                }

                model.AddCertificate(cert, false);
            }
            catch (System.Exception ex)
            {
                // Errors from discovery, from parsing the certificate or from adding it all end
                // here, and the exception message is shown to the user.
                await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(
                        string.Format(Resources.Text_PullCertificateEditor_ErrorOccurredWhileTryingToPull, ex.Message),
                        MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Error));
            }
            finally
            {
                outputViewModel.DecreaseBusySignal();
            }
        }
    }
}
