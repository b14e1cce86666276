/*
 * Adapts the shared SSL certificates document to an OPC UA client primary device. It creates the
 * device-specific collection view model, reads the certificates from the device, and hands newly
 * added certificates back to the device.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Devices.OpcUaClient;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel
{
    public class MonOpcUaClientCertificatesDocumentViewModel
        : MonSslCertificatesDocumentViewModel<MonOpcUaClientCertificateCollectionViewModel,
            IMonOpcUaClientPrimaryDevice>
    {
        protected override MonOpcUaClientCertificateCollectionViewModel CreateCollectionViewModel(
            IMonOpcUaClientPrimaryDevice model) => new MonOpcUaClientCertificateCollectionViewModel();

        protected override IEnumerable<MonX509Certificate> GetCertificates(IMonOpcUaClientPrimaryDevice model)
            => model.Certificates;

        protected override void AddCertificates(IMonOpcUaClientPrimaryDevice model,
            IEnumerable<X509Certificate2> certificates, IEnumerable<bool> trusted)
        {
            // Both sequences are turned into arrays and passed as two parallel arrays, each in its
            // own enumeration order.
            model.AddCertificates(certificates.ToArray(), trusted.ToArray());
        }
    }
}
