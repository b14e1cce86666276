/*
 * Defines an abstract collection view model over a model that owns X509 certificates, with
 * subclasses choosing the model type. Items are plain collection items, creation is turned off and
 * unsupported, search is disabled and matches everything, and deleting a span goes straight to the
 * model.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel
{
    public class MonSslCertificateCollectionItemViewModel : MonCollectionItem<MonX509Certificate>
    {
        public MonSslCertificateCollectionItemViewModel()
        {
        }
    }

    public abstract class MonSslCertificateCollectionViewModel<TModel>
        : MonSimplifiedContextCollectionViewModel<IMonViewModelBase, MonSslCertificateCollectionItemViewModel, TModel, MonThumbprintId, MonX509Certificate>
        where TModel : IMonX509CertificateOwner, IMonSummaryTrackingObject, IMonHierarchicalNode<MonX509Certificate>
    {
        protected MonSslCertificateCollectionViewModel()
        {
        }

        protected override MonSslCertificateCollectionItemViewModel CreateItemViewModel()
        {
            return new MonSslCertificateCollectionItemViewModel();
        }
        
        protected override bool DefaultIsEditable => true;

        /// <summary>
        /// Emits a single false, so the condition for creating a new item is never met.
        /// </summary>
        protected override IObservable<bool> CreateItemCanExecute()
        {
            return Observable.Return(false);
        }

        /// <summary>
        /// Pairs with the false create condition, since certificates cannot be created in this view
        /// model and a direct call throws.
        /// </summary>
        protected override Task<MonResolveNewItemResult<MonX509Certificate>> ResolveCreateNewItem(object p)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes index and count to the model unchanged and does the work synchronously, so an
        /// already completed task is returned.
        /// </summary>
        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            Model.DeleteCertificates(index, count);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Accepts every item, and IsSearchEnabled also reports search as off.
        /// </summary>
        protected override Func<MonSslCertificateCollectionItemViewModel, bool> CheckSearchCriteriaFunction
        {
            get { return x => true; }
        }

        protected override Func<bool> IsSearchEnabled => () => false;
    }
}
