/*
 * Supplies the OPC UA manager's certificates to the shared SSL certificate collection. Deletion is
 * forwarded to the manager and completes synchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaCertificateCollectionViewModel : MonSslCertificateCollectionViewModel<MonOpcUaManager>
    {
        protected override IEnumerable<MonX509Certificate> GetItems()
        {
            return Model.Certificates;
        }

        protected override Task ResolveDeleteItemsCore(IList<MonX509Certificate> requiredItems)
        {
            // The selected certificates go to the manager unchanged, and an already completed task
            // is returned.
            Model.DeleteCertificates(requiredItems);
            return Task.CompletedTask;
        }
    }
}
