/*
 * Adds to the context document an object tree built from the model, reactive streams that follow
 * the tree's current item, and a locked list of monitoring elements. InitializeCore creates the
 * tree after base initialization, data loads repopulate it, and searches are forwarded to it once
 * it is initialized. Subclasses build their commands from the observables. Each stream starts from
 * ObjectTree and its CurrentItem, so it updates when either of them changes.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    /// <summary>
    /// Lets a document report whether it monitors and keep a list of elements to watch, without
    /// depending on the tree type.
    /// </summary>
    public interface IMonMonitoringDocumentViewModel
    {
        bool SupportsMonitoring { get; }
        bool IsMonitoring { get; set; }
        void AddMonitoringElement(IMonViewModelBase item);
        void RemoveMonitoringElement(IMonViewModelBase item);
    }

    public abstract class MonContextTreeDocumentViewModel<TTreeViewModel, TModel> :
        MonContextDocumentViewModel<TModel>, IMonMonitoringDocumentViewModel
        where TTreeViewModel : IMonTreeViewModelBase, IMonKnownViewModel<TModel>
        where TModel : IMonTrackingObject
    {
        protected IObservable<IMonTreeEditableItemViewModelBase> GenerateTreeItemObservable()
        {
            // Emits the current item only when it is an editable tree item, and null when the tree
            // is missing or the item is another kind.
            return this
                .WhenAnyValue(
                    x => x.ObjectTree,
                    x => x.ObjectTree.CurrentItem,
                    (tree, currentItem) => tree?.CurrentItem as IMonTreeEditableItemViewModelBase);
        }
        
        protected IObservable<ICommand> GenerateCreateNodeCommandObservable()
        {
            return GenerateTreeItemObservable().Select(x => x?.CreateTreeItemCommand);
        }
        
        protected IObservable<IMonCollectionViewModelBase> GenerateCollectionObservable()
        {
            return GenerateTreeItemObservable().Select((x) =>
            {
                // Only organized nodes with a collection yield values, and their Collection
                // property is watched so that later replacements are seen.
                if (x is IMonOrganizedNodeWithCollectionViewModel<IMonCollectionViewModelBase> orgNode)
                {
                    return orgNode.WhenAnyValue(y => y.Collection);
                }

                return Observable.Return<IMonCollectionViewModelBase>(null);
            }).Switch();
        }

        protected IObservable<ICommand> GenerateCreateCollectionItemObservable()
        {
            return GenerateCollectionObservable().Select(x => x?.CreateItemCommand);
        }

        private TTreeViewModel _objectTree;
        public TTreeViewModel ObjectTree
        {
            get => _objectTree;
            private set => this.RaiseAndSetIfChanged(ref _objectTree, value);
        }

        protected abstract TTreeViewModel CreateTreeViewModel();

        public override void Dispose()
        {
            base.Dispose();
            ObjectTree?.Dispose();
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);
            
            // The tree is created here, after base initialization, so ObjectTree is null until
            // then and the null checks elsewhere cover that window.
            ObjectTree = CreateTreeViewModel();
            ObjectTree.InitializeUnknown(model);
        }

        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
            ObjectTree?.Populate();
        }

        protected override void SearchHandler(string obj)
        {
            base.SearchHandler(obj);
            
            // SearchText can change before the tree exists or is initialized, and searching is
            // skipped in that case.
            if (ObjectTree?.IsInitialized == true)
            {
                ObjectTree.Search();
            }
        }

        public abstract bool SupportsMonitoring { get; }

        #region Monitoring

        private readonly object _monitoringLocker = new object();
        private readonly System.Collections.Generic.List<IMonViewModelBase> _monitoringElements =
            new System.Collections.Generic.List<IMonViewModelBase>();

        protected System.Collections.Generic.IList<T> GetMonitoringElements<T>()
            where T : IMonViewModelBase
        {
            lock (_monitoringLocker)
            {
                // Returns a filtered copy taken under the lock, so callers can iterate it while
                // other threads add or remove elements.
                return _monitoringElements.OfType<T>().ToList();
            }
        }
        
        public void AddMonitoringElement(IMonViewModelBase item)
        {
            lock (_monitoringLocker)
            {
                // Duplicates are kept, and each RemoveMonitoringElement call removes one
                // occurrence.
                _monitoringElements.Add(item);
            }
        }

        public void RemoveMonitoringElement(IMonViewModelBase item)
        {
            lock (_monitoringLocker)
            {
                _monitoringElements.Remove(item);
            }
        }
        
        public abstract bool IsMonitoring { get; set; }

        #endregion
    }
}
