/*
 * A tree node view model that also owns a collection view model listing the node's leaf items,
 * created only when the node is first selected. Until then Populate, Search and paste work on the
 * tree alone; once the collection reports itself initialized, each of them is forwarded to it
 * after the base work. Search filtering runs over the adapter's leaves, marks each one hidden or
 * shown through its meta info and counts the matches, and that count helps decide whether the node
 * stays visible. Disposal releases the collection after the base members.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using MoreLinq.Extensions;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonOrganizedNodeWithCollectionViewModel<TCollectionViewModel, TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TCollectionItemModel, TModelAdapter> :
        MonOrganizedNodeViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TModelAdapter>, IMonOrganizedNodeWithCollectionViewModel<TCollectionViewModel>
        where TCollectionViewModel : IMonCollectionViewModelBase, IMonViewModelBase, IMonBoundViewModelBase
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : MonViewModelBase<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
        where TModel : IMonSummaryTrackingObject, IMonTextIdObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : IMonSummaryTrackingObject, IMonTextIdObject
        where TCollectionItemModel : IMonUniqueObject<MonTextId>, IMonProvideObjectMetaInfo
        where TModelAdapter : IMonOrganizedNodeAdapter<TItemModel, TCollectionItemModel>, IMonOrganizedNodeAdapter<TItemModel, IMonTextIdObject>
    {
        /// <summary>
        /// Null until the node is first selected; the Collection property exposes it.
        /// </summary>
        private TCollectionViewModel _collection;
        private int _numberOfMatches;

        protected abstract bool CheckSearchCriteria(string searchText, TCollectionItemModel element);
        protected abstract TCollectionViewModel CreateAssociatedCollection(TModel model);

        protected MonOrganizedNodeWithCollectionViewModel(TBoundViewModel bound, IMonTreeItemViewModelBase parent) : base(bound, parent)
        {
        }

        protected override void DisposeMembers()
        {
            base.DisposeMembers();
            // The collection exists only if the node was ever selected, hence the null check.
            Collection?.Dispose();
        }

        public override bool IsSelected
        {
            get => base.IsSelected;
            set
            {
                base.IsSelected = value;
                if (value)
                {
                    // Creation happens once: later selections reuse the collection, and
                    // deselecting the node does not discard it.
                    if (_collection == null)
                    {
                        // The order matters: the derived class creates the collection, it is
                        // initialized with this node's model, and its search runs right away.
                        _collection = CreateAssociatedCollection(Model);
                        _collection.InitializeUnknown(Model);
                        _collection.Search();
                        // Collection has no setter, so the change is raised by hand for bindings.
                        this.RaisePropertyChanged(nameof(Collection));
                    }
                }
            }
        }

        public override void Populate()
        {
            base.Populate();

            if (Collection?.IsInitialized == true)
            {
                Collection.Populate();
            }
        }

        protected override async Task PasteTreeItemHandler()
        {
            await base.PasteTreeItemHandler();

            if (Collection?.IsInitialized == true)
            {
                // The cast gives access to CanExecute and Execute so the collection's paste can be
                // awaited after the tree paste above has finished.
                ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> pasteCommand = (ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit>)Collection.PasteItemsCommand;
                // Only the current value of CanExecute is taken, so the collection paste runs only
                // if the command allows it at this moment.
                if (await pasteCommand.CanExecute.FirstAsync())
                {
                    await pasteCommand.Execute();
                }
            }
        }

        public int NumberOfMatches
        {
            get => _numberOfMatches;
            private set => this.RaiseAndSetIfChanged(ref _numberOfMatches, value);
        }

        protected override void ResetSearch()
        {
            // Every leaf is shown again. TModelAdapter implements IMonOrganizedNodeAdapter twice,
            // so the cast picks the leaf-item version of GetLeafs.
            base.ResetSearch();
            ((IMonOrganizedNodeAdapter<TItemModel, TCollectionItemModel>)Adapter).GetLeafs().ForEach(element => element.MetaInfo.IsHiddenInSearchResult = false);
        }

        protected override void RefreshSearch(string searchText, out bool isVisibleNode)
        {
            base.RefreshSearch(searchText, out isVisibleNode);

            var numberOfMatches = 0;

            // The same cast as in ResetSearch selects the leaves of type TCollectionItemModel,
            // which CheckSearchCriteria expects.
            foreach (var item in ((IMonOrganizedNodeAdapter<TItemModel, TCollectionItemModel>)Adapter).GetLeafs())
            {
                if (CheckSearchCriteria(searchText, item))
                {
                    item.MetaInfo.IsHiddenInSearchResult = false;
                    numberOfMatches++;
                }
                else
                {
                    item.MetaInfo.IsHiddenInSearchResult = true;
                }
            }

            // The count is set once after the loop, so a single change notification is raised.
            NumberOfMatches = numberOfMatches;

            // All returns true for an empty list, so a node without child nodes counts as having
            // no visible children.
            bool hasNoVisibleNodes = SourceItems.All((x) => x.IsVisible == false);
            // This overwrites the base result. Examples: 3 matching leaves keep the node visible;
            // 0 matches with every child hidden leave it visible only if it is the root.
            isVisibleNode = NumberOfMatches > 0 || !hasNoVisibleNodes || IsRoot;
        }

        public override void Search()
        {
            base.Search();

            if (Collection?.IsInitialized == true)
            {
                // The collection's own search runs only once it is initialized.
                Collection.Search();
            }
        }

        public TCollectionViewModel Collection => _collection;
    }
}
