/*
 * Collection view model that delegates listing, creation, deletion and copy-paste of text-ID items
 * to an adapter, which the subclass builds from the model. The bound view model is set in the
 * constructor, and the adapter is set in InitializeCore before base initialization runs. Cut is
 * disabled and a paste after cut throws. Search accepts every item and stays switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract class MonUniversalContextCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemModel,
        TModelAdapter> :
        MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, MonTextId, TItemModel>
        where TItemViewModel : MonContextCollectionItem<TItemModel>, IMonCollectionItemViewModelBase
        where TModel : class, IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : class, IMonSummaryTrackingObject, IMonTextIdObject, IMonProvideObjectMetaInfo
        where TModelAdapter : IMonUniversalContextCollectionAdapter<TItemModel>
    {
        private TModelAdapter _adapter;

        /// <summary>
        /// SetBound throws ArgumentNullException if bound is null, so no instance is built without
        /// one.
        /// </summary>
        protected MonUniversalContextCollectionViewModel(TBoundViewModel bound)
        {
            SetBound(bound);
        }

        protected override void InitializeCore(TModel model)
        {
            // GetItems reads _adapter, so the adapter is created before base initialization, which
            // may list items.
            _adapter = CreateAdapter(model);
            base.InitializeCore(model);
        }

        protected abstract TModelAdapter CreateAdapter(TModel model);

        protected override IEnumerable<TItemModel> GetItems()
        {
            return _adapter.GetItems();
        }

        protected override bool DefaultIsEditable => true;

        /// <summary>
        /// The adapter deletes synchronously, so a completed task is returned.
        /// </summary>
        protected sealed override Task ResolveDeleteItemsCore(IList<TItemModel> requiredItems)
        {
            _adapter.DeleteItems(requiredItems);
            return Task.CompletedTask;
        }

        protected sealed override Task ResolveDeleteSpanCore(int index, int count)
        {
            _adapter.DeleteSpan(index, count);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The new item gets the adapter's name template (or the short display name of the item
        /// kind) with the next free number; the command parameter is passed to the adapter.
        /// </summary>
        protected override Task<MonResolveNewItemResult<TItemModel>> ResolveCreateNewItem(object p)
        {
            // With no adapter template and p not a Type, the item kind's display name is used with
            // spaces removed; for example, "Access Rule" becomes "AccessRule".
            var template = _adapter.GetNameTemplate() ?? ((p as Type) ?? typeof(TItemModel)).GetDisplayName(true).Replace(" ", "");
            var newId = MonMosUtils.GetNextUniqueId(template, _adapter.GetItems().Select(x => x.ID));
            var item = _adapter.CreateItem(newId, p);
            // A null item from the adapter is reported by passing true as the result's second
            // argument.
            return Task.FromResult(new MonResolveNewItemResult<TItemModel>(item, item == null));
        }

        /// <summary>
        /// The copies get the names of their sources, made unique against the listed items.
        /// </summary>
        protected override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopyCore(
            IMonTrackingObject sourceContainer,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, MonTextId>> clipboard)
        {
            // A span copy takes its names from the source container's items in the clipboard span;
            // otherwise each clipboard entry supplies its own identity.
            var names = clipboard.IsSpan
                ? GetSpanItems(sourceContainer, clipboard).Select(x => GetItemIdentityAfterCopy(x)).ToArray()
                : clipboard.Data.Select(GetPasteItemIdentity).ToArray();
            // The wanted names are checked against the identities already listed and against the
            // adapter's ContainsId test.
            var newIds = MonMosUtils.EnsureNamesUniqueness(_adapter.GetItems().Select(GetItemIdentity), names, _adapter.ContainsId, true);

            // A span is copied by index and count; otherwise each source is located by joining the
            // clipboard's container path with the path from the source container to the subject.
            var result = clipboard.IsSpan
                ? _adapter.CopyItems(newIds, clipboard.Index, clipboard.Count)
                : _adapter.CopyItems(newIds, clipboard.Data
                    .Select(x => clipboard.ContainerPath.Concat(MonPathUtils.GetObjectPathToParent(sourceContainer, x.Subject)))
                    .ToArray());
            return Task.FromResult(new MonResolvePasteItemsResult<TItemModel>(result));
        }

        protected override IObservable<bool> CutCanItemsExecute()
        {
            // Keeps the Cut command disabled for this collection.
            return Observable.Return(false);
        }

        protected sealed override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(
            IMonTrackingObject container,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, MonTextId>> clipboard)
        {
            // Cut is disabled above, so a paste after cut is rejected.
            throw new NotSupportedException();
        }
        

        /// <summary>
        /// Every item matches the search criteria, and search itself is switched off.
        /// </summary>
        protected override Func<TItemViewModel, bool> CheckSearchCriteriaFunction => x => true;

        protected override Func<bool> IsSearchEnabled => () => false;
    }
}
