/*
 * Supplies the certificate list page of the OPC UA property viewer: when the presenter builds its
 * inner view, it creates a certificate document tied back to this presenter through SetBound.
 */
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaPropertyViewerCertificatesPresenterViewModel : MonPropertyViewerPresenterControlViewModel<MonOpcUaCertificateDocumentViewModel, MonOpcUaManager>
    {
        protected override MonOpcUaCertificateDocumentViewModel CreateInnerViewModel(MonOpcUaManager model)
        {
            MonOpcUaCertificateDocumentViewModel result = new MonOpcUaCertificateDocumentViewModel();
            result.SetBound(this);
            return result;
        }
    }
}
