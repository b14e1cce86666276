/*
 * Shows the leaves of one tree node as an editable, searchable list. Every read and write of the
 * leaves goes through an adapter made by the derived class in InitializeCore: listing, deleting,
 * creating, copying and moving. Items are identified by their (ID, AlphanumericId) pair. New and
 * pasted items get names made unique against the node's existing leaves before the adapter creates
 * or copies them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    // 트리 컬렉션 베이스 (엔티티)
    public abstract class MonOrganizedContextCollection<TItemViewModel, TModel, TItemModel, TModelAdapter> : MonTrackedCollectionViewModel<IMonTreeItemViewModel<IMonViewModelBase, TModel>, TItemViewModel, TModel, MonTextId, TItemModel> 
        where TModel : IMonSummaryTrackingObject, IMonHierarchicalNode<TItemModel>, IMonUniqueObject<MonTextId>
        where TItemModel : IMonSummaryTrackingObject, IMonTextIdObject
        where TItemViewModel : MonViewModelBase<TItemModel>, IMonCollectionItemViewModelBase, IMonIndexInfoProvider 
        where TModelAdapter : IMonOrganizedCollectionAdapter<IMonTextIdObject, TItemModel>
    {
        /// <summary>
        /// Stays null until InitializeCore runs, so GetItems, the delete and paste overrides and
        /// Adapter can only be used after initialization.
        /// </summary>
        private TModelAdapter _adapter;

        protected override (MonTextId Id, MonAlphanumericExpression) GetItemIdentity(TItemModel model)
            => (model.ID, model.AlphanumericId);

        protected override (MonTextId, MonAlphanumericExpression) GetItemIdentityAfterCopy(IMonTextIdObject model)
            => (model.ID, model.AlphanumericId);

        protected override (MonTextId, MonAlphanumericExpression) GetItemIdentityAfterCut(IMonTextIdObject model)
            => (model.ID, model.AlphanumericId);

        protected override (MonTextId, MonAlphanumericExpression) GetPasteItemIdentity(MonContextCollectionClipboardModel<TItemModel, MonTextId> x)
            => (x.Subject.ID, x.Subject.AlphanumericId);

        protected override bool DefaultIsEditable => true;

        protected abstract TModelAdapter CreateAdapter(TModel model);

        protected override void InitializeCore(TModel model)
        {
            // Set before calling the base, so any override the base initialization reaches, such
            // as GetItems, already finds the adapter.
            _adapter = this.CreateAdapter(model);

            base.InitializeCore(model);
        }

        protected sealed override IEnumerable<TItemModel> GetItems()
        {
            return _adapter.GetLeafs();
        }

        protected override Task ResolveDeleteItemsCore(IList<TItemModel> requiredItems)
        {
            _adapter.DeleteLeafs(requiredItems);
            return Task.CompletedTask;
        }

        protected override Task ResolveDeleteSpanCore(int index, int count)
        {
            _adapter.DeleteLeafs(index, count);
            return Task.CompletedTask;
        }

        /// <summary>
        /// An item matches when the original text of its alphanumeric id contains the SearchText of
        /// the nearest bound document view model. string.Contains compares ordinally, so the match
        /// is case-sensitive.
        /// </summary>
        protected override Func<TItemViewModel, bool> CheckSearchCriteriaFunction
            => x => x.Model.AlphanumericId.Orgininal.Contains(MonExtensionUtils.FindBound<IMonContextDocumentViewModel<IMonTrackingObject>>(this).SearchText);

        /// <summary>
        /// Search is on only while that document's SearchText is neither null nor empty.
        /// </summary>
        protected override Func<bool> IsSearchEnabled
            => () => !string.IsNullOrEmpty(MonExtensionUtils.FindBound<IMonContextDocumentViewModel<IMonTrackingObject>>(this).SearchText);

        /// <summary>
        /// The new leaf is named after its kind with the first free number.
        /// </summary>
        protected override Task<MonResolveNewItemResult<TItemModel>> ResolveCreateNewItem(object p)
        {
            // Spaces are stripped from the item type's display name and 1 is appended. For
            // example, "Data Item" gives the wanted name "DataItem1". EnsureNamesUniqueness checks
            // it against the existing leaf identities and the adapter's ContainsId, and only the
            // first returned identity is used.
            var template = typeof(TItemModel).GetDisplayName(true).Replace(" ", "");
            var wanted = new[] { (new MonTextId(template + 1), MonAlphanumericExpression.GenerateFromString(template + 1)) };
            var newId = MonMosUtils.EnsureNamesUniqueness(_adapter.GetLeafs().Select(GetItemIdentity), wanted, _adapter.ContainsId, true)[0];
            return Task.FromResult(new MonResolveNewItemResult<TItemModel>(_adapter.CreateLeaf(newId)));
        }

        /// <summary>
        /// The copies get the names of their sources, made unique in this node.
        /// </summary>
        protected override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopyCore(IMonTrackingObject sourceContainer, MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, MonTextId>> clipboard)
        {
            // A span clipboard takes its names from the items in the source container's span.
            // Otherwise each clipboard entry's subject supplies its name.
            var names = clipboard.IsSpan
                ? GetSpanItems(sourceContainer, clipboard).Select(x => GetItemIdentityAfterCopy(x)).ToArray()
                : clipboard.Data.Select(GetPasteItemIdentity).ToArray();
            var newIds = MonMosUtils.EnsureNamesUniqueness(_adapter.GetLeafs().Select(GetItemIdentity), names, _adapter.ContainsId, true);

            // A span is copied by index and count from the source container. Otherwise each item
            // is found by the clipboard's container path joined with the path from the source
            // container to that subject.
            var result = clipboard.IsSpan
                ? _adapter.CopyLeafs(sourceContainer, newIds, clipboard.Index, clipboard.Count)
                : _adapter.CopyLeafs(newIds, clipboard.Data
                    .Select(x => clipboard.ContainerPath.Concat(MonPathUtils.GetObjectPathToParent(sourceContainer, x.Subject)))
                    .ToArray());
            return Task.FromResult(new MonResolvePasteItemsResult<TItemModel>(result));
        }

        protected override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(IMonTrackingObject container, MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, MonTextId>> clipboard)
        {
            MonResolvePasteItemsResult<TItemModel> result;

            if (clipboard.IsSpan)
            {
                // The span's items are read before MoveLeafs runs, so the result lists the items
                // the span held when the paste began.
                var data = ((IMonHierarchicalNodeInternal<MonTextId, TItemModel>) container).Collection.GetSpan(clipboard.Index, clipboard.Count);

                _adapter.MoveLeafs(container, clipboard.Index, clipboard.Count);

                result = new MonResolvePasteItemsResult<TItemModel>(data, false);
            }
            else
            {
                var index = 0;
                // The array is sized from clipboard.Count, so Data must yield exactly Count
                // entries. More entries overflow the array, and fewer leave trailing default
                // slots.
                var data = new TItemModel[clipboard.Count];

                foreach (var item in clipboard.Data)
                {
                    data[index] = item.Subject;
                    index++;
                }

                _adapter.MoveLeafs(data);

                result = new MonResolvePasteItemsResult<TItemModel>(data, false);
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Lets derived classes reach the adapter; it is null before InitializeCore.
        /// </summary>
        protected TModelAdapter Adapter => this._adapter;
    }
}
