/*
 * Presents the parameters of a REST requester as an editable collection of parameter item view
 * models. Reads come from Parameters; creation and deletion go directly to the requester, and each
 * call completes synchronously inside a finished task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.DataConnectors;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonRestParameterCollectionViewModel : MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel, MonRestParameterItemViewModel, MonRestRequester,
        MonUidId, IMonRestParameter>
    {
        protected override IEnumerable<IMonRestParameter> GetItems()
        {
            return Model.Parameters;
        }

        protected override MonRestParameterItemViewModel CreateItemViewModel()
        {
            return new MonRestParameterItemViewModel();
        }

        protected override Task<MonResolveNewItemResult<IMonRestParameter>> ResolveCreateNewItem(object p)
        {
            // AddParameter takes no arguments, so any initial name, value or kind comes from the
            // requester; the false flag goes into the result as is.
            return Task.FromResult(new MonResolveNewItemResult<IMonRestParameter>(Model.AddParameter(), false));
        }

        protected override Task ResolveDeleteItemsCore(IList<IMonRestParameter> requiredItems)
        {
            // The caller's list itself is passed on, not a copy as with header deletion.
            Model.RemoveParameters(requiredItems);
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            // Span deletion forwards index and count without checking them against the parameter
            // count.
            Model.RemoveParameters(index, count);
            return Task.CompletedTask;
        }
    }
}
