/*
 * A tree item view model that follows its model's child collection and copies changes reported
 * from elsewhere into its child view models. Its own create, remove and paste operations set a
 * suspend flag before calling the base method and clear it when that call returns, so the model
 * events they cause are not copied a second time. A rename writes a new text id, and the resulting
 * ID property change updates Title and raises the display text change with the old and new sorting
 * subjects. Copy and cut store the item's path relative to its parent, and paste after cut finds
 * each source by the container path plus that tail.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonTrackedTreeItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel> :
        MonTreeEditableItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, MonStrongPath, MonContextTreeClipboardModel>
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
        where TModel : IMonSummaryTrackingObject, IMonTextIdObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : IMonSummaryTrackingObject, IMonTextIdObject
    {
        /// <summary>
        /// While true, TreeItemsChanged ignores the model's events because this item is changing
        /// its children itself.
        /// </summary>
        private bool _suspendTreeItemsChangedHandler;

        protected abstract Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(TItemModel sourceNode, IDictionary<string, object> bag);

        protected MonTrackedTreeItemViewModel(TBoundViewModel bound, IMonTreeItemViewModelBase parent) : base(bound, parent)
        {
        }

        protected override void DisposeMembers()
        {
            base.DisposeMembers();
            // Undoes the subscription made in InitializeCore, so the model's event no longer
            // reaches or references this view model.
            Model.ChildItemsChanged -= TreeItemsChanged;
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            Model.ChildItemsChanged += TreeItemsChanged;
        }

        protected override Task CreateTreeItemHandler(object p)
        {
            try
            {
                // The flag is cleared in the finally block as soon as the base method returns its
                // task.
                _suspendTreeItemsChangedHandler = true;
                return base.CreateTreeItemHandler(p);
            }
            finally
            {
                _suspendTreeItemsChangedHandler = false;
            }
        }

        public override Task RemoveChildItem(bool selectNext, IMonTreeItemViewModelBase item)
        {
            try
            {
                _suspendTreeItemsChangedHandler = true;
                return base.RemoveChildItem(selectNext, item);
            }
            finally
            {
                _suspendTreeItemsChangedHandler = false;
            }
        }

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);

            if (e.PropertyName == nameof(IMonTextIdObject.ID))
            {
                // The current weight is kept and only the id changes, so sorting stays in the same
                // group while the title follows the new id.
                var oldSubject = ComparisionSubject;
                var newSubject = new MonWeightedAlphanumericItem(ComparisionSubject.Weight, Model.AlphanumericId);
                Title = newSubject.Expression.AsText;
                OnDisplayTextChanged(new MonValueChanging<MonWeightedAlphanumericItem>(oldSubject, newSubject));
            }
        }

        protected override IObservable<MonValueChanging<MonWeightedAlphanumericItem>> DisplayTextChanged(TModel model)
        {
            // The first subject takes its weight from the object type and has no old value, and
            // Observable.Return emits that one change and completes.
            var newSubject = new MonWeightedAlphanumericItem(MonMosUtils.GetWeight(model.ObjectType), model.AlphanumericId);
            Title = model.AlphanumericId.AsText;
            return Observable.Return(new MonValueChanging<MonWeightedAlphanumericItem>(null, newSubject));
        }

        protected override MonStrongPath GetClipboardContainer()
        {
            // The container is the parent's path; ResolvePasteAfterCut joins it with each stored
            // tail to locate the source again.
            return MonPathUtils.GetObjectPath(Model.GetParent());
        }

        protected override MonResolveCopyDataResult<MonContextTreeClipboardModel> ResolveCopyTreeItems(TModel treeItem)
        {
            var path = MonPathUtils.GetObjectPathToParent(treeItem.GetParent(), treeItem);
            var clipboardData = new MonContextTreeClipboardModel(path);
            return new MonResolveCopyDataResult<MonContextTreeClipboardModel>(new[] { clipboardData }, false);
        }

        protected override MonResolveCopyDataResult<MonContextTreeClipboardModel> ResolveCutTreeItems(TModel treeItem)
        {
            // Static items cannot be cut, so the cut is cancelled and nothing goes on the
            // clipboard.
            if (treeItem.IsStatic)
            {
                return MonResolveCopyDataResult<MonContextTreeClipboardModel>.Cancel;
            }

            var path = MonPathUtils.GetObjectPathToParent(treeItem.GetParent(), treeItem);
            var clipboardData = new MonContextTreeClipboardModel(path);
            return new MonResolveCopyDataResult<MonContextTreeClipboardModel>(new[] { clipboardData }, false);
        }

        protected override Task PasteTreeItemHandler()
        {
            try
            {
                _suspendTreeItemsChangedHandler = true;
                return base.PasteTreeItemHandler();
            }
            finally
            {
                _suspendTreeItemsChangedHandler = false;
            }
        }

        protected override string GetCurrentItemId(TModel model)
        {
            // Together with SetNewItemId this is the rename round trip: the text of the ID is
            // read, and a new MonTextId is written.
            return model.ID.Text;
        }

        protected override void SetNewItemId(TModel model, string newName)
        {
            model.ID = new MonTextId(newName);
        }

        private void TreeItemsChanged(object sender, IMonCollectionChangedArgs<TItemModel> e)
        {
            // Events raised during this item's own create, remove or paste are skipped.
            if (_suspendTreeItemsChangedHandler == true)
            {
                return;
            }
            TreeItemsChangedCore(sender, e);
        }

        /// <summary>
        /// Mirrors changes made to the model elsewhere (undo, redo, a move from another node): added
        /// models get child nodes, removed models lose theirs, a reset rebuilds the children.
        /// </summary>
        protected virtual void TreeItemsChangedCore(object sender, IMonCollectionChangedArgs<TItemModel> e)
        {
            switch (e.Mode)
            {
                case MonCollectionChangedMode.ItemAdded:
                    // The new child view models are built and initialized first and then added in
                    // one call.
                    SourceItems.AddItems(e.AffectedItems.Select(CreateInitializedItemViewModel).ToArray());
                    break;
                case MonCollectionChangedMode.ItemRemoved:
                    // Children are matched by their model; ToArray gathers them before Edit, so
                    // SourceItems is not read while it is being changed.
                    var removed = SourceItems.Where(x => e.AffectedItems.Contains(x.Model)).ToArray();
                    SourceItems.Edit(col =>
                    {
                        foreach (var item in removed)
                            col.Remove(item);
                    });
                    break;
                default:
                    // Any mode other than add or remove rebuilds the children through Populate.
                    Populate();
                    break;
            }
        }

        /// <summary>
        /// Finds the cut node by its path; when it is gone the clipboard is cleared with an error. A node
        /// that stands under this one already is not moved.
        /// </summary>
        protected override async Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCut(
            MonClipboardData<MonStrongPath, MonContextTreeClipboardModel> clipboard)
        {
            var result = new List<TItemModel>();
            foreach (var data in clipboard.Data)
            {
                // A path that leads to nothing, or to an object that is not a TItemModel, stops
                // the paste with a fatal clipboard error.
                if (!(MonPathUtils.FindIdenticalObject(clipboard.ContainerPath.Concat(data.Tail), Model.Context) is TItemModel sourceNode))
                {
                    throw new MonClipboardFatalErrorException("The source item of the clipboard has been changed or deleted");
                }

                // A node pasted back where it stands changes nothing; the cut stays on the clipboard.
                if (ReferenceEquals(sourceNode.GetParent(), Model))
                {
                    // Returning here ends the whole paste, including any later clipboard entries.
                    return MonResolvePasteItemsResult<TItemModel>.CancelWithoutClear;
                }

                // The derived class does the actual move; the clipboard bag is passed through
                // unchanged.
                var pasted = await ResolvePasteAfterCutCore(sourceNode, clipboard.Bag);
                if (pasted.IsCancel)
                {
                    // A cancel from any entry is returned as is, and items resolved from earlier
                    // entries are dropped.
                    return pasted;
                }

                result.AddRange(pasted.ResolvedItems);
            }

            // Example: two entries that each resolve one node give a result of two items.
            return new MonResolvePasteItemsResult<TItemModel>(result);
        }

        private TChildItemViewModel CreateInitializedItemViewModel(TItemModel itemModel)
        {
            var itemViewModel = CreateItemViewModel(itemModel);
            // Each child is initialized with its model before the caller adds it to SourceItems.
            itemViewModel.InitializeUnknown(itemModel);
            return itemViewModel;
        }
    }
}
