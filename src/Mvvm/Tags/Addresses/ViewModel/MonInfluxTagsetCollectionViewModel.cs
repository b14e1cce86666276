/*
 * Backs the editable tag-set list of an Influx address wrapper. Items come from the wrapper's
 * TagSet, and adding or deleting an item calls AddTag or RemoveTags on the wrapper. The list
 * therefore changes the wrapper in place, and the address editor's GetResult later reads those
 * changes. Copy, cut, paste and search are all switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Stores.Influx.DataAddresses;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonInfluxTagsetCollectionViewModel : MonCommonCollectionViewModel<
        MonInfluxTagsetCollectionItemViewModel, 
        MonInfluxConnectorAddressWrapper,
        MonInfluxConnectorTagAddressTuplePrototype, 
        int, int>
    {
        protected override IEnumerable<MonInfluxConnectorTagAddressTuplePrototype> GetItems()
        {
            return Model.TagSet;
        }

        protected override MonInfluxTagsetCollectionItemViewModel CreateItemViewModel()
        {
            return new MonInfluxTagsetCollectionItemViewModel();
        }

        protected override bool DefaultIsEditable => true;

        protected override Task<MonResolveNewItemResult<MonInfluxConnectorTagAddressTuplePrototype>> ResolveCreateNewItem(object p)
        {
            // The wrapper creates and stores the new tag. The result only hands that tag back as
            // an already completed task, since nothing here is asynchronous.
            var newTag = Model.AddTag();
            return Task.FromResult(new MonResolveNewItemResult<MonInfluxConnectorTagAddressTuplePrototype>(newTag));
        }

        protected override Task<MonResolveDeleteItemsResult<MonInfluxTagsetCollectionItemViewModel>> ResolveDeleteItems(IList<MonInfluxTagsetCollectionItemViewModel> requiredItems)
        {
            // Every requested item is reported as deleted, with no check of what RemoveTags
            // actually removed.
            Model.RemoveTags(requiredItems.Select(x => x.Model));
            return Task.FromResult(new MonResolveDeleteItemsResult<MonInfluxTagsetCollectionItemViewModel>(requiredItems));
        }

        protected override int GetClipboardContainer()
        {
            // Copy, cut and paste are turned off. Their CanExecute streams each emit one false,
            // and every resolve method for them, like this one, throws NotSupportedException.
            throw new System.NotSupportedException();
        }

        protected override Task<MonResolveCopyDataResult<int>> ResolveCopyData(IList<MonInfluxTagsetCollectionItemViewModel> requiredItems)
        {
            throw new System.NotSupportedException();
        }

        protected override IObservable<bool> CopyItemsCanExecute()
        {
            // A single false value keeps the copy command disabled.
            return Observable.Return(false);
        }

        protected override Task<MonResolveCopyDataResult<int>> ResolveCutData(IList<MonInfluxTagsetCollectionItemViewModel> requiredItems)
        {
            throw new System.NotSupportedException();
        }

        protected override IObservable<bool> CutCanItemsExecute()
        {
            return Observable.Return(false);
        }

        protected override Task<MonResolvePasteItemsResult<MonInfluxConnectorTagAddressTuplePrototype>> ResolvePasteAfterCopy(MonClipboardData<int, int> clipboard)
        {
            throw new System.NotSupportedException();
        }

        protected override Task<MonResolvePasteItemsResult<MonInfluxConnectorTagAddressTuplePrototype>> ResolvePasteAfterCut(MonClipboardData<int, int> clipboard)
        {
            throw new System.NotSupportedException();
        }

        protected override IObservable<bool> PasteItemsCanExecute()
        {
            return Observable.Return(false);
        }

        protected override Func<MonInfluxTagsetCollectionItemViewModel, bool> CheckSearchCriteriaFunction
            => (x => true);

        protected override Func<bool> IsSearchEnabled
            => (() => false);
    }
}
