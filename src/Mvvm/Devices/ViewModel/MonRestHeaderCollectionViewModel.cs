/*
 * Presents the headers of a REST channel as an editable collection of header item view models.
 * Items are read from the channel's Headers, while adding and deleting call straight into the
 * channel. Every operation finishes synchronously, and its result is wrapped in an already
 * completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.DataConnectors;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonRestHeaderCollectionViewModel : MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel, MonRestHeaderItemViewModel, MonRestChannel, MonUidId, IMonRestSharedHeader>
    {
        protected override IEnumerable<IMonRestSharedHeader> GetItems()
        {
            return Model.Headers;
        }

        protected override MonRestHeaderItemViewModel CreateItemViewModel()
        {
            return new MonRestHeaderItemViewModel();
        }

        protected override Task<MonResolveNewItemResult<IMonRestSharedHeader>> ResolveCreateNewItem(object p)
        {
            // Each new header starts with fixed placeholder name and value text; the false flag is
            // passed through to the result unchanged.
            return Task.FromResult(new MonResolveNewItemResult<IMonRestSharedHeader>(Model.AddHeader("x-header", "x-text"), false));
        }

        protected override Task ResolveDeleteItemsCore(IList<IMonRestSharedHeader> requiredItems)
        {
            // ToArray copies the requested items, so the channel receives a snapshot rather than
            // the caller's list, which it could otherwise see change while headers are removed.
            Model.RemoveHeaders(requiredItems.ToArray());
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            // The index and count are forwarded as given, with no range check here; bounds are
            // left to the channel.
            Model.RemoveHeaders(index, count);
            return Task.CompletedTask;
        }
    }
}
