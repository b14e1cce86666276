/*
 * Specializes the shared SSL certificate document for the OPC UA manager. It creates the OPC UA
 * certificate collection, reads the manager's certificate list, and passes newly added
 * certificates to the manager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaCertificateDocumentViewModel : MonSslCertificatesDocumentViewModel<
        MonOpcUaCertificateCollectionViewModel, MonOpcUaManager>
    {
        protected override MonOpcUaCertificateCollectionViewModel CreateCollectionViewModel(MonOpcUaManager model)
        {
            // The collection is created empty here; the model parameter is not used in this
            // method.
            return new MonOpcUaCertificateCollectionViewModel();
        }

        protected override IEnumerable<MonX509Certificate> GetCertificates(MonOpcUaManager model)
        {
            return model.Certificates;
        }

        protected override void AddCertificates(MonOpcUaManager model, IEnumerable<X509Certificate2> certificates,
            IEnumerable<bool> trusted)
        {
            // Both sequences are turned into arrays, so each is enumerated once here, and they are
            // passed side by side to the manager in the order they yield.
            model.AddCertificates(certificates.ToArray(), trusted.ToArray());
        }
    }
}
