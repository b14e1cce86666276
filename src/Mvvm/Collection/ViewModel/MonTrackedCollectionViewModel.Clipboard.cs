using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract partial class MonTrackedCollectionViewModel<TBoundViewModel, TItemViewModel, TModel, TItemId, TItemModel>
    {
        #region Child items changed

        /// <summary>
        /// Mirrors changes made to the model elsewhere (undo, redo, other views): added models get
        /// new rows at their place, removed models lose theirs, a reset rebuilds the list.
        /// </summary>
        protected virtual void ChildItemsChangedCore(object sender, IMonCollectionChangedArgs<TItemModel> e)
        {
            switch (e.Mode)
            {
                case MonCollectionChangedMode.ItemAdded:
                    var index = e.Index < 0 || e.Index > SourceItems.Count ? SourceItems.Count : e.Index;
                    SourceItems.InsertItems(index, e.AffectedItems.Select(Transform).ToArray());
                    break;
                case MonCollectionChangedMode.ItemRemoved:
                    var removed = SourceItems.Where(x => e.AffectedItems.Contains(x.Model)).ToArray();
                    SourceItems.Edit(col =>
                    {
                        foreach (var item in removed)
                            col.Remove(item);
                    });
                    break;
                default:
                    Populate();
                    break;
            }
        }

        #endregion

        #region Copy, cut and paste

        /// <summary>
        /// The required items that are still listed, in list order.
        /// </summary>
        protected IList<TItemViewModel> GetActualItems(IList<TItemViewModel> requiredItems)
        {
            return requiredItems.Where(x => GetIndexFunction(x) >= 0).OrderBy(GetIndexFunction).ToList();
        }

        /// <summary>
        /// Five or more consecutive items go to the clipboard as a span checked with the stamp of its
        /// first model; other selections as the models themselves.
        /// </summary>
        protected Task<MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>> ResolveCopyCutData(
            IList<TItemViewModel> requiredItems)
        {
            var actualItems = GetActualItems(requiredItems);
            if (actualItems.Count == 0)
            {
                return Task.FromResult(MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>.Cancel);
            }

            if (actualItems.Count >= 5 && actualItems.IsConsecutiveIndexes(GetIndexFunction, out var range))
            {
                return Task.FromResult(new MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>(
                    range.StartIndex, range.Count, actualItems[0].Model.Stamp));
            }

            return Task.FromResult(new MonResolveCopyDataResult<MonContextCollectionClipboardModel<TItemModel, TItemId>>(
                actualItems.Select(x => new MonContextCollectionClipboardModel<TItemModel, TItemId>(x.Model)).ToList()));
        }

        /// <summary>
        /// Finds the collection the data came from; when it is gone, or a span no longer starts with
        /// the same model, the clipboard is cleared with an error.
        /// </summary>
        protected Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteUtils(MonClipboardOperation operation,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            var container = MonPathUtils.FindIdenticalObject(clipboard.ContainerPath, Model.Context);
            if (container == null)
            {
                throw new MonClipboardFatalErrorException(CLIPBOARD_SOURCE_CHANGED);
            }

            if (clipboard.IsSpan &&
                (!(container is IMonHierarchicalNodeInternal<TItemId, TItemModel> node) ||
                 clipboard.Index + clipboard.Count > node.Collection.Count ||
                 node.Collection[clipboard.Index].Stamp != clipboard.Checker))
            {
                throw new MonClipboardFatalErrorException(CLIPBOARD_SOURCE_CHANGED);
            }

            // Items cut from this collection are not pasted back into it; the cut stays on the clipboard.
            if (operation == MonClipboardOperation.Cut && ReferenceEquals(container, Model))
            {
                return Task.FromResult(MonResolvePasteItemsResult<TItemModel>.CancelWithoutClear);
            }

            return operation == MonClipboardOperation.Copy
                ? ResolvePasteAfterCopyCore(container, clipboard)
                : ResolvePasteAfterCutCore(container, clipboard);
        }

        /// <summary>
        /// The models of a span on the clipboard, read from its source collection.
        /// </summary>
        protected static IList<TItemModel> GetSpanItems(IMonTrackingObject sourceContainer,
            MonClipboardData<MonStrongPath, MonContextCollectionClipboardModel<TItemModel, TItemId>> clipboard)
        {
            return ((IMonHierarchicalNodeInternal<TItemId, TItemModel>) sourceContainer).Collection.GetSpan(clipboard.Index, clipboard.Count);
        }

        #endregion

        #region Identities

        /// <summary>
        /// Id and sortable name of a listed model; new ids are made unique against these.
        /// </summary>
        protected virtual (TItemId Id, MonAlphanumericExpression) GetItemIdentity(TItemModel model)
            => (model.ID, MonAlphanumericExpression.GenerateFromString(model.ID.ToString()));

        /// <summary>
        /// Id and sortable name of a model read from the source of a copied span.
        /// </summary>
        protected virtual (TItemId, MonAlphanumericExpression) GetItemIdentityAfterCopy(IMonTextIdObject model)
            => ((TItemId) (MonIdBase) model.ID, model.AlphanumericId);

        /// <summary>
        /// Id and sortable name of a model read from the source of a cut span.
        /// </summary>
        protected virtual (TItemId, MonAlphanumericExpression) GetItemIdentityAfterCut(IMonTextIdObject model)
            => ((TItemId) (MonIdBase) model.ID, model.AlphanumericId);

        /// <summary>
        /// Id and sortable name of a model on the clipboard.
        /// </summary>
        protected virtual (TItemId, MonAlphanumericExpression) GetPasteItemIdentity(MonContextCollectionClipboardModel<TItemModel, TItemId> x)
            => GetItemIdentity(x.Subject);

        #endregion
    }
}
