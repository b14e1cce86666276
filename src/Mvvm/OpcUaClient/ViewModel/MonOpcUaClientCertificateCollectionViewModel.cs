/*
 * Exposes the certificates of an OPC UA client primary device to the shared SSL certificate
 * collection view model. It reads the items from the device and passes deletions back to the
 * device.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Devices.OpcUaClient;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel
{
    public class MonOpcUaClientCertificateCollectionViewModel
        : MonSslCertificateCollectionViewModel<IMonOpcUaClientPrimaryDevice>
    {
        protected override IEnumerable<MonX509Certificate> GetItems()
            => Model.Certificates;

        protected override Task ResolveDeleteItemsCore(IList<MonX509Certificate> requiredItems)
        {
            // The deletion finishes synchronously on the device, so the returned task is already
            // complete.
            Model.DeleteCertificates(requiredItems);

            return Task.CompletedTask;
        }
    }
}
