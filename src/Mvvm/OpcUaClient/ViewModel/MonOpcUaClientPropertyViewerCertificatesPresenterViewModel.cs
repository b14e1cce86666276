/*
 * Supplies the property viewer with a certificates document for an OPC UA client device, and binds
 * each new document to this presenter before returning it.
 */
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Devices.OpcUaClient;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel
{
    public class MonOpcUaClientPropertyViewerCertificatesPresenterViewModel
        : MonPropertyViewerPresenterControlViewModel<MonOpcUaClientCertificatesDocumentViewModel, IMonOpcUaClientPrimaryDevice>
    {
        protected override MonOpcUaClientCertificatesDocumentViewModel CreateInnerViewModel(IMonOpcUaClientPrimaryDevice model)
        {
            MonOpcUaClientCertificatesDocumentViewModel result = new MonOpcUaClientCertificatesDocumentViewModel();
            result.SetBound(this);

            return result;
        }
    }
}
